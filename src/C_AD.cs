using UnityEngine;
using Ads;

/// <summary>
/// Ad manager on the persistent manager object: banner, interstitial after game over, and the
/// rewarded video that credits the run's coins again.
/// </summary>
public class C_AD : MonoBehaviour
{
    public static C_AD instance;

    private void Awake()
    {
        instance = this;
    }

    public void InitAD()
    {
        Advertising.Initialize();
    }

    public void ShowBanner()
    {
        Advertising.ShowBanner();
    }

    public void HideBanner()
    {
        Advertising.HideBanner();
    }

    public void ShowInterstitialAd()
    {
        Advertising.ShowInterstitial();
    }

    // A finished video hides the ad button, shows the double text and pays the run's coins again.
    public void ShowRewardedVideo()
    {
        Advertising.ShowRewardedVideo(finished =>
        {
            if (finished)
            {
                UI_Game.instance.ShowAdButton.SetActive(false);
                UI_Game.instance.doubleText.SetActive(true);
                C_Game.instance.StartCoroutine(C_Game.instance.MakeCoin());
            }
        });
    }
}
