/*
 * A serializable per-type pool record: the prefab, the start count, and the lists of active and
 * idle instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PoolObject{
	public PoolID ID;
	public GameObject _prefabGameObject;
	public List<GameObject> _activeList;
	public List<GameObject> _inActiveList;
	public int _startValue;
}
