using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A select-screen upgrade row. The cost is first_cost times the level; the level is saved under
/// the row's name.
/// </summary>
public class Upgrade : MonoBehaviour
{
    public int lv;

    public Text nameText;
    public Text lvText;
    public Text costText;
    public Image portrait;
    public GameObject upgradeButton;

    private string upgradeName;
    private string enum_name;
    private int first_cost;

    private int Cost
    {
        get { return first_cost * lv; }
    }

    // last (the final row) changes nothing here.
    public void SettingInfo(string name, string enum_name, int lv, int first_cost, int grade, Sprite portrait, bool last)
    {
        upgradeName = name;
        this.enum_name = enum_name;
        this.lv = lv;
        this.first_cost = first_cost;
        this.portrait.sprite = portrait;
        nameText.text = name;
        UpdateText();
        SetUpgradeActive();
    }

    void UpdateText()
    {
        lvText.text = "Lv." + lv;
        costText.text = Cost.ToString();
    }

    // The buy button shows only while the coins cover the cost.
    public void SetUpgradeActive()
    {
        upgradeButton.SetActive(C_Data.instance.Coin >= Cost);
    }

    public void B_UPGRADE()
    {
        if (C_Data.instance.Coin >= Cost)
        {
            C_Sound.instance.PlayButton();
            C_Data.instance.Coin -= Cost;
            lv++;
            ObscuredPrefs.SetInt(upgradeName, lv);
            UpdateText();
            C_Select.instance.CheckUpgrade();
            C_Select.instance.SetBulletAttack();
        }
    }

    // Shows this row's unit.
    public void B_SELECT()
    {
        C_Sound.instance.PlayButton();
        C_Select.instance.InitSubUnit(enum_name);
    }
}
