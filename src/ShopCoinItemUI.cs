using BW;

/// <summary>A coin pack for sale: a tap shows its price and buys it for gems on confirm.</summary>
public class ShopCoinItemUI : BaseShopItemUI
{
    /// <summary>Language key of the popup's text.</summary>
    public const string DescriptionKey = "shop_buy_coin";

    public override void ClickShopItem()
    {
        ShopCoin shopCoin = (ShopCoin)item;
        Singleton<PopupImagniationController>.Instance.ShowPopupCoin(shopCoin.amount.ToString(), DescriptionKey,
            $"{shopCoin.price} {shopCoin.shopUnit}", null, Singleton<Gamemanager>.Instance.RootCanvasPopup,
            () => ClientRequest.BuyCoin(shopCoin.id), () => { });
    }
}
