/*
 * Drives a chain projectile that, after a first hit, hops to the nearest enemy not yet struck and
 * damages it on arrival. SetAttack records the first enemy and starts FindEnemy. FindEnemy picks
 * each target with FindNearestEnemey and waits on CheckActive before the next hop. The chain ends
 * and the object deactivates when no target remains or the hop limit is passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ChainEffect : MonoBehaviour
{

    private bool first;

    float moveSpeed = 0.2f;
    /// <summary>
    /// Hop limit: count reaches 6 on the sixth target found, so at most five hops happen before the
    /// chain stops.
    /// </summary>
    int maxCount = 5;
    int count = 0;
    /// <summary>
    /// Enemies already struck, which FindNearestEnemey skips; cleared when a chain ends so a later
    /// activation can strike them again.
    /// </summary>
    List<GameObject> enemyList = new List<GameObject>();
    Coroutine checkActiveCoroutine;

    public void SetAttack(GameObject g) {
        enemyList.Add(g);
        StartCoroutine(FindEnemy());
    }

  

    IEnumerator FindEnemy() {
        while (true) {
            GameObject nextTarget = FindNearestEnemey();
            enemyList.Add(nextTarget);

            if (nextTarget == null) {
                count = 0;
                gameObject.SetActive(false);
                enemyList.Clear();
                StopAllCoroutines();
            }

            else  {
                count += 1;
                if (count > maxCount) {
                    count = 0;
                    enemyList.Clear();
                    gameObject.SetActive(false);
                    StopAllCoroutines();
                }
                else {
                    transform.DOMove(nextTarget.transform.position, moveSpeed).OnComplete(() => {
                        C_Sound.instance.PlayChainSound();
                        // Damage lands only if the target is still active when the tween
                        // completes, and is scaled by the chain upgrade level.
                        if(nextTarget.activeSelf)
                            (nextTarget.GetComponent<IEnemy>()).OnCollisionBullet(1 * C_Data.instance.upgrade.GetUpgradeState(Enum.UPGRADE.CHAIN.ToString()), Enum.CONDITION.NORMAL);
                    });
                    checkActiveCoroutine = StartCoroutine(CheckActive(nextTarget));
                    yield return checkActiveCoroutine;
                }
            }
            yield return null;
        }
    }

    IEnumerator CheckActive(GameObject target) {
        float time = 0;
        while (true) {
            // A target that disappears mid-flight kills the tween, so its OnComplete damage and
            // sound never run.
            if (target.transform.gameObject.activeSelf == false) {
                transform.DOKill();
                break;
            }

            time += Time.deltaTime;
            // Otherwise the wait lasts about the tween's duration before the next hop.
            if(time > moveSpeed) {
                break;
            }

            yield return null;
        }
    }

    GameObject FindNearestEnemey() {
        Vector2 bulletPos = gameObject.transform.position;
        float shortDis = Mathf.Infinity;
        GameObject target = null;


        // Candidates come from the game scene's enemy list, or from the select scene's list in any
        // other scene.
        if(C_Scene.instance.scene == Enum.SCENE.GAME) {
            foreach (GameObject enemy in C_Game.instance.enemyList) {
                if (enemyList.Contains(enemy))
                    continue;
                float distance = Vector2.Distance(bulletPos, enemy.transform.position);
                if (distance < shortDis) {
                    shortDis = distance;
                    target = enemy;
                }
            }
        }

        else  {
            foreach (GameObject enemy in C_Select.instance.enemyList) {
                if (enemyList.Contains(enemy))
                    continue;
                float distance = Vector2.Distance(bulletPos, enemy.transform.position);
                if (distance < shortDis) {
                    shortDis = distance;
                    target = enemy;
                }
            }
        }

        return target;
    }

    private void OnDisable()
    {
        // Reset here so the next activation starts counting hops from zero.
        count = 0;
    }
}
