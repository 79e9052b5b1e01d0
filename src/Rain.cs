/*
 * A rain sprite that returns itself to the pool 0.5 s after each spawn. Its random scale of 0.2 to
 * 1 is rolled once in Awake, so a pooled instance keeps the same size across reuses.
 */
using UnityEngine;

public class Rain : MonoBehaviour {
	Transform trans;
	GameObject go;

	void Awake () {
		trans= transform;
		go= gameObject;
		GetComponent <tk2dSprite>( ).scale= Vector3.one * Random.Range (0.2f, 1f);
	}

	public void OnSpawned ( ) {
		Invoke ("DespawnThis", 0.5f);
	}

	void DespawnThis ( ) {
		// Skips the despawn if the object is already inactive when the timer fires.
		if (go.activeSelf)
			PoolManager.Pools ["Pool"].Despawn (trans);
	}
}
