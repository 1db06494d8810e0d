/*
 * A singleton object pool. On Awake it builds one PoolObject per configured entry and pre-creates
 * _startValue inactive copies of each prefab under its own transform. CreateNewObjectInPool hands
 * out an idle copy, or instantiates a new one when none remain, and records it as active. Each
 * copy carries a HelpPoolObject whose InActive event calls InActiveObject. That method uses the
 * PoolID stored on the helper to move a disabled copy back to its pool's idle list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoolingSystem : Singleton<PoolingSystem>
{
	/// <summary>
	/// Values are null for entries rejected in PopulatePoolObject, which is why lookups check the
	/// result for null.
	/// </summary>
	Dictionary<PoolID,PoolObject> _mainPool;

	public List<PoolObject> _poolObjects;
	HelpPoolObject helper;


	void Awake()
	{
		_mainPool = new Dictionary<PoolID, PoolObject> ();
		if (_poolObjects.Count == 0) {
			Debug.Log ("No Pool Object");
			return;
		}
		PrepareListPoolObject ();
	}

	void Start () {
	}

	void PrepareListPoolObject()
	{
		for (int i = 0; i < _poolObjects.Count; i++) {
			// Add throws on a repeated key, so every entry in _poolObjects needs a distinct ID.
			_mainPool.Add (_poolObjects [i].ID, PopulatePoolObject (_poolObjects [i]));
		}
	}

	PoolObject PopulatePoolObject(PoolObject poolObject)
	{
		if (poolObject.ID == PoolID.None) {
			Debug.Log ("No ID");
			return null;
		}
		if (poolObject._prefabGameObject == null) {
			Debug.Log ("No reference Prefab");
			return null;
		}
		poolObject._inActiveList = new List<GameObject> ();
		poolObject._activeList = new List<GameObject> ();
		// With _startValue 5, five idle copies are made and the active list starts empty.
		for (int i = 0; i < poolObject._startValue; i++) {
			GameObject obj = Instantiate (poolObject._prefabGameObject, poolObject._prefabGameObject.transform.position, Quaternion.identity);
			obj.transform.SetParent (gameObject.transform);
			AddHelperPool (obj);
			obj.GetComponent<HelpPoolObject>().Type = poolObject.ID;
			// This happens before the helper's grace period ends, so no InActive event fires.
			obj.SetActive (false);
			poolObject._inActiveList.Add (obj);
		}
		return poolObject;
	}

	void AddHelperPool(GameObject go)
	{
		go.AddComponent<HelpPoolObject> ();
		helper = go.GetComponent<HelpPoolObject> ();
		helper.InActive += InActiveObject;

	}

	public List<GameObject> GetListActiveObject(PoolID ID)
	{
		// The indexer throws for an ID that was never added; the null check only catches entries
		// rejected during setup.
		PoolObject pool = _mainPool [ID];
		if (pool == null) {
			Debug.Log ("No pool object was created");
			return null;
		}
		return pool._activeList;
	}
	public List<PoolID> GetListType()
	{
		List<PoolID> _pool = _mainPool.Keys.ToList<PoolID> ();
		Debug.Log("sad : " +_pool.Count );
		return _pool;
	}

	void InActiveObject(GameObject go)
	{
		HelpPoolObject _helper = go.GetComponent<HelpPoolObject> ();
		PoolObject pool = _mainPool[_helper.Type];
		// The copy is looked up by reference. If it is not in the active list, nothing changes.
		for (int i = 0; i < pool._activeList.Count; i++) {
			if (go == pool._activeList [i]) {
				pool._inActiveList.Add (go);
				pool._activeList.RemoveAt (i);
			}
		}
	}

	public GameObject CreateNewObjectInPool(PoolID type)
	{
		PoolObject pool = _mainPool[type];
		if (pool == null) {
			Debug.Log ("No pool object was created");
			return null;
		}

		// A destroyed pooled object compares equal to false; it is dropped from the list so the
		// copies behind it are reused.
		pool._inActiveList.RemoveAll (go => go == false);
		if (pool._inActiveList.Count == 0 || pool._inActiveList [0] == false) {
			// Each new copy stays active and goes straight into the active list, so the pool grows
			// by one each time it runs dry.
			GameObject _obj = Instantiate (pool._prefabGameObject, pool._prefabGameObject.transform.position, Quaternion.identity);
			_obj.transform.SetParent (gameObject.transform);
			AddHelperPool (_obj);
			_obj.GetComponent<HelpPoolObject> ().Type = type;
			pool._activeList.Add (_obj);
			return _obj;
		} else {
			// Takes the first idle copy, reactivates it and moves it back to the prefab's
			// position.
			GameObject _obj = pool._inActiveList [0];
			_obj.SetActive (true);
			_obj.transform.position = pool._prefabGameObject.transform.position;
			pool._activeList.Add (_obj);
			pool._inActiveList.RemoveAt (0);
			return _obj;
		}
	}
}
