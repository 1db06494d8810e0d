using UnityEngine;

public class ZippyWater2DAnimateColors : MonoBehaviour
{

	private ZippyWater2D water;

	public Gradient topColor;
	public Gradient bottomColor;

	private float time=0;

	public float speed = 1;
		// Use this for initialization
	void Awake()
	{
		water= GetComponent<ZippyWater2D>();
	}

	// Update is called once per frame
	void Update()
	{
	// Speed scales elapsed time, so speed 2 advances twice as fast.
	time+=Time.deltaTime*speed;
	}
}
