/*
 * Calls DontDestroyOnLoad on this object and each active descendant.
 */
using UnityEngine;

public class DontDestroyThisOnLoad : MonoBehaviour
{
	void Awake()
	{
		Transform[] tfs= GetComponentsInChildren<Transform>();
		
		foreach(Transform tf in tfs)
		{
			DontDestroyOnLoad(tf.gameObject);
		}
	}
}
