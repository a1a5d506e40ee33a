/*
 * A splash that plays its sound on enable in the select and game scenes and damages enemies
 * entering its trigger.
 */
using UnityEngine;
using DG.Tweening;

public class SplashEffect : MonoBehaviour
{

    public ParticleSystem ps;

    private void OnEnable()
    {
        if(C_Scene.instance.scene == Enum.SCENE.SELECT || C_Scene.instance.scene == Enum.SCENE.GAME) {
            C_Sound.instance.PlaySplashBullet();
        }
    }

    public void SetSize()
    {
        float unitSize = transform.localScale.x;
        ParticleSystem.MainModule main = ps.main;
        // Particle size follows the x scale, so a scale of 2 gives a start size of 6.
        main.startSize = 3 * unitSize;

    }

    void OnTriggerEnter2D(Collider2D c)
    {
        // Damage equals the splash upgrade level, applied only to active colliders tagged enemy.
        if (c.gameObject.activeSelf == false) return;
        if (c.CompareTag("enemy"))
        {
            (c.GetComponent<IEnemy>()).OnCollisionBullet(1 * C_Data.instance.upgrade.GetUpgradeState(Enum.UPGRADE.SPLASH.ToString()), Enum.CONDITION.NORMAL);
        }
    }
}
