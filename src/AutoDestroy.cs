using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Removes its GameObject timeToDestroy seconds after Start.
/// </summary>
public class AutoDestroy : MonoBehaviour {

    public float timeToDestroy;
	// Use this for initialization
	void Start () {
        StartCoroutine(Delay());
	}
	
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(timeToDestroy);
        Destroy(gameObject);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
