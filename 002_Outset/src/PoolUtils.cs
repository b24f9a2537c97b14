/*
 * Wraps PoolManager with one SpawnPool per EPoolType, named _Default, _Effect or _Unit and created
 * the first time it is requested. Spawning by path goes through LoadPrefab. LoadPrefab reuses a
 * prefab already registered in the pool under the path's file name, or loads it through ResManager
 * and registers a new PrefabPool for it. The GameObject overloads then take a Transform from the
 * pool. The Despawn overloads return an instance, optionally after a delay or under a parent, and
 * DespawnAll empties all three pools.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class PoolUtils
{
    public static SpawnPool GetPool(EPoolType poolType)
    {
        // An EPoolType value not listed below falls back to _Default.
        String str = "_Default";
        switch(poolType)
        {
            case EPoolType.Default:
                str = "_Default";
                break;
            case EPoolType.Effect:
                str = "_Effect";
                break;
            case EPoolType.Unit:
                str = "_Unit";
                break;
        }
        SpawnPool pool = null;
        // A missing pool is created, so every caller gets one, and later calls with the same name
        // find it in PoolManager.Pools.
        if (!PoolManager.Pools.TryGetValue(str, out pool))
        {
            pool = PoolManager.Pools.Create(str);
        }
        return pool;
    }

    public static void DespawnAll()
    {
        // Each pool in this list is created first if missing, then emptied.
        EPoolType[] valus = { EPoolType.Default, EPoolType.Effect, EPoolType.Unit };
        foreach(var item in valus)
        {
            var pool = GetPool(item);
            pool.DespawnAll();
        }
    }

    public static GameObject Spawn(GameObject prefab, EPoolType poolType)
    {
        SpawnPool spawnPool = GetPool(poolType);
        // Unity's bool conversion rejects both null and destroyed objects, and any failure returns
        // null.
        if (spawnPool && prefab)
        {
            Transform transform = spawnPool.Spawn(prefab.transform);
            if (transform)
            {
                return transform.gameObject;
            }
        }
        return null;
    }

    public static GameObject Spawn(string prefabPath, EPoolType poolType = EPoolType.Default)
    {
        // A failed load returns null without touching the pool.
        GameObject prefab = LoadPrefab(prefabPath, poolType);
        if (prefab != null)
        {
            return Spawn(prefab, poolType);
        }
        return null;
    }

    public static GameObject Spawn(string prefabPath, Vector3 pos, Quaternion rot, EPoolType poolType)
    {
        GameObject prefab = LoadPrefab(prefabPath, poolType);
        if (prefab != null)
        {
            return Spawn(prefab, pos, rot,poolType);
        }
        return null;
    }

    public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot, EPoolType poolType)
    {
        SpawnPool spawnPool = GetPool(poolType);
        if (spawnPool && prefab)
        {
            // Same as the overload above, but the instance is placed at pos with rotation rot.
            Transform transform = spawnPool.Spawn(prefab.transform, pos, rot);
            if (transform)
            {
                return transform.gameObject;
            }
        }
        return null;
    }

    public static void Despawn(GameObject instance, EPoolType poolType)
    {
        SpawnPool spawnPool = GetPool(poolType);
        // Does nothing when the instance is null or destroyed.
        if (!spawnPool || !instance)
        {
            return;
        }
        spawnPool.Despawn(instance.transform);
    }

    public static void Despawn(GameObject instance, float seconds, EPoolType poolType)
    {
        SpawnPool spawnPool = GetPool(poolType);
        if (!spawnPool || !instance)
        {
            return;
        }
        // seconds is passed to SpawnPool as a delay before the instance goes back to the pool.
        spawnPool.Despawn(instance.transform, seconds);
    }

	public static void Despawn(GameObject instance, float seconds, Transform parent, EPoolType poolType)
	{
		SpawnPool spawnPool = GetPool(poolType);
		if (!spawnPool || !instance)
		{
			return;
		}
		// parent is also passed to SpawnPool along with the delay.
		spawnPool.Despawn(instance.transform, seconds, parent);
	}

    //波及到对象池，如果出现bug，请修改这里面
    public static GameObject TryGetPrefabInPool(String prefabname, EPoolType poolType)
    {
        SpawnPool spawnPool = GetPool(poolType);
        if(spawnPool)
        {
            Transform prefab = null;
            // The lookup uses the prefab name that the pool registered.
            spawnPool.prefabs.TryGetValue(prefabname, out prefab);
            if(prefab!=null)
            {
                return prefab.gameObject;
            }
        }
        return null;
    }

    //波及到对象池，如果出现bug，请修改这里面
    //路径：Effect/XXX.prefab
    public static GameObject LoadPrefab(string prefabPath, EPoolType poolType)
    {
        // Only the file-name part of the path is used for the lookup. Example: "Effect/Boom" looks
        // for "Boom".
        GameObject prefab = TryGetPrefabInPool(System.IO.Path.GetFileName(prefabPath), poolType);
        if (prefab == null)
        {
            // On a miss the prefab is loaded, then a PrefabPool for it is added to
            // _perPrefabPoolOptions and created in the pool.
            UnityEngine.Object obj = ResManager.GetInstance().Load(prefabPath, false);
            prefab = obj as GameObject;
            //创建对象池
            SpawnPool spawnPool = GetPool(poolType);
            if (spawnPool != null && prefab != null)
            {
                PrefabPool prePool = new PrefabPool(prefab.transform);
                if (prePool != null)
                {
                    spawnPool._perPrefabPoolOptions.Add(prePool);
                    spawnPool.CreatePrefabPool(prePool);
                }
            }
        }
        // Null when the load fails or does not yield a GameObject, and the Spawn overloads then
        // return null too.
        return prefab;
    }
}
