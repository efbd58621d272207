// Replacement for the PathologicalGames pool library: named pools of prefab instances. Spawn reuses a
// despawned instance or instantiates the prefab; despawn deactivates the instance and keeps it.
using System.Collections;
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
        internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        public SpawnPool this[string key] => pools[key];
        public bool ContainsKey(string poolName) => pools.ContainsKey(poolName);
        public SpawnPool Create(string poolName)
        {
            var pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances, limitFIFO, cullDespawned;
        /// <summary>
        /// The cull fields are kept but never read, so despawned instances are never destroyed. The
        /// real pool culls them down toward cullAbove when cullDespawned is set.
        /// </summary>
        public int limitAmount = 100, cullAbove = 50, cullDelay = 60, cullMaxPerPass = 5;
        internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();
        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        /// <summary>
        /// Nothing reads this list here, unlike the real SpawnPool, which builds its prefab pools
        /// from it on Awake. In this stub, only CreatePrefabPool adds prefabs.
        /// </summary>
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        /// <summary>How many instances are spawned now.</summary>
        public int Count { get { int n = 0; foreach (var p in prefabPools) n += p.spawned.Count; return n; } }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                var t = NewInstance(prefabPool);
                t.gameObject.SetActive(false);
                prefabPool.despawned.Add(t);
            }
        }

        Transform NewInstance(PrefabPool p)
        {
            var t = Instantiate(p.prefab);
            t.name = p.prefab.name;
            t.SetParent(transform, false);
            return t;
        }

        public Transform Spawn(string prefabName) => Spawn(prefabName, transform);
        public Transform Spawn(string prefabName, Transform parent)
        {
            var p = prefabPools.Find(x => x.prefab.name == prefabName);
            if (p == null) { Debug.LogError(poolName + ": no prefab named " + prefabName); return null; }
            Transform t;
            if (p.despawned.Count > 0) { t = p.despawned[0]; p.despawned.RemoveAt(0); }
            else if (p.limitInstances && p.spawned.Count >= p.limitAmount)
            {
                if (!p.limitFIFO) return null;
                t = p.spawned[0];
                Despawn(t);
                p.despawned.Remove(t);
            }
            else t = NewInstance(p);
            p.spawned.Add(t);
            t.SetParent(parent, false);
            t.gameObject.SetActive(true);
            return t;
        }
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) => Spawn(prefabName, pos, rot, transform);
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            var t = Spawn(prefabName, parent);
            if (t != null) { t.position = pos; t.rotation = rot; }
            return t;
        }

        public bool IsSpawned(Transform instance) => prefabPools.Exists(p => p.spawned.Contains(instance));

        public void Despawn(Transform instance)
        {
            var p = prefabPools.Find(x => x.spawned.Contains(instance));
            if (p == null) return;
            p.spawned.Remove(instance);
            p.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
        }
        public void Despawn(Transform instance, float seconds) => StartCoroutine(DespawnLater(instance, seconds));
        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance)) Despawn(instance);
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.pools.TryGetValue(poolName, out var p) && p == this) PoolManager.Pools.pools.Remove(poolName);
        }
    }
}
