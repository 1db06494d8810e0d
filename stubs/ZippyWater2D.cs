// Stand-in for ZippyWater2D (the Zippy Water 2D package): a water surface renderer, so nothing
// to do without a screen.
using UnityEngine;

public class ZippyWater2D : MonoBehaviour
{
}
