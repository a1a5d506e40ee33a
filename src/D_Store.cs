/*
 * Loads the store entries from the Json/Store text asset when constructed and hands them out by
 * index; storeList holds the rows C_Select spawns.
 */
using System.Collections.Generic;
using UnityEngine;

public class D_Store
{
    private StoreInfo[] storeInfo;

    public int storeMaxValue;

    public List<Store> storeList = new List<Store>();

    public D_Store()
    {
        LoadStoreData();
    }

    private void LoadStoreData()
    {
        TextAsset jsonF = Resources.Load("Json/Store") as TextAsset;
        storeInfo = JsonHelper.FromJson<StoreInfo>(jsonF.text);

        storeMaxValue = storeInfo.Length;
    }

    public StoreInfo GetStoreInfo(int i)
    {
        return storeInfo[i];
    }
}
