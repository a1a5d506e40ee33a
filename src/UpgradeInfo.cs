using System;

/// <summary>
/// One row of Json/Upgrade.
/// </summary>
[Serializable]
public class UpgradeInfo
{
    public string name; // 이름, also the save key of the level
    public string enum_name; // Enum.UPGRADE name
    public int lv; // default level
    public int first_cost; // cost at level 1
    public int grade;
}
