using System;

/// <summary>
/// A coin pack of the shop, or the coins an offer gives.
/// </summary>
[Serializable]
public class ShopCoin
{
    public int amount;
}
