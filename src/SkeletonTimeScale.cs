using UnityEngine;
using Spine.Unity;

/// <summary>
/// Not a MonoBehaviour, so Unity never calls Start or Update here.
/// </summary>
public class SkeletonTimeScale {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
