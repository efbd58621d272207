using UnityEngine;
using PathologicalGames;

public class PoolObjects : MonoBehaviour
{
	public Transform testPrefab;

	private SpawnPool spawnPool;
	private PrefabPool refabPool;

	public string poolName = "Creator";


	public int limitAmount = 30;
	public int _preloadAmount = 3;
	// Use this for initialization
	void OnEnable ()
	{
		// Creates a pool named poolName each time the object is enabled; it is parented under this
		// object.
		spawnPool = PathologicalGames.PoolManager.Pools.Create(poolName);
		spawnPool.transform.parent = transform;

		refabPool = new PrefabPool( testPrefab );
		refabPool.preloadAmount = _preloadAmount;
		// At most limitAmount instances exist; with limitFIFO off, spawns past the limit are
		// refused instead of recycling the oldest.
		refabPool.limitInstances = true;
		refabPool.limitFIFO = false; // 使用多少后, 删除先调用的
		refabPool.limitAmount = limitAmount; // 限制数量
		refabPool.cullDespawned = true;
		// Despawned instances above 10 are destroyed after a 5 second delay, at most 5 per pass.
		refabPool.cullAbove = 10;
		refabPool.cullDelay = 5;
		refabPool.cullMaxPerPass = 5;
		spawnPool._perPrefabPoolOptions.Add( refabPool );

		// Created the configure PrefabPool above, let's process it by calling
		// CreatePrefabPool and passing in the just added item:
		spawnPool.CreatePrefabPool(spawnPool._perPrefabPoolOptions[spawnPool.Count] );
	}
}
