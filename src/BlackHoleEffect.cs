/*
 * Pulls objects that enter the trigger toward this object's position. Each frame it moves the
 * entered collider's parent a growing fraction of the way, until that object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlackHoleEffect : MonoBehaviour {

    public float speed = 0.006f;
    public List<GameObject> enemyList = new List<GameObject>();

    void OnEnable() {
        
    }

    public DeActiveSelf deactiveSelf;

    void OnTriggerEnter2D(Collider2D c) {
        if (!enemyList.Contains(c.gameObject)) {
            enemyList.Add(c.gameObject);
        }
        StartCoroutine(CollectCollider(c.gameObject));
    }

    IEnumerator CollectCollider(GameObject g) {
        float currentLerpDistance = 0;
        while (true) {
            if (g == null)
                break;
            // Vector3.Lerp clamps t at 1, so at 0.006 per frame the parent snaps onto the center
            // from about the 167th frame on.
            currentLerpDistance += speed;
            g.transform.parent.position = Vector3.Lerp(g.transform.parent.position, gameObject.transform.position, currentLerpDistance);
            yield return null;
        }
    }



}
