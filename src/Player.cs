using UnityEngine;

/// <summary>
/// An empty component that adds no behaviour.
/// </summary>
public class Player : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
