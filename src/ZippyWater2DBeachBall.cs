using UnityEngine;

public class ZippyWater2DBeachBall : MonoBehaviour
{
	private Rigidbody2D cacheRigidbody2D;
	
	// The timer determines how often each ball bounces
	public float timer=3;
	
	// Min/max force to use when bouncing
	public float minForce = 100;
	public float force = 500;
	
	/// <summary>
	/// The first bounce comes anywhere from 0 to twice timer, so balls start out of step.
	/// </summary>
	private void Start()
	{
		cacheRigidbody2D = GetComponent<Rigidbody2D>();
		
		// Start the recurring bounce method
		Invoke("Bounce", Random.Range(0,timer*2));
	}
	
	// This bounce a single beach ball
	private void Bounce()
	{
		
		// Get the min and max force to bounce with
		var max = force * cacheRigidbody2D.mass;
		// Scaling by mass gives every ball the same bounce range; mass 2 with defaults gives 200
		// to 1000.
		var min = minForce * cacheRigidbody2D.mass;
		
		// Add force to bounce
		cacheRigidbody2D.AddForce(Vector2.up * Random.Range(min, max));
		
		// Add torque to this ball to make it spin a max of 25% in either direction
		cacheRigidbody2D.AddTorque(Random.Range(-max*0.25f,max*0.25f));
		
		// Continue the recurring bounce
		Invoke("Bounce", Random.Range(timer,timer*2));
	}
}
