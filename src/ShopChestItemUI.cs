using System.Linq;
using BW;

/// <summary>A chest for sale: a tap shows what it holds and buys it for gems on confirm.</summary>
public class ShopChestItemUI : BaseShopItemUI
{
    public override void ClickShopItem()
    {
        ShopChest shopChest = (ShopChest)item;
        Chest chest = shopChest.chest;
        int Count(IECharacterCard rarity) => chest.cards.Where(card => Config.GetCharacterCard(card.id) == rarity).Sum(card => card.number);
        Singleton<PopupImagniationController>.Instance.ShowPopupChest(shopChest.name, chest.arena, chest.coins,
            Count(IECharacterCard.Common), Count(IECharacterCard.Rare), Count(IECharacterCard.Epic), Count(IECharacterCard.Legendary),
            Config.GetKindOfChest(chest.chestType), shopChest.price.ToString(), Singleton<Gamemanager>.Instance.RootCanvasPopup,
            () => ClientRequest.BuyChest(shopChest.id), () => { });
    }
}
