/*
 * A shop bundle of coin offers. The constructor sets only the inherited order.
 */
using System.Collections.Generic;
using UnityEngine;
using Universe;

public class PackCoin : ShopBundle
{
    public PackCoin(int order)
    {
        this.order = order;
    }

    public List<ShopCoin> shopCoins;
}
