using BW;

/// <summary>A card for sale: a tap shows the card and buys it on the popup's buy button (the popup stays open).</summary>
public class ShopCardItemUI : BaseShopItemUI
{
    /// <summary>Language key of the popup's text.</summary>
    public const string DescriptionKey = "shop_buy_card";

    public override void ClickShopItem()
    {
        ShopCard shopCard = (ShopCard)item;
        Singleton<PopupImagniationController>.Instance.ShowPopupCard(shopCard.characterId, shopCard.amount, DescriptionKey,
            $"{shopCard.price} {shopCard.shopUnit}", Singleton<Gamemanager>.Instance.RootCanvasPopup,
            () => ClientRequest.BuyCard(shopCard.id), () => { }, null);
    }
}
