// Stands in for PoolManager (PathologicalGames): PoolManager.Pools, the pools by name.
// A pool is the SpawnPool component that registered under that name (a scene can hold one);
// asking for a name that has no live pool makes one on a new scene object of that name.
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
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (pools.TryGetValue(poolName, out pool) && pool != null) return pool;
                return Create(poolName);
            }
        }

        public bool ContainsKey(string poolName)
        {
            SpawnPool pool;
            return pools.TryGetValue(poolName, out pool) && pool != null;
        }

        public SpawnPool Create(string poolName)
        {
            GameObject go = new GameObject(poolName);
            SpawnPool pool = go.GetComponent<SpawnPool>();
            if (pool == null) pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            Add(pool);
            return pool;
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (pools.TryGetValue(pool.poolName, out current) && ReferenceEquals(current, pool))
                pools.Remove(pool.poolName);
        }
    }
}
