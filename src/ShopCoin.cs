using System;

/// <summary>
/// A coin pack of the shop (id, price in shopUnit), or the coins an offer gives (amount only).
/// </summary>
[Serializable]
public class ShopCoin
{
    public int id;
    public int amount;
    public int price;
    public string shopUnit;
}
