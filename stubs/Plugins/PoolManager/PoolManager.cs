// Stand-in for Pool Manager's PoolManager and SpawnPoolsDict: the named spawn pools, each made on request as a "<name>Pool" GameObject with a SpawnPool.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        // A pool whose object was destroyed (a scene change, say) counts as absent.
        public bool TryGetValue(string poolName, out SpawnPool spawnPool)
        {
            if (pools.TryGetValue(poolName, out spawnPool) && spawnPool != null) return true;
            pools.Remove(poolName);
            spawnPool = null;
            return false;
        }

        public SpawnPool Create(string poolName)
        {
            SpawnPool pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
            pools[poolName] = pool;
            return pool;
        }
    }
}
