using EZObjectPools;
using UnityEngine;

/// <summary>
/// The sub unit on child 0 of the SPLASH, CHAIN, NOCKBACK and GUIDE prefabs: it fires its kind's
/// bullets around the prefab root.
/// </summary>
public class ShootSubUnit : SubUnit
{
    public Enum.UPGRADE kind;

    private void Awake()
    {
        SetSubUnit(transform.parent, GetBulletPool(), gameObject);
    }

    EZObjectPool GetBulletPool()
    {
        switch (kind)
        {
            case Enum.UPGRADE.CHAIN: return BulletPools.instance.chainPool;
            case Enum.UPGRADE.GUIDE: return BulletPools.instance.guidPool;
            case Enum.UPGRADE.NOCKBACK: return BulletPools.instance.knockbackPool;
            case Enum.UPGRADE.SPLASH: return BulletPools.instance.splashPool;
        }

        return BulletPools.instance.normalPool;
    }
}
