/*
 * Adds bullet damage to the game's count and shakes the target, except during pattern time or
 * while inactive.
 */
using UnityEngine;

public class Target : MonoBehaviour {

    public void TriggerBullet(int damage)
    {
        if(C_Game.instance.patternTime == false && gameObject.activeSelf == true) {
            C_Game.instance.Count += damage;
            StartCoroutine(C_Game.instance.ShakeTargetHit());
        }
    }
}
