using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On every pooled bullet; its kind is set on the prefab. It flies along its own up axis, which
/// the shooter points at the centre (or the select screen's enemies).
/// </summary>
public class Bullet : MonoBehaviour, IBullet
{
    public Enum.UPGRADE kind;
    public float speed = 10f;

    private float attack = 1f;
    private GameObject splash;

    // C_Select sets this from the upgrade levels.
    public void SetAttack(float attack)
    {
        this.attack = attack;
    }

    public void Move()
    {
        if (kind == Enum.UPGRADE.GUIDE)
        {
            C_Sound.instance.PlayGuideBullet();
        }
        else if (kind == Enum.UPGRADE.NOCKBACK)
        {
            C_Sound.instance.PlayCanonBullet();
        }

        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        while (true)
        {
            // A guide bullet turns its up axis to the nearest enemy each frame.
            if (kind == Enum.UPGRADE.GUIDE)
            {
                GameObject target = FindNearestEnemy();
                if (target != null)
                {
                    Vector2 dir = target.transform.position - transform.position;
                    float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    transform.rotation = Quaternion.Euler(0, 0, angle - 90);
                }
            }

            transform.Translate(Vector3.up * speed * Time.deltaTime);
            yield return null;
        }
    }

    // Same lists as ChainEffect: the game's in GAME, the select screen's otherwise.
    GameObject FindNearestEnemy()
    {
        List<GameObject> list = C_Scene.instance.scene == Enum.SCENE.GAME ? C_Game.instance.enemyList : C_Select.instance.enemyList;
        float shortDis = Mathf.Infinity;
        GameObject target = null;

        foreach (GameObject enemy in list)
        {
            if (!enemy.activeSelf)
                continue;
            float distance = Vector2.Distance(transform.position, enemy.transform.position);
            if (distance < shortDis)
            {
                shortDis = distance;
                target = enemy;
            }
        }

        return target;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("enemy"))
        {
            if (!c.gameObject.activeSelf) return;

            Enum.CONDITION condition = Enum.CONDITION.NORMAL;
            if (kind == Enum.UPGRADE.CHAIN)
            {
                condition = Enum.CONDITION.CHAIN;
            }
            else if (kind == Enum.UPGRADE.NOCKBACK)
            {
                condition = Enum.CONDITION.KNOCKBACK;
            }
            c.GetComponent<IEnemy>().OnCollisionBullet(attack, condition);

            // Splash: area damage from an effect at the hit point
            if (kind == Enum.UPGRADE.SPLASH && BulletParticlePools.instance.splashEffectPool.TryGetNextObject(transform.position, transform.rotation, out splash))
            {
                splash.GetComponent<SplashEffect>().SetSize();
            }
            gameObject.SetActive(false);
        }
        else if (c.GetComponent<Target>() != null)
        {
            // A bullet on the centre target scores its attack.
            c.GetComponent<Target>().TriggerBullet((int)attack);
            gameObject.SetActive(false);
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag("hole"))
        {
            gameObject.SetActive(false);
        }
    }
}
