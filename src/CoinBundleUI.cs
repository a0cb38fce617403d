using BW;
using UnityEngine;
using Universe;

/// <summary>The shop's coin section: one item per coin pack.</summary>
public class CoinBundleUI : MonoBehaviour, IShopBundle
{
    public BaseShopItemUI itemPrefab;
    public Transform root;

    public void Init(ShopBundle bundle, int index)
    {
        foreach (ShopCoin shopCoin in ((PackCoin)bundle).shopCoins)
            Instantiate(itemPrefab, root, false).Init(shopCoin, shopCoin.amount.ToString(), "");
    }
}
