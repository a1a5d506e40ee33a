using UnityEngine;
using Payments;

/// <summary>
/// In-app purchase manager on the persistent manager object. Only a paid answer grants the
/// product.
/// </summary>
public class C_InApp : MonoBehaviour
{
    public static C_InApp instance;

    private void Awake()
    {
        instance = this;
    }

    // Registers the ids of the Json/Store rows.
    public void InitInApp()
    {
        string[] ids = new string[C_Data.instance.store.storeMaxValue];
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = C_Data.instance.store.GetStoreInfo(i).id;
        }
        Billing.Register(ids);
    }

    public void BuyProduct(string id)
    {
        Billing.Purchase(id, paid =>
        {
            if (!paid)
                return;

            if (id == "no_ads")
            {
                C_Data.instance.NoAds = true;
                C_AD.instance.HideBanner();
            }
            else if (id == "coin_double")
            {
                C_Data.instance.CoinDouble = true;
            }
        });
    }
}
