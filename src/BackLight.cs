/*
 * Spins the object about its z axis at one degree per second, advancing every frame in a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class BackLight : MonoBehaviour {

    void Start()
    {
        StartCoroutine(UnitRotate());
    }

    IEnumerator UnitRotate()
    {
        while (true)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime);

            yield return null;
        }
    }

}
