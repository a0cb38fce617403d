using System;

/// <summary>
/// Cards of one character sold in the shop (id, price in shopUnit) or given by an offer.
/// </summary>
[Serializable]
public class ShopCard
{
    public int id;
    public int characterId;
    public int amount;
    public int price;
    public string shopUnit;
}
