// Stand-in for Pool Manager's PrefabPool: the instances of one prefab, those in use and those despawned and waiting to be reused.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        internal readonly Transform prefab;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        // A despawned instance that still exists, taken off the despawned list; null if none.
        internal Transform TakeDespawned()
        {
            while (despawned.Count > 0)
            {
                Transform inst = despawned[despawned.Count - 1];
                despawned.RemoveAt(despawned.Count - 1);
                if (inst != null) return inst;
            }
            return null;
        }
    }
}
