/*
 * Init titles the coin section, then adds one item under root per coin pack, labelled with its
 * amount and priced as price then shop unit.
 */
using UnityEngine;
using Universe;

/// <summary>The shop's coin section: one item per coin pack.</summary>
public class CoinBundleUI : MonoBehaviour, IShopBundle
{
    public ShopCoinItemUI itemPrefab;
    public Transform root;
    public TMPro.TextMeshProUGUI titleTxT;

    public void Init(ShopBundle bundle, int index)
    {
        titleTxT.text = bundle.name;
        foreach (ShopCoin shopCoin in ((PackCoin)bundle).shopCoins)
            Instantiate(itemPrefab, root, false).Init(shopCoin, shopCoin.amount.ToString(), $"{shopCoin.price} {shopCoin.shopUnit}");
    }
}
