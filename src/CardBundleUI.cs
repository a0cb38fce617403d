using System;
using UnityEngine;
using Universe;

/// <summary>The shop's daily card section: one item per card on sale with the copies left, and the time to the next refresh.</summary>
public class CardBundleUI : MonoBehaviour, IShopBundle
{
    public ShopCardItemUI itemPrefab;
    public Transform root;
    public TMPro.TextMeshProUGUI titleTxT;
    public TMPro.TextMeshProUGUI timeTxT;

    private long _timeToRefresh;

    public void Init(ShopBundle bundle, int index)
    {
        titleTxT.text = bundle.name;
        foreach (ShopCard shopCard in ((PackCard)bundle).shopCards)
        {
            string name = Singleton<Gamemanager>.Instance.Enemydata[shopCard.characterId].Name;
            Instantiate(itemPrefab, root, false).Init(shopCard, $"{name} x{shopCard.amount} ({Config.CountCardInShop[shopCard.id]})", $"{shopCard.price} {shopCard.shopUnit}");
        }
        // The pack is refreshed timeLeft ms after it was received.
        _timeToRefresh = (long)(UserDatabaseController.getTimePackCard() + ((PackCard)bundle).timeLeft
            - (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds) / 1000;
        InvokeRepeating(nameof(UpdateTimeTxT), 0f, 1);
    }

    private void UpdateTimeTxT()
    {
        timeTxT.text = Config.SecondToDateTime((int)_timeToRefresh);
        if (_timeToRefresh > 0) _timeToRefresh -= 1;
    }
}
