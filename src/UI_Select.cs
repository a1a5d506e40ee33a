using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Select screen UI: the coin text and the start button.
/// </summary>
public class UI_Select : MonoBehaviour
{
    public static UI_Select instance;

    public Text coinText;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        UpdateCoinText();
    }

    public void UpdateCoinText()
    {
        coinText.text = C_Data.instance.Coin.ToString();
    }

    public void B_START()
    {
        C_Sound.instance.PlayButton();
        C_Scene.instance.GoToGameScene();
    }
}
