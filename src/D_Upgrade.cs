/*
 * Loads the upgrade entries from the Json/Upgrade text asset when constructed, counts the grade-0
 * entries into selfUpgradeCount, and turns the levels of the rows in upgradeList into per-weapon
 * values.
 */
using System.Collections.Generic;
using UnityEngine;

public class D_Upgrade
{
    private UpgradeInfo[] upgradeInfo;

    public int upgradeMaxValue;

    public int selfUpgradeCount;

    public List<Upgrade> upgradeList = new List<Upgrade>();

    public D_Upgrade()
    {
        LoadUpgradeData();
    }

    public void LoadUpgradeData()
    {
        TextAsset jsonF = Resources.Load("Json/Upgrade") as TextAsset;
        upgradeInfo = JsonHelper.FromJson<UpgradeInfo>(jsonF.text);

        upgradeMaxValue = upgradeInfo.Length;

        foreach (UpgradeInfo info in upgradeInfo)
        {
            if (info.grade == 0)
            {
                selfUpgradeCount++;
            }
        }
    }

    public UpgradeInfo GetUpgradeInfo(int i)
    {
        // i must be below upgradeMaxValue.
        return upgradeInfo[i];
    }

    // 현재 업그레이드 정도
    // UPGRADE s = UPGRADE.NORMAL
    public float GetUpgradeState(string s)
    {
        // Parse throws for a name outside Enum.UPGRADE, and upgradeList needs at least five rows
        // in JSON order; e.g. NOCKBACK at level 3 gives 2 * 3 = 6.
        switch((Enum.UPGRADE)System.Enum.Parse(typeof(Enum.UPGRADE),s))
        {
            case Enum.UPGRADE.NORMAL:
                return upgradeList[0].lv;

            case Enum.UPGRADE.CHAIN:
                return 1 * upgradeList[1].lv;

            case Enum.UPGRADE.GUIDE:
                return 0.5f * upgradeList[3].lv;

            case Enum.UPGRADE.NOCKBACK:
                return 2 * upgradeList[4].lv;

            case Enum.UPGRADE.SPLASH:
                return upgradeList[2].lv;
        }

        return 0;
    }
}
