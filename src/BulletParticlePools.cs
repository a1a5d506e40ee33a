using EZObjectPools;
using UnityEngine;

/// <summary>
/// Effects left by bullets: the chain that jumps between enemies and the splash area.
/// </summary>
public class BulletParticlePools : MonoBehaviour
{
    public static BulletParticlePools instance;

    public EZObjectPool chainPools;
    public EZObjectPool splashEffectPool;

    private void Awake()
    {
        instance = this;
    }

    public void Clear()
    {
        foreach (EZObjectPool pool in new EZObjectPool[] { chainPools, splashEffectPool })
        {
            foreach (Transform child in pool.transform)
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.SetActive(false);
            }
        }
    }
}
