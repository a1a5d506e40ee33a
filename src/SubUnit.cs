/*
 * Abstract base for a side unit that fires pooled bullets on a fixed interval. SetSubUnit has to
 * run before StartShoot, because Shoot reads the stored pool and the spawn object g on every shot.
 * Each shot takes a bullet from the pool at g's position and rotation, flashes the effect sprite,
 * sets the bullet's scale and calls Move. The loop ends when the scene becomes LOADING, and
 * StopShoot or disabling the object stops it earlier.
 */
using EZObjectPools;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public abstract class SubUnit : MonoBehaviour
{
    protected Transform center;
    protected EZObjectPool bulletPool;

    protected GameObject g;
    protected GameObject bullet;
    private Coroutine shootCoroutine;

    public SpriteRenderer effect;
    private bool scaled;

    /// <summary>
    /// Sets the starting position according to the scene that is active when the unit is enabled.
    /// </summary>
    private void OnEnable()
    {
        //위치 초기값 지정
        if (C_Scene.instance.scene == Enum.SCENE.GAME)
        {
            // In the game scene the inspector position is multiplied by WORLD_SCALE the first time
            // the unit is enabled; a later enable keeps the scaled position.
            if (!scaled)
            {
                transform.position = new Vector3(transform.position.x * Value.WORLD_SCALE, transform.position.y * Value.WORLD_SCALE, 1);
                scaled = true;
            }
        }

        else
        {
            // Outside the game scene the x value is kept and the local y is fixed at 5.87.
            transform.localPosition = new Vector3(transform.position.x, 5.87f, 1);
        }
    }

    //총알 오브젝트 풀 저장 및 지정
    public void SetSubUnit(Transform center, EZObjectPool bulletPool, GameObject g)
    {
        this.center = center;
        this.bulletPool = bulletPool;
        this.g = g;
    }

    //총알 발사
    public void StartShoot()
    {
        shootCoroutine = StartCoroutine(Shoot());
    }

    /// <summary>
    /// Virtual, so a subclass can replace the firing pattern; the first shot comes only after one
    /// full interval.
    /// </summary>
    public virtual IEnumerator Shoot()
    {
        yield return new WaitForSeconds(Value.SUBUNIT_SHOOT_TIME);

        while (true)
        {
            if (C_Scene.instance.scene == Enum.SCENE.LOADING)
                break;

            else if(C_Scene.instance.scene == Enum.SCENE.SELECT)
            {
                // When the pool hands out no bullet, this tick fires nothing and the loop moves on
                // to the next wait.
                if (bulletPool.TryGetNextObject(g.transform.position, g.transform.rotation, out bullet))
                {
                    // Fades the effect in over 0.1 s, then back out over 0.1 s, so one flash takes
                    // 0.2 s.
                    effect.DOFade(1.0f, 0.1f).OnComplete(() => { effect.DOFade(0.0f, 0.1f); });
                    
                    var b = bullet.GetComponent<IBullet>();

                    // A bullet is scaled to 0.75 when no C_Game instance exists and to 1.5
                    // otherwise.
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
            }
            
            else if (C_Scene.instance.scene == Enum.SCENE.GAME)
            {
                //특수유닛이 포탄 발사
                if (C_Game.instance.stageClearStop == false)
                {
                    if (bulletPool.TryGetNextObject(g.transform.position, g.transform.rotation, out bullet))
                    {
                        effect.DOFade(1f, 0.1f).OnComplete(() => { effect.DOFade(0f, 0.1f); });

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
                }
            }

            // Every pass through the loop waits one interval, including passes that fired nothing.
            yield return new WaitForSeconds(Value.SUBUNIT_SHOOT_TIME);
        }
    }

    public void StopShoot()
    {
        if (shootCoroutine != null)
            StopCoroutine(shootCoroutine);
    }

    /// <summary>
    /// Stops the stored loop so that a disabled unit stops firing.
    /// </summary>
    private void OnDisable()
    {
        if (shootCoroutine != null)
            StopCoroutine(shootCoroutine);
    }
}
