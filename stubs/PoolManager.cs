// Working replacement for the PoolManager library (PathologicalGames): pools that reuse copies of
// prefabs. A despawned copy is deactivated and kept for the next Spawn of the same prefab.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	internal static class PoolNamespace { }
}

public static class PoolManager
{
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
	public string poolName;

	class Item { public Transform prefab, instance; public bool spawned; }
	readonly List<Item> items = new List<Item>();

	void Awake()
	{
		PoolManager.Pools[poolName] = this;
	}

	public Transform Spawn(Transform prefab)
	{
		return Spawn(prefab, Vector3.zero, Quaternion.identity);
	}

	/// <summary>Reuses a despawned copy or makes one, places it under the pool, activates it, then sends OnSpawned.</summary>
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Item item = items.FirstOrDefault(i => i.prefab == prefab && !i.spawned);
		if (item == null)
		{
			item = new Item { prefab = prefab, instance = ((GameObject)Instantiate(prefab.gameObject)).transform };
			items.Add(item);
		}
		item.spawned = true;
		item.instance.parent = transform;
		item.instance.position = pos;
		item.instance.gameObject.SetActive(true);
		item.instance.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return item.instance;
	}

	public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
	{
		ParticleSystem ps = Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
		ps.Play();
		return ps;
	}

	/// <summary>Sends OnDespawned, deactivates the copy and puts it back under the pool; a copy already in is left.</summary>
	public void Despawn(Transform instance)
	{
		Item item = items.FirstOrDefault(i => i.instance == instance && i.spawned);
		if (item == null) return;
		item.spawned = false;
		instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
		instance.parent = transform;
	}

	public void DespawnAll()
	{
		foreach (Item item in items.Where(i => i.spawned).ToArray()) Despawn(item.instance);
	}
}
