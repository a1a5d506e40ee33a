/*
 * Each frame, moves the camera to the unit's position shrunk per axis, dividing x by 5/WORLD_SCALE
 * and y by 10/WORLD_SCALE, with z held at -10.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CameraMoveScript : MonoBehaviour {



    public Transform unit;

    void Start()
    {
        StartCoroutine(Updates());    
    }

    IEnumerator Updates()
    {
        while (true)
        {
            transform.position = unit.position;
            transform.position = new Vector3(transform.position.x / (5 / Value.WORLD_SCALE), transform.position.y / (10 / Value.WORLD_SCALE), -10);
            yield return null;
        }
    }

}
