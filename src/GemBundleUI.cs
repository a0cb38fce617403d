using BW;
using UnityEngine;
using Universe;

/// <summary>The shop's gem section: one item per gem pack; a tap buys the pack through the store.</summary>
public class GemBundleUI : MonoBehaviour, IShopBundle
{
    public ShopGemItemUI itemPrefab;
    public Transform root;
    public TMPro.TextMeshProUGUI titleTxT;

    public void Init(ShopBundle bundle, int index)
    {
        titleTxT.text = bundle.name;
        // The store's localised price is not in the shop data, so the price label stays empty.
        foreach (ShopGem shopGem in ((PackGem)bundle).shopGems)
            Instantiate(itemPrefab, root, false).Init(shopGem, shopGem.amount.ToString(), "");
    }
}
