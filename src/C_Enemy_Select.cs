using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class C_Enemy_Select : MonoBehaviour
{
    public static C_Enemy_Select instance;
    GameObject enemy;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Starts with the object itself, so the select screen spawns without being called from
        // outside.
        StartMakeEnemy();
    }

    public void StartMakeEnemy()
    {
        StartCoroutine(MakeEnemy());
    }
    /// <summary>
    /// 슈팅 패턴
    /// </summary>
    IEnumerator MakeEnemy()
    {
        while (true)
        {
            if (C_Scene.instance.scene == Enum.SCENE.LOADING)
            {
                break;
            }

            if (EnemyPool.instance.GetSelectPool().TryGetNextObject(this.gameObject.transform.position, this.gameObject.transform.rotation, out enemy))
            {   
                // 몹 리스트에 소환된 몹 추가
                C_Select.instance.enemyList.Add(enemy);
                // 몹 크기를 잘 준다.
                enemy.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                // Move is only given to a pooled object that is active.
                if (enemy.activeSelf)
                {
                    enemy.GetComponent<IEnemy>().Move(Enum.PATTERN.SELECT);
                }

                // Spawns at half the base interval; when the pool has no free object the loop
                // tries again on the next frame.
                yield return new WaitForSeconds(Value.MAKE_ENEMY_TIME/2);
            }
            else
            {
                yield return null;
            }
        }
    }
}
