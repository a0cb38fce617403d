using UnityEngine;
using Universe;

/// <summary>The shop's daily card section: one item per card on sale.</summary>
public class CardBundleUI : MonoBehaviour, IShopBundle
{
    public ShopCardItemUI itemPrefab;
    public Transform root;
    public TMPro.TextMeshProUGUI titleTxT;

    public void Init(ShopBundle bundle, int index)
    {
        titleTxT.text = bundle.name;
        foreach (ShopCard shopCard in ((PackCard)bundle).shopCards)
        {
            string name = Singleton<Gamemanager>.Instance.Enemydata[shopCard.characterId].Name;
            Instantiate(itemPrefab, root, false).Init(shopCard, $"{name} x{shopCard.amount}", $"{shopCard.price} {shopCard.shopUnit}");
        }
    }
}
