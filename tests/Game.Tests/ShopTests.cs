using System;
using System.Linq;
using System.Text.Json.Nodes;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop as a player runs it from the menu: its sections, buying with coins and gems, store purchases; and its rules.</summary>
public class ShopTests
{

    /// <summary>The start run in this process up to the Menu, on the shipped answers.</summary>
    static void StartToMenu()
    {
        Play.NewWorld();
        StaticDatagame.InitDataDone = false; // as in a new process: the Loading scene waits for the static data of this start
        SceneManager.LoadFirstScene();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 30));
        EngineLoop.RunFor(0.5f);
    }

    static string Texts() => string.Join("\n", ScreenText.VisibleTexts());

    /// <summary>A tap as the host gives it: a UI button, else a touch on the object.</summary>
    static void Tap(string name)
    {
        if (!ScreenText.Tap(name)) EasyTouch.Tap(UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(g => g.name == name));
        EngineLoop.RunFor(0.5f);
    }

    [Fact]
    public void TheSectionsFollowTheRemoteOrderCoinsAndCardsAreBoughtAndAChestWithoutTheGemsGetsTheNotEnoughPopup()
    {
        // the shipped answers: 1000 coins for 60 gems (450/60 -> 1450/0), then a card for 10 coins; the server refuses the chest
        var answers = Play.AnswersWith("LogEventRequest_ShopBuyChest.json", "{\"error\":{\"error\":101}}");
        var output = Play.Host("wait 10;tap Shop_Button;wait 1;screen;tap CoinItem(Clone);screen;tap CoinPopupBuy;wait 3;screen;" +
            "tap CardItem(Clone);tap CardPopupBuy;wait 3;screen;tap CardPopupExit;tap ChestItem(Clone);tap ChestPopupBuy;wait 3;screen", Play.NewFolder(), answers);
        var screens = Play.Screens(output);
        // USER_CHURN order of the remote config: offerCards#offerCompo#packGem#vip#oneTime#packChest#packCard#packCoin
        var at = new[] { "OfferCardDescription", "OfferDescription", "GemsTitle", "VipDescription", "OneTimeDescription", "ChestsTitle", "CardsTitle", "CoinsTitle" }
            .Select(mark => screens[1].IndexOf(mark)).ToArray();
        Assert.DoesNotContain(-1, at);
        Assert.Equal(at.OrderBy(i => i), at);
        Assert.Contains("CardItemLabel: Musketeer x1 (5)", screens[1]);
        Assert.Contains("CoinPopupPrice: 60 gem", screens[2]);
        Assert.Contains("ShopBuyCoin {\"id\":1}", output);
        Assert.Contains("CoinText: 1450\n>   text: GemText: 0", screens[3]);
        Assert.Contains("ShopBuyCard {\"id\":1}", output);
        Assert.Contains("CardPopupCount: 6/4", screens[4]);
        Assert.Contains("ShopBuyChest {\"id\":1}", output);
        Assert.Contains("messagePopup: You do not have enough gems.", screens[5]);
        Assert.Contains("CoinText: 1440\n>   text: GemText: 0", screens[5]);
    }

    [Fact]
    public void FromThePlusAGemPackGoesToTheStoreUnpaidAndAChestBoughtWithGemsOpens()
    {
        var output = Play.Host("wait 10;tap AddGem;wait 1;tap GemItem(Clone);wait 1;screen;tap ChestItem(Clone);tap ChestPopupBuy;wait 3;screen", Play.NewFolder());
        var screens = Play.Screens(output);
        Assert.Contains("GemsTitle: Gems", screens[1]);
        Assert.Contains("[IAP] purchase br_gem_1: failed (unpaid)", output);
        Assert.DoesNotContain("UpdateIAPResult", output);
        Assert.Contains("GemText: 60", screens[1]);
        Assert.Contains("ShopBuyChest {\"id\":1}", output);
        Assert.Contains("OpenChestCoin: x60", screens[2]);          // the Silver Chest: 40 gems, 60 coins inside
        Assert.Contains("CoinText: 510\n>   text: GemText: 20", screens[2]);
    }

    [Fact]
    public void TheShopButtonOpensTheShopWhenClickedWithoutATouch()
    {
        // as the top bar's coin and gem buttons click it
        StartToMenu();
        GuiMenuController.Instance.Shop_Button.TaskOnClick();
        EngineLoop.RunFor(0.5f);
        Assert.True(GuiMenuController.Instance.ShopUI.gameObject.activeSelf);
    }

    [Fact]
    public void APaidGemPackAndEachPaidOfferGiveWhatTheyHoldOffersLeaveTheShopAndTheOrderListDecidesTheSections()
    {
        StartToMenu();
        Tap("Shop_Button");
        var shop = GuiMenuController.Instance.ShopUI;
        string Sections() => string.Join(",", Enumerable.Range(0, shop.content.childCount).Select(i => shop.content.GetChild(i).name.Replace("(Clone)", "")));
        int Combos() => Texts().Split('\n').Count(t => t.StartsWith("OfferDescription"));
        Assert.Equal("OfferCard,OfferCombo,Gems,Vip,OneTime,Chests,Cards,Coins", Sections());
        Assert.Equal(3, Combos());

        // a gem pack paid at the store: the receipt goes to the server, whose answer brings the success popup
        const string sku = "br_gem_1"; // 80 gems
        var receipt = JsonUtility.ToJson(new IAPInformation("ANDROID", UserDatabaseController.GetIAPType(sku), "GPA.0001", sku, 0, 1767225600000, "token", "signature",
            UserDatabaseController.GetUserID()));
        var printed = Play.Printed(() =>
        {
            SIS.IAPManager.SimulatePaidForTest(sku);                                        // the store reports the pack paid
            ClientRequest.UpdateIAP(receipt, UserDatabaseController.GetIAPPackID(sku));     // the receipt goes to the server
            EngineLoop.RunFor(0.5f);
        });
        Assert.Contains("UpdateIAPResult {\"data\":", printed);
        Assert.Contains("\"id\":1}", printed);
        Assert.Contains("event shop_pack_gem_buy_success gem_name=Handful of Gems", printed);
        Assert.DoesNotContain("shop_pack_gem_click", printed);
        Assert.Contains("messagePopup: You got 80 gems!", Texts());
        Assert.Contains("GemText: 60", Texts());
        Tap("buttonYes");
        Assert.Equal(140, UserDatabaseController.GetGem());

        // the offers, as the server's answer hands them to ShowIAPSuccess
        // Coin Combo: 5000 coins and a Silver Chest (60 coins, 8 cards of 1, ...) opened at once; it leaves the combo list
        int card1 = UserDatabaseController.GetCardNumber(1);
        shop.ShowIAPSuccess(4, "br_combo_1");
        EngineLoop.RunFor(1);
        Assert.Equal(450 + 5000 + 60, UserDatabaseController.GetCoin());
        Assert.Equal(card1 + 8, UserDatabaseController.GetCardNumber(1));
        Assert.Contains("OpenChestCoin: x60", Texts());
        Assert.Equal(0, UserDatabaseController.GetShopComboRemains(4));
        Assert.Equal(2, Combos());
        Tap("OpenChestExit");

        // Starter Pack: 2000 coins, 100 gems and a Gold Chest (200 coins); the one-time section goes
        shop.ShowIAPSuccess(1, "br_offer_one_time");
        EngineLoop.RunFor(1);
        Assert.Equal(5510 + 2000 + 200, UserDatabaseController.GetCoin());
        Assert.Equal(140 + 100, UserDatabaseController.GetGem());
        Assert.Equal("OfferCard,OfferCombo,Gems,Vip,Chests,Cards,Coins", Sections());
        Tap("OpenChestExit");

        // Card Offer: 5 Baby Dragons shown in the card reveal; its one purchase is used, so it goes
        int card10 = UserDatabaseController.GetCardNumber(10);
        shop.ShowIAPSuccess(3, "br_card_offer_1");
        EngineLoop.RunFor(1);
        Assert.Equal(card10 + 5, UserDatabaseController.GetCardNumber(10));
        Assert.Contains("OpenCardNumber: x5", Texts());
        Assert.Equal("OfferCombo,Gems,Vip,Chests,Cards,Coins", Sections());

        // VIP pass: 50 gems; the player is a subscriber and the VIP section goes; the labels have followed every grant
        shop.ShowIAPSuccess(2, "br_sub_2");
        EngineLoop.RunFor(3);
        Assert.Contains("CoinText: 7710\nGemText: 290", Texts());
        Assert.True(Config.IsBuySubcription);
        Assert.Equal("OfferCombo,Gems,Chests,Cards,Coins", Sections());

        // the order list alone decides the sections: unlisted ones are left out, a bought offer has none
        try
        {
            Config.ShopOder.Clear();
            Config.ShopOder.Add(0, "packCoin");
            Config.ShopOder.Add(1, "oneTime");
            Config.ShopOder.Add(2, "packGem");
            shop.InitDataShop(false);
            EngineLoop.Step();
            Assert.Equal("Coins,Gems", Sections());
        }
        finally { Config.ParseShopOrder(); }
    }

    [Fact]
    public void ASectionExpiresOnceItsTimeLeftHasPassedSinceItCameAndTheServerIsAskedForTheExpiredOnes()
    {
        Environment.SetEnvironmentVariable("GAME_ANSWERS", Play.Answers);
        Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
        Config.ParseShopOrder();
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        const long day = 86400000; // the timeLeft of each section of the shipped shop
        var login = Play.Login();
        login["shop"]["timeReceivePackCard"] = now - day - 1000;    // ran out a second ago
        login["shop"]["timeReceiveOfferOneTime"] = now - day - 1000;
        login["shop"]["timeReceiveOfferVip"] = now - day + 60000;   // a minute left
        var sent = Play.Printed(() => Play.ReceiveLogin(login));
        Assert.Contains("RefreshShop {\"OfferCard\":0,\"OfferCombo\":0,\"OfferOneTime\":1,\"OfferVip\":0,\"PackCard\":1,\"PackChest\":0}", sent);
        var shop = UserDatabaseController.GetSortedShop();
        Assert.Null(shop.packCard);
        Assert.Null(shop.packOneTime);
        Assert.NotNull(shop.packVip);

        // all in time: nothing is asked, and each section takes its place in the remote order
        Assert.DoesNotContain("RefreshShop", Play.Printed(() => Play.ReceiveLogin(Play.Login())));
        shop = UserDatabaseController.GetSortedShop();
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, new[] { shop.packOfferCard.order, shop.packOfferCombo[0].order, shop.packGem.order, shop.packVip.order,
            shop.packOneTime.order, shop.packChest.order, shop.packCard.order, shop.packCoin.order });
    }
}
