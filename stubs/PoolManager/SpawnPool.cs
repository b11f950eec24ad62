// Stands in for PoolManager's SpawnPool (PathologicalGames). Spawn gives a pooled instance of
// a prefab (reusing a despawned one when there is one), Despawn deactivates an instance and keeps
// it under the pool for reuse. Prefabs by name come from the `prefabs` list set in the scene
// (keyed by their names), else from Resources "Prefabs/<name>". Instances keep the prefab's name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        // The name it registers under in PoolManager.Pools; empty means the object's name.
        public string poolName = "";
        public List<GameObject> prefabs = new List<GameObject>();

        private readonly HashSet<Transform> spawned = new HashSet<Transform>();
        private readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();

        private void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, Vector3.zero, Quaternion.identity, null);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefabName, pos, rot, null);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            GameObject prefab = FindPrefab(prefabName);
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                return null;
            }
            return SpawnInstance(prefabName, prefab, pos, rot, parent);
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity, null);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab, pos, rot, null);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            if (prefab == null) return null;
            return SpawnInstance(prefab.name, prefab.gameObject, pos, rot, parent);
        }

        public void Despawn(Transform instance)
        {
            if (instance == null) return;
            string key = KeyOf(instance.name);
            List<Transform> free = FreeList(key);
            if (free.Contains(instance)) return; // already back in the pool
            // An instance made elsewhere (e.g. with Instantiate) is taken in as well.
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            free.Add(instance);
        }

        public bool IsSpawned(Transform instance)
        {
            return instance != null && spawned.Contains(instance) && instance.gameObject.activeSelf;
        }

        private GameObject FindPrefab(string prefabName)
        {
            foreach (GameObject go in prefabs)
            {
                if (go != null && go.name == prefabName) return go;
            }
            return Resources.Load<GameObject>("Prefabs/" + prefabName);
        }

        private Transform SpawnInstance(string key, GameObject prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            key = KeyOf(key);
            List<Transform> free = FreeList(key);
            free.RemoveAll(t => t == null);
            Transform inst;
            if (free.Count > 0)
            {
                inst = free[0];
                free.RemoveAt(0);
                inst.SetParent(parent != null ? parent : transform);
                inst.position = pos;
                inst.rotation = rot;
                inst.gameObject.SetActive(true);
            }
            else
            {
                // A new instance is made whenever no despawned one is free; this stub has no
                // per-prefab preloading, instance limit or culling, which the real pool offers.
                GameObject go = Instantiate(prefab, pos, rot, parent != null ? parent : transform);
                go.name = key;
                go.SetActive(true);
                inst = go.transform;
            }
            spawned.RemoveWhere(t => t == null);
            // Unlike the real pool, this stub never sends OnSpawned or OnDespawned to an instance;
            // scripts that depend on those messages get no call here.
            spawned.Add(inst);
            return inst;
        }

        private List<Transform> FreeList(string key)
        {
            List<Transform> free;
            if (!despawned.TryGetValue(key, out free))
            {
                free = new List<Transform>();
                despawned[key] = free;
            }
            return free;
        }

        private static string KeyOf(string name)
        {
            return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - "(Clone)".Length) : name;
        }
    }
}
