using System.Collections.Generic;
using EZObjectPools;
using UnityEngine;

/// <summary>
/// One item pool a kind, each pool's object named after its kind ("CHAIN", ...). Only the kinds
/// made active are drawn.
/// </summary>
public class ItemPool : MonoBehaviour
{
    public static ItemPool instance;

    public EZObjectPool[] itemPools;

    private List<EZObjectPool> activeItemPools = new List<EZObjectPool>();

    private void Awake()
    {
        instance = this;
    }

    // Each kind is added once, however often the select screen asks.
    public void AddActiveItemPools(string name)
    {
        foreach (EZObjectPool pool in itemPools)
        {
            if (pool.gameObject.name == name && !activeItemPools.Contains(pool))
            {
                activeItemPools.Add(pool);
            }
        }
    }

    // null while no kind is active.
    public EZObjectPool GetRandomItemPool()
    {
        if (activeItemPools.Count == 0)
            return null;

        return activeItemPools[Random.Range(0, activeItemPools.Count)];
    }

    public void Clear()
    {
        foreach (EZObjectPool pool in itemPools)
        {
            foreach (Transform child in pool.transform)
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.SetActive(false);
            }
        }
    }
}
