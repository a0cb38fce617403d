/*
 * A shop bundle of chests that can be built with just an order or with a name and chest list.
 */
using System.Collections.Generic;
using UnityEngine;
using Universe;

public class PackChest : ShopBundle
{
    /// <summary>
    /// Leaves name and shopChests unset, so shopChests is null until it is assigned.
    /// </summary>
    public PackChest(int order)
    {
        this.order = order;
    }

    public PackChest(int order, string name, List<ShopChest> shopChests)
    {
        this.order = order;
        this.name = name;
        this.shopChests = shopChests;
    }

    public List<ShopChest> shopChests;
}
