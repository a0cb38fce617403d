/*
 * Builds and drives the shop popup. InitDataShop clears the content transform, shows the popup and
 * adds one bundle prefab per section name in Config.ShopOder through InitBundles. It keeps
 * references to some sections (coin, gem, chest, combo, card offer) that SnapTo and
 * InitNewChestInShop read later. SnapTo schedules a delayed scroll toward the gem or coin section,
 * and DisposeSnapScroll cancels that pending call. ShowIAPSuccess grants a finished purchase by
 * product id substring, shows the reward effects, reveals cards and then chests one after another,
 * and rebuilds the shop after one-time, subscription, combo or card-offer buys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;
using Universe;
public class ShopController : PopupDataBase
{
    public Transform content;
    public ScrollRect scroll;
    public GameObject contentCardInShop;
    public GameObject contentChestInShop;
    public GameObject contentGemInShop;
    public GameObject contentCoinInShop;
    public GameObject contentOneTimeInShop;
    public GameObject contentSpecialOfferInShop;
    public GameObject contentRoyalOfferInShop;
    public GameObject contentVipInShop;
    public Minevik.BaseButton Exit;
    public List<ShopBundle> a;

    public AudioSEStruct AudioBuyChestSuccess;

    /// <summary>
    /// These are set by the matching InitShop methods. SnapTo reads contentGem and contentCoin, and
    /// InitNewChestInShop reads contentChest.
    /// </summary>
    [HideInInspector] public GameObject contentCoin;
    [HideInInspector] public GameObject contentGem;
    [HideInInspector] public GameObject contentChest;
    [HideInInspector] public GameObject contentCombo;
    [HideInInspector] public GameObject contentOfferCard;
    /// <summary>
    /// SPACE is the gap that SnapTo adds for every child it steps past when it sums a scroll
    /// offset.
    /// </summary>
    private const int SPACE = 25;
    private const float WIDTH = 135f;
    private const int HALF_SCREEN = 400;

    private bool _needWaiCard;
    /// <summary>
    /// Holds the delayed call from the latest SnapTo so that DisposeSnapScroll can cancel it.
    /// </summary>
    private CoroutineHandle _handle;

    public void Purchase(string productId)
    {
        SIS.IAPManager.PurchaseProduct(productId);
    }
    public void SnapTo(int index)
    {
        // The body runs 0.1 s later and is tied to this gameObject, so the rect widths it reads
        // are the ones the layout has at that time, not at call time.
        _handle = Timing.CallDelayed(0.1f, () =>
        {
            float position = SPACE;
            // Despite its name, this is the full content width. position / halfScreen turns the
            // pixel offset into a normalized horizontal scroll value.
            float halfScreen = content.GetComponent<RectTransform>().rect.width;
            Transform childToNavigate = null;
            // Index 0 targets the gem section and 1 the coin section. Any other value, including
            // -1, leaves the target null and skips the width sum.
            switch (index)
            {
                case 0:
                    childToNavigate = contentGem.transform;
                    break;

                case 1:
                    childToNavigate = contentCoin.transform;
                    break;
            }
            int childIndex = 0;
            if (childToNavigate != null)
            {
                // Adds SPACE plus the width of each child before the target, and childIndex ends
                // on the last child before it. Example: widths 300, 500, 400 with the target at
                // child 2 give position 25+325+525 = 875 and childIndex 1. If the target is not
                // found, every child is summed.
                for (int i = 0; i < content.childCount; i++)
                {
                    if (content.GetChild(i).transform != childToNavigate)
                    {
                        childIndex = i;
                        position += SPACE +
                        content.GetChild(i).GetComponent<RectTransform>().
                            rect.width;
                    }
                    else
                        break;
                }
            }
            // Steps onto the next child and adds its width. Continuing the example, childIndex 1 <
            // 2, so it becomes 2 and position becomes 1275. Index -1 skips this step.
            if (childIndex < content.childCount - 1 && index != -1)
            {
                childIndex++;
                position += content.GetChild(childIndex).
                    GetComponent<RectTransform>().
                        rect.width;
            }
            // && binds tighter than ||, so index 0 always subtracts 265, while index 1 subtracts
            // only when childIndex is not the last child. In the example, index 0 gives 1010, and
            // index 1 stays at 1275 because child 2 is last.
            if (index == 0 || index == 1 && childIndex < content.childCount - 1)
                position -= 265f;

            // Tweens for 0.25 s to x = position / width. For example, 1010 / 2000 = 0.505. With
            // index -1 the target is 25 / width.
            scroll.GetComponent<UnityEngine.UI.Extensions.ScrollRectTweener>().Scroll(
                new Vector2(position / halfScreen, 0),
                0.25f
            );
        }, gameObject);
    }

    public override void HidePopup()
    {
        // Returns the menu to the index it had before the shop opened. CancelInvoke stops only
        // Invoke calls; a pending SnapTo is stopped by DisposeSnapScroll.
        UnEnable();
        Singleton<GuiMenuController>.Instance.CurrentIndex = Singleton<GuiMenuController>.Instance.PreviousIndex;
        Singleton<GuiMenuController>.Instance.InfomationUserController.ToIndex();
        CancelInvoke();
    }
    public void InitDataShop(bool isSnapTo = true)
    {
        // The old sections are removed first, and the canvas is updated again after InitBundles so
        // that SnapTo later reads real widths. IAP data is checked before the bundles are built.
        UltiGenerics.RemoveChildOfTransform(content);
        Canvas.ForceUpdateCanvases();
        Singleton<GuiMenuController>.Instance.InfomationUserController.ToViewCard();
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.SHOP;
        ShowPopupAka();
        gameObject.SetActive(true);
        UserDatabaseController.CheckIAPData();
        InitBundles();
        Canvas.ForceUpdateCanvases();
        // The IsInfomationOpenView flag is consumed (reset to false) even when isSnapTo is false.
        // Otherwise the shop snaps with -1, which scrolls near the start.
        if (Singleton<GuiMenuController>.Instance.Shop_Button.IsInfomationOpenView)
        {
            Singleton<GuiMenuController>.Instance.Shop_Button.IsInfomationOpenView = false;
            if (isSnapTo)
                Singleton<GuiMenuController>.Instance.ShopUI.SnapTo(Singleton<GuiMenuController>.Instance.Shop_Button.IndexView);
        }
        else
        {
            if (isSnapTo)
                Singleton<GuiMenuController>.Instance.ShopUI.SnapTo(-1);
        }
        Singleton<LoadingController>.Instance.ActiveLockScene(false);
    }

    private void InitBundles ()
    {
        // Sections appear in the order of Config.ShopOder, and names with no matching case are
        // skipped. Coin, gem, card and chest are built without a null check, and the other four
        // only when their data is present. A name listed twice is built twice, and the hidden
        // field keeps the later instance.
        UserShop sorted = UserDatabaseController.GetSortedShop();
        for (int i = 0; i < Config.ShopOder.Count; i++)
        {
            switch (Config.ShopOder[i])
            {
                case "packCoin":
                    InitShopCoin(sorted.packCoin);
                    break;
                case "packGem":
                    InitShopGem(sorted.packGem);
                    break;
                case "packCard":
                    InitShopCard(sorted.packCard);
                    break;
                case "packChest":
                    InitShopChest(sorted.packChest);
                    break;
                case "vip":
                    if (sorted.packVip != null)
                        InitShopVip(sorted.packVip);
                    break;
                case "offerCards":
                    if (sorted.packOfferCard != null)
                        InitShopOfferCard(sorted.packOfferCard);
                    break;
                case "offerCompo":
                    if (sorted.packOfferCombo != null)
                        InitShopOfferCombo(sorted.packOfferCombo);
                    break;
                case "oneTime":
                    if (sorted.packOneTime != null)
                        InitShopOfferOneTime(sorted.packOneTime);
                    break;
            }
        }
    }

    public void ShowIAPSuccess(int packID, string id)
    {
        // Ids are matched with Contains, not as prefixes.
        if (id.Contains("br_gem_"))
        {
            int gem = (int)UserDatabaseController.GetGemReceiveFromGemPack(id);

            Singleton<PopupImagniationController>.Instance.ShowMessage(
                StaticDatagame.KeyLanguageTitlePopupGemPurchaseSuccess,
                StaticDatagame.KeyLangaugePopupPurchaseGemValue,
                new string[] { gem.ToString() },
                StaticDatagame.KeyLanguageOk,
                Singleton<Gamemanager>.Instance.RootCanvasPopup, delegate
                {
                    // For gem packs the gems are added only when the player presses OK. The save
                    // runs after the gem effect ends.
                    UserDatabaseController.AddGem(gem);

                    Singleton<GuiMenuController>.Instance.ShowGemEffectInShop(gem, delegate
                    {
                        SIS.DBManager.Save();
                    });

                    Singleton<PopupImagniationController>.Instance.HideRoot();
                }
            );

            ShopGem sg = UserDatabaseController.GetGemPack(id);
            // This is logged right away, before OK is pressed, so the gem total reported here does
            // not yet include this pack.
            ELRERIA.Firebase.BeCastleAnalytics.LogShopPackGemBuySuccess(sg.name, sg.skuId, sg.amount, "",
                       UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
                       UserDatabaseController.GetCurrentMap(), (int)UserDatabaseController.GetCoin(), (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                       (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(), UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"), UserDatabaseController.TotalCard("epic"),
                       UserDatabaseController.TotalCard("legendary"), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                       (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel()
           );
        }
        else if (id.Contains("br_sub_") ||
            id.Contains("br_offer_one_time") ||
            id.Contains("br_offer_") ||
            id.Contains("br_combo_") ||
            id.Contains("br_card_offer_"))
        {
            UserDatabaseController.GetIAPType(id);

            int coin = (int)UserDatabaseController.GetCoinReceiveFromOffer(id);
            int gem = (int)UserDatabaseController.GetGemReceiveFromOffer(id);
            List<ShopCard> cards = UserDatabaseController.GetCardsReceiveFromOffer(id);
            List<Chest> chests = UserDatabaseController.GetChestsReceiveFromOffer(id);

            // Offer coins and gems are added immediately. Each effect saves when it finishes, so
            // an offer with both starts two saves.
            UserDatabaseController.AddGem(gem);
            UserDatabaseController.AddCoin(coin);
            if (gem > 0)
            {
                Singleton<GuiMenuController>.Instance.ShowGemEffectInShop(gem, delegate
                {
                    SIS.DBManager.Save();
                });
            }
            if (coin > 0)
            {
                Singleton<GuiMenuController>.Instance.ShowCoinEffectInShop(coin, delegate
                {
                    SIS.DBManager.Save();
                });
            }
            // The quest counts direct cards and the cards inside chests. Example: card amounts 10
            // and 5 plus one chest with numbers 3 and 2 give 20. Only the direct cards are added
            // with AddMoreCard here.
            int countCard = 0;
            if (cards != null)
            {
                for (int i = 0; i < cards.Count; i++)
                {
                    UserDatabaseController.AddMoreCard(cards[i].characterId, cards[i].amount);
                    countCard += cards[i].amount;
                }
            }
            if (chests != null)
            {
                for (int i = 0; i < chests.Count; i++)
                {
                    for (int k = 0; k < chests[i].cards.Count; k++)
                    {
                        countCard += chests[i].cards[k].number;
                    }
                }
            }
            UserDatabaseController.UpdateQuest(QUEST_TYPE.CARD_COLLECTION, countCard);
            // Only the first card's reveal is shown, with its stats read from Enemydata by
            // characterId. When chests also exist, they open from that reveal's callback; with no
            // cards they open at once.
            if (cards != null)
            {
                if (chests != null)
                {
                    Singleton<GuiMenuController>.Instance.ShowOpenCard(delegate
                    {
                        OpenAllChest(ref chests);
                    }, cards[0].amount, 1, cards[0].characterId, 1, 2,
                    Singleton<Gamemanager>.Instance.Enemydata[cards[0].characterId].Mana,
                    Singleton<Gamemanager>.Instance.Enemydata[cards[0].characterId].CharacterCard, Singleton<Gamemanager>.Instance.Enemydata[cards[0].characterId].CharacterType,
                    Singleton<Gamemanager>.Instance.Enemydata[cards[0].characterId].CharacterSubType, true);
                }
                else
                {
                    Singleton<GuiMenuController>.Instance.ShowOpenCard(delegate
                    {
                    }, cards[0].amount, 1, cards[0].characterId, 1, 2,
                    Singleton<Gamemanager>.Instance.Enemydata[cards[0].characterId].Mana,
                    Singleton<Gamemanager>.Instance.Enemydata[cards[0].characterId].CharacterCard, Singleton<Gamemanager>.Instance.Enemydata[cards[0].characterId].CharacterType,
                    Singleton<Gamemanager>.Instance.Enemydata[cards[0].characterId].CharacterSubType, true);
                }
            }
            else
            {
                if (chests != null)
                {
                    OpenAllChest(ref chests);
                }
            }
            // The one-time check comes first, so one-time ids never reach the later offer branch.
            // After an active shop is rebuilt, DisposeSnapScroll cancels the snap that
            // InitDataShop just scheduled.
            if (id.Contains("br_offer_one_time"))
            {
                UserDatabaseController.SetBuyOneTime();
                if (Singleton<GuiMenuController>.Instance.ShopUI.gameObject.activeSelf)
                {
                    Singleton<GuiMenuController>.Instance.ShopUI.InitDataShop();
                    Singleton<GuiMenuController>.Instance.ShopUI.DisposeSnapScroll();
                }
            }    
            else if (id.Contains("br_sub_"))
            {
                Config.IsBuySubcription = true;
                UserDatabaseController.RemoveOffer(id);
                if (Singleton<GuiMenuController>.Instance.ShopUI.gameObject.activeSelf)
                {
                    Singleton<GuiMenuController>.Instance.ShopUI.InitDataShop();
                    Singleton<GuiMenuController>.Instance.ShopUI.DisposeSnapScroll();
                }
            }
            else if (id.Contains("br_offer_") || id.Contains("br_combo_") || id.Contains("br_card_offer_"))
            {
                // A plain "br_offer_" id that is neither combo nor card offer only triggers
                // GetSortedShop here and does not rebuild the shop.
                UserDatabaseController.GetSortedShop();
                if (id.Contains("br_combo_"))
                {
                    UserDatabaseController.SetBuyCombo(packID);
                    if (Singleton<GuiMenuController>.Instance.ShopUI.gameObject.activeSelf)
                    {
                        Singleton<GuiMenuController>.Instance.ShopUI.InitDataShop();
                        Singleton<GuiMenuController>.Instance.ShopUI.DisposeSnapScroll();
                    }
                }
                else if (id.Contains("br_card_offer_"))
                {
                    UserDatabaseController.SetBuyCard();
                    if (Singleton<GuiMenuController>.Instance.ShopUI.gameObject.activeSelf)
                    {
                        Singleton<GuiMenuController>.Instance.ShopUI.InitDataShop();
                        Singleton<GuiMenuController>.Instance.ShopUI.DisposeSnapScroll();
                    }
                }
            }
        }
    }

    /// <summary>
    /// A queue of chests still to open, shared by OpenAllChest and OpenChest. OpenChest removes
    /// items from the same list object it was given.
    /// </summary>
    List<Chest> thisChestOpens = null;
    private void OpenAllChest(ref List<Chest> chests)
    {
        if (chests == null || chests.Count == 0)
        {
            thisChestOpens = null;
            return;
        }

        thisChestOpens = chests;
        OpenChest();
    }

    private void OpenChest()
    {
        // This stops the chain once the queue is empty or has been reset.
        if (thisChestOpens == null || thisChestOpens.Count == 0)
            return;

        // The head chest is removed before it is shown. OpenChest passes itself as the close
        // callback, so each chest opens only after the previous one finishes.
        Chest thisChest = thisChestOpens[0];
        thisChestOpens.RemoveAt(0);

        Singleton<ChestGroupUI>.Instance.ShowOpenChest(thisChest, OpenChest);
        Singleton<ChestGroupUI>.Instance.OpenChest();
    }

    public void InitNewChestInShop(Chest oldChest, Chest newChest)
    {
        // Swaps newChest into the first shop item whose chest equals oldChest, then stops. If
        // nothing matches, the shop is unchanged. This needs contentChest, which exists only once
        // a chest section has been built, and it casts each list item to ShopChestItemUI holding a
        // ShopChest.
        for (int i = 0; i < contentChest.GetComponent<ChestBundleUI>().ListItem.Count; i++)
        {
            ShopChest item = (ShopChest)((ShopChestItemUI)(contentChest.GetComponent<ChestBundleUI>().ListItem[i])).item;
            if (item.chest.Equals(oldChest))
            {
                item.chest = newChest;
                return;
            }
        }
    }

    private void OnDisable()
    {
        // On leaving the shop, this resets the analytics screen to home and recomputes the upgrade
        // and new-card counts behind the menu card notice.
        ELRERIA.Firebase.BeCastleAnalytics.SetScreenNameHome();
        Singleton<GuiMenuController>.Instance.CountCardUpgrade = Singleton<GuiMenuController>.Instance.CardUI.SaveCardUpgrade();
        Singleton<GuiMenuController>.Instance.CountCardNew = Singleton<GuiMenuController>.Instance.CardUI.SaveCardNew();
        Singleton<GuiMenuController>.Instance.UpdateNotiCard();
    }

    #region InitShop
    /// <summary>
    /// Each InitShop method instantiates its prefab under content with worldPositionStays false, so
    /// the copy takes the layout's local placement. Card, VIP and one-time sections are not kept in
    /// fields.
    /// </summary>
    private void InitShopCoin(ShopBundle bundle)
    {
        GameObject go = Instantiate(
            contentCoinInShop,
            content,
            false
        );
        go.GetComponent<CoinBundleUI>().Init(bundle, 0);
        contentCoin = go;
    }

    private void InitShopGem(ShopBundle bundle)
    {
        GameObject go = Instantiate(
            contentGemInShop,
            content,
            false
        );
        go.GetComponent<IShopBundle>().Init(bundle, 0);
        contentGem = go;
    }

    private void InitShopCard(ShopBundle bundle)
    {
        GameObject go = Instantiate(
            contentCardInShop,
            content,
            false
        );
        go.GetComponent<IShopBundle>().Init(bundle, 0);
    }

    private void InitShopChest(ShopBundle bundle)
    {
        GameObject go = Instantiate(
            contentChestInShop,
            content,
            false
        );
        go.GetComponent<IShopBundle>().Init(bundle, 0);
        contentChest = go;
    }

    private void InitShopVip(ShopBundle bundle)
    {
        GameObject go = Instantiate(
            contentVipInShop,
            content,
            false
        );
        go.GetComponent<IShopBundle>().Init(bundle, 0);
    }
    
    private void InitShopOfferCard(ShopBundle bundle)
    {
        GameObject go = Instantiate(
            contentSpecialOfferInShop,
            content,
            false
        );
        go.GetComponent<IShopBundle>().Init(bundle, 0);
        contentOfferCard = go;
    }

    private void InitShopOfferCombo(List<ShopOffer> bundle)
    {
        GameObject go = Instantiate(
            contentRoyalOfferInShop,
            content,
            false
        );
        // Combo offers take the whole offer list instead of a bundle and an index.
        go.GetComponent<OfferBundleUI>().Init(bundle);
        contentCombo = go;
    }

    private void InitShopOfferOneTime(ShopBundle bundle)
    {
        GameObject go = Instantiate(
            contentOneTimeInShop,
            content,
            false
        );
        go.GetComponent<OneTimeBundleUI>().Init(bundle, 0);
    }
    #endregion
    public void DisposeSnapScroll()
    {
        // Only the handle from the most recent SnapTo is kept, so this cancels that one call.
        Timing.KillCoroutines(_handle);
    }
}
