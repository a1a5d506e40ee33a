/*
 * Attaches a poison effect to an enemy. StartEffect stores the enemy and runs two per-frame
 * coroutines: one keeps the effect at the enemy's position, the other watches for the enemy to go
 * inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoisionEffect : MonoBehaviour
{

    private bool first;
    GameObject enemyObject;
    
    public void StartEffect(GameObject g, float attack) {
        enemyObject = g;
        StartCoroutine(SetPosition());
        StartCoroutine(PoisionEnemy(attack));
    }

    IEnumerator SetPosition() {
        while(true) {
            // Checks the parent's active state, hiding the effect once the enemy's parent is
            // inactive.
            if (enemyObject.transform.parent.gameObject.activeSelf) {
                gameObject.transform.position = enemyObject.transform.position;
            }
            else {
                gameObject.SetActive(false);
            }
            yield return null;
        }
    }

    IEnumerator PoisionEnemy(float attack) {
        while(true) {
            // Once the enemy object itself is inactive, both coroutines stop and the effect hides.
            if (enemyObject.activeSelf == false) {
                StopAllCoroutines();
                gameObject.SetActive(false);
                break;
            }
            yield return null;
        }
    }

    
}
