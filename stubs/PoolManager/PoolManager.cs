// Stand-in for Path-o-logical PoolManager: named spawn pools, made on first use, that instantiate prefabs.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager {
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict {
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
	public SpawnPool this[string name] => pools.TryGetValue(name, out var p) ? p : pools[name] = new SpawnPool();
}

public class SpawnPool {
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) => ((GameObject)Object.Instantiate(prefab.gameObject, pos, rot)).transform;
}
