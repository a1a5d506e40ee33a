/*
 * Main unit that fires bullets from the shared normal pool every UNIT_SHOOT_TIME seconds. In the
 * SELECT scene firing starts by itself on enable; in other scenes ShootStart has to be called.
 * Each shot plays the bullet sound, flashes the effect sprite, scales the bullet and calls Move.
 * In AVOID mode, touching an enemy costs the player time.
 */
using UnityEngine;
using System.Collections;
using EZObjectPools;
using DG.Tweening;

public class Unit : MonoBehaviour
{
    public Coroutine shoot;
    private GameObject bullet;
    public Enum.UNIT unitState;

    public SpriteRenderer effect;

    private void OnEnable()
    {
        if (C_Scene.instance.scene == Enum.SCENE.SELECT)
        {
            shoot = StartCoroutine(Shoot());
        }
    }

    //일반 유닛 발사 시작
    public void ShootStart()
    {
        shoot = StartCoroutine(Shoot());
    }

    //일반 유닛 발사 정지
    public void StopShoot()
    {
        if (shoot != null)
            StopCoroutine(shoot);
    }

    IEnumerator Shoot() //범위로 일반 유닛 발사
    {
        // A single WaitForSeconds instance is reused for every wait in this loop.
        WaitForSeconds unitDelayTime = new WaitForSeconds(Value.UNIT_SHOOT_TIME);

        yield return unitDelayTime;

        while (true)
        {
            if (C_Scene.instance.scene == Enum.SCENE.LOADING)
            {
                // Stops the coroutine through the stored handle, then break ends the loop.
                StopCoroutine(shoot);
                break;
            }

            else if(C_Scene.instance.scene == Enum.SCENE.GAME)
            {
                // stageClearStop is checked first, so no bullet is taken from the pool while the
                // stage-clear pause is active.
                if (!C_Game.instance.stageClearStop && BulletPools.instance.normalPool.TryGetNextObject(gameObject.transform.position, gameObject.transform.rotation, out bullet))
                {
                    effect.DOFade(1.0f, 0.1f).OnComplete(()=> { effect.DOFade(0.0f, 0.1f); });

                    C_Sound.instance.PlayNormalBullet();
                    var b = bullet.GetComponent<IBullet>();

                    if (C_Game.instance == null)
                    {
                        bullet.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    }

                    else
                    {
                        bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                    }

                    b.Move();
                }

                yield return unitDelayTime;
            }

            else if (C_Scene.instance.scene == Enum.SCENE.SELECT)
            {
                if (BulletPools.instance.normalPool.TryGetNextObject(gameObject.transform.position, gameObject.transform.rotation, out bullet))
                {
                    effect.DOFade(1.0f, 0.1f).OnComplete(() => { effect.DOFade(0.0f, 0.1f); });

                    C_Sound.instance.PlayNormalBullet();
                    var b = bullet.GetComponent<IBullet>();

                    if (C_Game.instance == null)
                    {
                        bullet.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    }

                    else
                    {
                        bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                    }

                    b.Move();
                }

                yield return unitDelayTime;
            }
        }
    }


    /// <summary>
    /// Only in AVOID mode does contact with an object tagged "enemy" shake the screen, update the
    /// hit UI and cost time.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D c) //적과 부딛혔을때
    {
        if(C_Game.instance.gameEnum == Enum.GAME.AVOID)
        {
            if (c.gameObject.CompareTag("enemy"))
            {
                C_Game.instance.ShakeSmallScreen(); //게임 흔들기
                UI_Game.instance.InitEnemyColliderUnit();
                UI_Game.instance.HpBarColliderEffect();
                // Each hit takes 0.5 off the timer, so a value of 10 becomes 9.5.
                C_Game.instance.Time -= 0.5f;
            }
        }
    }
}
