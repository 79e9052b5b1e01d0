/*
 * Spawns the prefab from the named pool at this object's position every spawnInterval seconds,
 * looping from Start for as long as the coroutine runs.
 */
using System.Collections;
using UnityEngine;

public class ReallySimpleParticleSpawner : MonoBehaviour
{
	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1f;

	private void Start()
	{
		StartCoroutine(ParticleSpawner());
	}

	private IEnumerator ParticleSpawner()
	{
		while (true)
		{
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
