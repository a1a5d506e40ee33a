using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A store row; buying asks C_InApp with the row's product id.
/// </summary>
public class Store : MonoBehaviour
{
    public Text nameText;
    public Text costText;
    public Image portrait;
    public GameObject buyButton;

    private string id;

    // last changes nothing here.
    public void SettingInfo(string name, string cost, string id, Sprite portrait, bool last)
    {
        this.id = id;
        nameText.text = name;
        costText.text = cost;
        this.portrait.sprite = portrait;
    }

    public void SetBigImage()
    {
        portrait.transform.localScale = new Vector3(2, 2, 1);
    }

    // A blank row.
    public void Empty()
    {
        nameText.text = "";
        costText.text = "";
        portrait.gameObject.SetActive(false);
        buyButton.SetActive(false);
    }

    public void B_BUY()
    {
        C_Sound.instance.PlayButton();
        C_InApp.instance.BuyProduct(id);
    }
}
