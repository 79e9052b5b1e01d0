/*
 * Restarts a pooled particle system on spawn and despawns it back to "Pool" once it stops.
 */
using UnityEngine;

public class ControlParticle : MonoBehaviour
{
	private ParticleSystem ps;

	private void Awake()
	{
		ps = GetComponent<ParticleSystem>();
	}

	public void OnSpawned()
	{
		ps.Stop();
		ps.Play();
	}

	private void Update()
	{
		if (ps.isStopped)
		{
			PoolManager.Pools["Pool"].Despawn(transform);
		}
	}
}
