using EZObjectPools;
using UnityEngine;

/// <summary>
/// The bullet pools, one a kind; on the persistent manager object.
/// </summary>
public class BulletPools : MonoBehaviour
{
    public static BulletPools instance;

    public EZObjectPool normalPool;
    public EZObjectPool splashPool;
    public EZObjectPool guidPool;
    public EZObjectPool knockbackPool;
    public EZObjectPool chainPool;

    private void Awake()
    {
        instance = this;
    }

    // Hides every bullet in flight.
    public void Clear()
    {
        foreach (EZObjectPool pool in new EZObjectPool[] { normalPool, splashPool, guidPool, knockbackPool, chainPool })
        {
            foreach (Transform child in pool.transform)
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.SetActive(false);
            }
        }
    }
}
