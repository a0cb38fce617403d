using System;

/// <summary>
/// A gem pack of the shop, bought through the store sku skuId.
/// </summary>
[Serializable]
public class ShopGem
{
    public int id;
    public string name;
    public string skuId;
    public int amount;
}
