using Minevik;
using TMPro;
using UnityEngine;
using Universe;

/// <summary>An offer in the shop: its description and store price; buying goes to the store.</summary>
public class OneTimeBundleUI : MonoBehaviour, IShopBundle
{
    public TextMeshProUGUI descriptionTxT;
    public TextMeshProUGUI priceTxT;
    public BaseButton buyButton;

    public void Init(ShopBundle bundle, int index)
    {
        ShopOffer offer = (ShopOffer)bundle;
        OptionPrice price = offer.optionPrices[0];
        descriptionTxT.text = offer.description;
        priceTxT.text = $"{price.price} {price.shopUnit}";
        buyButton.TaskClick = () => Singleton<GuiMenuController>.Instance.ShopUI.Purchase(price.skuId);
    }
}
