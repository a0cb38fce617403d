using System;

/// <summary>
/// Cards of one character sold in the shop or given by an offer.
/// </summary>
[Serializable]
public class ShopCard
{
    public int characterId;
    public int amount;
}
