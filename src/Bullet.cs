/*
 * Caches its own transform on Awake, and holds a coroutine that waits two seconds and then
 * deactivates its object.
 */
using System.Collections;
using UnityEngine;

public class Bullet : MonoBehaviour {
	Transform Original;
	readonly YieldInstruction _yield = new WaitForSeconds(2);

	void Awake(){
		Original = transform;
	}

	void Start () {
		 
	}
	
	void Update () {
	}

	IEnumerator InActiveObject()
	{
		yield return _yield;
		gameObject.SetActive (false);
	}
}
