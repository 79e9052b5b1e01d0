/*
 * Starts a coroutine that yields every frame forever and does nothing else.
 */
using UnityEngine;
using System.Collections;

public class TestCoroutine : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(CoUpdate());
    }

    IEnumerator CoUpdate()
    {
        while (true)
        {
            yield return null;
        }
    }
}
