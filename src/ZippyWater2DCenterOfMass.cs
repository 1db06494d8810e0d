using UnityEngine;

/// <summary>
/// Needs a Rigidbody2D on the same object; the point is in local space.
/// </summary>
public class ZippyWater2DCenterOfMass : MonoBehaviour
{
	// Allow designers to adjust how low the item sits in the water
	[Tooltip("Set the point of balance. Useful for keeping things upright in the water.")]
	public Vector2 CenterOfMass;
	
	// Assign the physics properties of the object at game start
	void Awake()
	{
		// Set this item's center of mass
		GetComponent<Rigidbody2D>().centerOfMass = CenterOfMass;
	}
}
