using System;
using UnityEngine;

/// <summary>
/// Every field is kept as a string, so cost must be parsed before any arithmetic.
/// </summary>
[Serializable]
public class StoreInfo
{
    public string name;//장비 이름
    public string cost;//가격
    public string id;//아이디
}
