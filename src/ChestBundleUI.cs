/*
 * Init titles the chest section, then creates one item under root for each chest of the PackChest,
 * showing the chest's name and its price with no unit, and keeps every created item in ListItem.
 */
using System.Collections.Generic;
using BW;
using UnityEngine;
using Universe;

/// <summary>The shop's chest section: one item per chest of the pack.</summary>
public class ChestBundleUI : MonoBehaviour, IShopBundle
{
    public ShopChestItemUI itemPrefab;
    public Transform root;
    public TMPro.TextMeshProUGUI titleTxT;
    public List<BaseShopItemUI> ListItem = new List<BaseShopItemUI>();

    public void Init(ShopBundle bundle, int index)
    {
        titleTxT.text = bundle.name;
        // Throws InvalidCastException when bundle is not a PackChest.
        foreach (ShopChest shopChest in ((PackChest)bundle).shopChests)
        {
            ShopChestItemUI itemUI = Instantiate(itemPrefab, root, false);
            itemUI.Init(shopChest, shopChest.name, shopChest.price.ToString());
            ListItem.Add(itemUI);
        }
    }
}
