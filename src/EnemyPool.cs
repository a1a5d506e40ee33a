using EZObjectPools;
using UnityEngine;

/// <summary>
/// Enemies of the game and of the select screen, and the particle of a breaking sub unit.
/// </summary>
public class EnemyPool : MonoBehaviour
{
    public static EnemyPool instance;

    public EZObjectPool pool;
    public EZObjectPool selectPool;
    public EZObjectPool breakSubUnitPool;

    private void Awake()
    {
        instance = this;
    }

    public EZObjectPool GetPool()
    {
        return pool;
    }

    public EZObjectPool GetSelectPool()
    {
        return selectPool;
    }

    public void Clear()
    {
        foreach (EZObjectPool p in new EZObjectPool[] { pool, selectPool, breakSubUnitPool })
        {
            foreach (Transform child in p.transform)
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.SetActive(false);
            }
        }
    }
}
