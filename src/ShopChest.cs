using System;

/// <summary>
/// A chest sold in the shop (or given by an offer); price is in shopUnit.
/// </summary>
[Serializable]
public class ShopChest
{
    public int id;
    public string name;
    public int amount;
    public int price;
    public string shopUnit;
    public Chest chest;
}
