/*
 * A shop bundle that lists cards and a time left. The constructor sets only the inherited order.
 */
using System.Collections.Generic;
using UnityEngine;
using Universe;

public class PackCard : ShopBundle
{
    public PackCard(int order)
    {
        this.order = order;
    }

    public List<ShopCard> shopCards;

    public long timeLeft;
}
