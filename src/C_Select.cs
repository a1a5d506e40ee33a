/*
 * Builds the select screen: Awake spawns one Upgrade row per upgrade entry and one Store row per
 * store entry from C_Data's tables, adds those rows to C_Data's lists, and pushes the upgrade
 * levels into the pooled bullets. It also swaps the previewed unit, hiding the scene's own unit
 * object but destroying spawned sub-unit copies. InitUpgrade must finish before SetBulletAttack,
 * because GetUpgradeState reads the upgradeList that InitUpgrade fills.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class C_Select : MonoBehaviour
{
    public static C_Select instance;

    public Transform upgradeContent;
    public Transform content;

    public Transform storeContent;
    public Transform storeViewContent;
    public Transform subUnitParent;

    public Transform target;
    public Sprite[] portraits;
    public Sprite[] storePortraits;

    public List<GameObject> enemyList = new List<GameObject>();

    public GameObject currentShowUnit;
    public GameObject unitObject;

    void Awake()
    {
        instance = this;
        C_Scene.instance.scene = Enum.SCENE.SELECT;
        InitUpgrade();
        InitStore();
        ItemPool.instance.AddActiveItemPools(Enum.UPGRADE.CHAIN.ToString());
        ItemPool.instance.AddActiveItemPools(Enum.UPGRADE.GUIDE.ToString());
        ItemPool.instance.AddActiveItemPools(Enum.UPGRADE.NOCKBACK.ToString());
        ItemPool.instance.AddActiveItemPools(Enum.UPGRADE.SPLASH.ToString());

        // Starting from unitObject means the first CheckUnit hides it instead of destroying it.
        currentShowUnit = unitObject;
    }

    private void Start()
    {
        unitObject.SetActive(true);
    }

    private void InitUpgrade()
    {
        // Row i uses upgrade entry i and portraits[i], so portraits needs at least upgradeMaxValue
        // sprites; only the final row gets the last flag.
        for (int i = 0; i < C_Data.instance.upgrade.upgradeMaxValue; i++)
        {
            Upgrade s = Instantiate(upgradeContent, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0), content).GetComponent<Upgrade>();
            // GetUpgradeState reads this list by fixed positions 0 to 4, so the JSON order decides
            // which row feeds which weapon.
            C_Data.instance.upgrade.upgradeList.Add(s);

            UpgradeInfo info = C_Data.instance.upgrade.GetUpgradeInfo(i);

            // The saved level is keyed by the upgrade's name and falls back to the level in the
            // JSON entry.
            int lvUp = ObscuredPrefs.GetInt(info.name, info.lv);

            s.SettingInfo(info.name, info.enum_name, lvUp, info.first_cost, info.grade, portraits[i], i==C_Data.instance.upgrade.upgradeMaxValue-1);
        }

        SetBulletAttack();
    }

    // 총알 강화 적용 (also after each purchase, so a bought level reaches the bullets at once)
    public void SetBulletAttack()
    {
        // Only bullets already under each pool transform are updated, and all bullets in a pool
        // get the same value; e.g. GUIDE at level 4 gives SetAttack(2).
        foreach (Transform child in BulletPools.instance.normalPool.transform)
        {
            child.GetComponent<Bullet>().SetAttack(C_Data.instance.upgrade.GetUpgradeState(Enum.UPGRADE.NORMAL.ToString()));
        }
        foreach (Transform child in BulletPools.instance.splashPool.transform)
        {
            child.GetComponent<Bullet>().SetAttack(C_Data.instance.upgrade.GetUpgradeState(Enum.UPGRADE.SPLASH.ToString()));
        }
        foreach (Transform child in BulletPools.instance.guidPool.transform)
        {
            child.GetComponent<Bullet>().SetAttack(C_Data.instance.upgrade.GetUpgradeState(Enum.UPGRADE.GUIDE.ToString()));
        }
        foreach (Transform child in BulletPools.instance.knockbackPool.transform)
        {
            child.GetComponent<Bullet>().SetAttack(C_Data.instance.upgrade.GetUpgradeState(Enum.UPGRADE.NOCKBACK.ToString()));
        }
        foreach (Transform child in BulletPools.instance.chainPool.transform)
        {
            child.GetComponent<Bullet>().SetAttack(C_Data.instance.upgrade.GetUpgradeState(Enum.UPGRADE.CHAIN.ToString()));
        }
    }

    private void InitStore()
    {
        for (int i = 0; i < C_Data.instance.store.storeMaxValue; i++)
        {
            Store s = Instantiate(storeContent, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0), storeViewContent).GetComponent<Store>();
            C_Data.instance.store.storeList.Add(s);

            StoreInfo info = C_Data.instance.store.GetStoreInfo(i);

            s.SettingInfo(info.name, info.cost, info.id, storePortraits[i], i == C_Data.instance.store.storeMaxValue - 1);

            // Entry 0 is configured twice: the second call forces the last flag true and switches
            // the row to the big image. An empty row is then spawned right after it, so the view
            // holds storeMaxValue + 1 rows.
            if(i == 0)
            {
                s.SettingInfo(info.name, info.cost, info.id, storePortraits[i], true);
                s.SetBigImage();

                Store empty = Instantiate(storeContent, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0), storeViewContent).GetComponent<Store>();
                // The placeholder is not added to storeList, so list positions still match store
                // entries.
                empty.Empty();
            }
        }
    }
    
    // PARENT == PK ( CHECK or CREATE)
    public void InitSubUnit(string name)
    {
        // Clears the current preview first so only one unit is shown at a time.
        CheckUnit();
        if(name=="NORMAL")
        {
            unitObject.SetActive(true);
            currentShowUnit = unitObject;
        }
        else
        {
            // This Instantiate overload takes a world position, and the prefab's first child must
            // carry a SubUnit for StartShoot below.
            Transform PK = Instantiate(C_Data.instance.ReturnSubUnit(name), new Vector3(0f, 10.21f, 0), new Quaternion(0,0,0,0), subUnitParent);

            PK.localScale = new Vector3(0.8f, 0.8f, 1f);

            PK.eulerAngles = new Vector3(0, 0, 180);

            PK.GetChild(0).GetComponent<SubUnit>().StartShoot();

            currentShowUnit = PK.gameObject;
        }
    }

    public void CheckUpgrade()
    {
        foreach(Upgrade ug in C_Data.instance.upgrade.upgradeList)
        {
            ug.SetUpgradeActive();
        }
    }

    private void CheckUnit()
    {
        // An object named Select_Unit is only hidden so it can be shown again; anything else, such
        // as a spawned copy, is destroyed.
        if(currentShowUnit.name=="Select_Unit")
        {
            unitObject.SetActive(false);
        }
        else
        {
            Destroy(currentShowUnit);
        }
    }
}
