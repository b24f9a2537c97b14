// Stand-in for Pool Manager's SpawnPool: Spawn reuses a despawned instance (SetActive(true)) or instantiates the prefab under the pool; Despawn deactivates it, at once or after a delay.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        // The inspector's per-prefab options: the game adds to it, nothing here reads it.
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

        // Every instance currently spawned from this pool.
        public List<Transform> _spawned = new List<Transform>();

        // Prefabs of this pool by prefab name.
        public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        // Counts spawns per instance, so a delayed despawn does not hit a later spawn of the same instance.
        readonly Dictionary<Transform, int> spawnCount = new Dictionary<Transform, int>();

        // A second pool for a prefab that already has one is ignored.
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool == null || prefabPool.prefab == null || Find(prefabPool.prefab) != null) return;
            prefabPools.Add(prefabPool);
            prefabs[prefabPool.prefab.name] = prefabPool.prefab;
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            if (prefab == null) return null;
            PrefabPool pool = Find(prefab);
            if (pool == null)
            {
                pool = new PrefabPool(prefab);
                CreatePrefabPool(pool);
            }
            Transform inst = pool.TakeDespawned();
            if (inst != null)
            {
                inst.SetParent(transform, false);
                inst.position = pos;
                inst.rotation = rot;
            }
            else
            {
                inst = Instantiate(prefab.gameObject, pos, rot, transform).transform;
            }
            pool.spawned.Add(inst);
            _spawned.Add(inst);
            int count;
            spawnCount.TryGetValue(inst, out count);
            spawnCount[inst] = count + 1;
            inst.gameObject.SetActive(true);
            return inst;
        }

        // An instance not spawned from this pool is left alone.
        public void Despawn(Transform instance)
        {
            Despawn(instance, transform);
        }

        public void Despawn(Transform instance, float seconds)
        {
            Despawn(instance, seconds, transform);
        }

        // After the delay (on scaled time) the instance is despawned and put under parent.
        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            if (instance == null || !IsSpawned(instance)) return;
            if (seconds <= 0f) Despawn(instance, parent);
            else StartCoroutine(DespawnLater(instance, seconds, parent, spawnCount[instance]));
        }

        public void DespawnAll()
        {
            foreach (Transform inst in _spawned.ToArray()) Despawn(inst);
        }

        IEnumerator DespawnLater(Transform instance, float seconds, Transform parent, int spawn)
        {
            yield return new WaitForSeconds(seconds);
            int now;
            if (instance != null && IsSpawned(instance) && spawnCount.TryGetValue(instance, out now) && now == spawn) Despawn(instance, parent);
        }

        // Instances destroyed meanwhile are only dropped from the lists.
        void Despawn(Transform instance, Transform parent)
        {
            _spawned.RemoveAll(t => ReferenceEquals(t, instance));
            PrefabPool pool = prefabPools.Find(p => p.spawned.Exists(t => ReferenceEquals(t, instance)));
            if (pool == null) return;
            pool.spawned.RemoveAll(t => ReferenceEquals(t, instance));
            if (instance == null) return;
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : transform);
            pool.despawned.Add(instance);
        }

        bool IsSpawned(Transform instance)
        {
            return _spawned.Exists(t => ReferenceEquals(t, instance));
        }

        PrefabPool Find(Transform prefab)
        {
            return prefabPools.Find(p => ReferenceEquals(p.prefab, prefab));
        }
    }
}
