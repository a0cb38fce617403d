/*
 * Handles a click on a gem pack in the shop. It requests an in-app purchase of the pack's SKU,
 * then logs an analytics click event with the pack's name, SKU and amount and a snapshot of the
 * player's stats.
 */
using BW;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA.Firebase;

public class ShopGemItemUI : BaseShopItemUI
{
    public override void ClickShopItem()
    {
        // The cast requires the bound item to be a ShopGem. Any other item type throws
        // InvalidCastException here, before a purchase is requested.
        ShopGem gem = (ShopGem) item;
        SIS.IAPManager.PurchaseProduct(gem.skuId);

        // The event is logged as soon as PurchaseProduct returns, and nothing here checks the
        // purchase result, so a click is recorded even if the purchase fails.
        BeCastleAnalytics.LogShopPackGemClick(
            gem.name,
            gem.skuId,
            gem.amount,
            "",
            UserDatabaseController.GetCurrentArena().code,
            UserDatabaseController.GetUserID(),
            UserDatabaseController.GetCurrentMap(),
            (int)UserDatabaseController.GetCoin(),
            (int)UserDatabaseController.GetGem(),
            (int)UserDatabaseController.GetEXP(),
            (int)UserDatabaseController.GetTrophy(),
            UserDatabaseController.CountChestSlot(),
            
            UserDatabaseController.TotalCard("common"),
            UserDatabaseController.TotalCard("rare"),
            UserDatabaseController.TotalCard("epic"),
            UserDatabaseController.TotalCard("legendary"),

            UserDatabaseController.GetUserSegment(),
            (int)UserDatabaseController.GetHighestTrophy(),
            (int)UserDatabaseController.GetCrown(),
        
            (int)UserDatabaseController.GetUserArenaWins(),
            (int)UserDatabaseController.GetUserArenaLoses(),
            (int)UserDatabaseController.GetUserArenaDraws(),
            (int)UserDatabaseController.GetTotalThreeCrownWins(),
            UserDatabaseController.GetLevel()
        );
    }
}
