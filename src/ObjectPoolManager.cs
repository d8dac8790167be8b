/*
 * Looks up pooled objects by name. Awake collects every EZObjectPool under this object into a
 * table keyed by PoolName, and the static TryGetNextObject forwards to the matching pool, or
 * reports false with a null object for an unknown name.
 */
using EZObjectPools;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour {
	private static ObjectPoolManager sInstance = null;

	public Dictionary<string, EZObjectPool> objectPoolTable;

	public static ObjectPoolManager Instance
	{
		get{ return sInstance;}
		private set{}
	}

	public static bool ContainsKeyTable(string name)
	{
		return Instance.objectPoolTable.ContainsKey (name);
	}

	public static bool TryGetNextObject(string name, Vector3 pos, Quaternion rot, out GameObject obj)
	{
		if (ContainsKeyTable (name)) {
			return Instance.objectPoolTable [name].TryGetNextObject (pos, rot, out obj);
		} else {
			obj = null;
			return false;
		}
	}

	void Awake () {
		sInstance = this;
		objectPoolTable = new Dictionary<string, EZObjectPool> ();

		EZObjectPool[] pools = this.GetComponentsInChildren<EZObjectPool> ();
		for (int i = 0; i < pools.Length; i++) {
			// Dictionary.Add throws on a repeated key, so each child pool needs a distinct
			// PoolName.
			objectPoolTable.Add(pools[i].PoolName, pools[i]);
		}
	}
}
