/*
 * Raises InActive when its object is disabled, but only after a 0.1-second grace period from
 * Start. A deactivation before that period ends, such as the one right after the pool creates the
 * copy, raises nothing.
 */
using System.Collections;
using UnityEngine;

public class HelpPoolObject : MonoBehaviour {

	public delegate void OnInActive(GameObject go);
	public event OnInActive InActive;
	public PoolID Type;
	bool _disableMode = false;
	float _inActiveTime = 0.1f;

	void Start()
	{
		StartCoroutine (SetInActiveMode ());
	}

	void OnDisable()
	{
		if (_disableMode) {
			InActive (gameObject);
		}
	}

	IEnumerator SetInActiveMode()
	{
		yield return new WaitForSeconds (_inActiveTime);
		_disableMode = true;
	}
}
