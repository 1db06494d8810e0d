// Stand-in for NoiseAndGrain of Unity's Standard Assets image effects: a camera noise effect,
// a renderer, so nothing to do without a screen.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class NoiseAndGrain : MonoBehaviour
    {
    }
}
