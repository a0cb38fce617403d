/*
 * Runs the card collection popup: the collection, the cards not yet found, the battle deck, and a
 * swap mode in which one card takes a slot in the battle deck. SetupSwapUseCard hides the scroll
 * view and attaches SwapCard to every deck button's TaskClick. SwapCard writes the new card into
 * the deck slot, puts the replaced card into the collection slot the new card had, and marks the
 * deck dirty. It then calls CancleSwapCard, which detaches the handlers and restores the scroll.
 * HidePopup uploads the battle and emote decks only when their dirty flags are set. The new-card
 * and upgradeable-card lists are saved for notifications on disable, and on app pause while
 * _isFetchNoti is false.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA;
using ELRERIA.Firebase;
using ELRERIA.Notification.InGame;
using InGame = ELRERIA.Notification.InGame;

public class CardViewManager : PopupDataBase
{
    public BattleDeckController BattleDeckController;
    public CardController CardCollectionController;
    public CardNotFoundController CardNotFoundController;
    public GameObject ViewCardUiPrefab;
    public LanguageTextMeshProUGUIManager Title;


    /// <summary>
    /// CardToMove is the card being placed during swap mode; it is hidden in OnEnable and again
    /// after each swap.
    /// </summary>
    public CardButtonController CardSelect, CardToMove;
    public UnityEngine.UI.Extensions.ScrollRectEx ScrollEx;
    public UnityEngine.UI.Extensions.ScrollRectTweener ScrollTweener;
    public Transform TargetRight, TargetLeft;
    public RefreshLayout RootRefresh, GridRefresh;
    public AudioSEStruct AudioSwapCardSuccess;
    /// <summary>
    /// Backed by _doneSnapScollCard, which starts true and is also written through
    /// SetDoneScrollSnap.
    /// </summary>
    public bool DoneSnapScollCard
    {
        get => _doneSnapScollCard;
        set => _doneSnapScollCard = value;
    }

    public Minevik.BaseButton exitButton;

    public override void HidePopup()
    {
        // Closing the popup at the BACK_PLAY tutorial step moves the tutorial on before the menu
        // returns to the home screen.
        if (Singleton<TutorialController>.Instance != null && Singleton<TutorialController>.Instance.GetTutorialStep() == (int)IETutorialStep.BACK_PLAY)
        {
            Singleton<TutorialController>.Instance.StartTutorialStep(14);
        }
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.HOME;
        Singleton<GuiMenuController>.Instance.PreviousIndex = IEButtonMenu.HOME;
        Singleton<GuiMenuController>.Instance.Home.SetActive(true);
        Singleton<GuiMenuController>.Instance.MainBoard.gameObject.SetActive(true);
        // The deck JSON is read from the local user database for the deck the controller shows,
        // and it is sent only when a swap set the dirty flag.
        if (BattleDeckController.IsUpdateBattleDeck)
        {
            int deckId = BattleDeckController.CurrentDeckID;
            string deckString = UserDatabaseController.GetDeckJSON(deckId);
            ClientRequest.UpdateBattleDeck(deckId, deckString);
        }
        // The emote deck likewise, when an emote swap changed it.
        EmoteDeckController emoteDeck = Singleton<GuiMenuController>.Instance.EmoteUI.EmoteDeckController;
        if (emoteDeck.IsUpdateEmoteDeck)
        {
            // The flag is cleared before sending, so a later close does not resend the emote deck
            // unless another swap sets the flag again.
            emoteDeck.IsUpdateEmoteDeck = false;
            ClientRequest.UpdateEmotionDeck(JsonHelper.RemoveItems(JsonHelper.ToJson(UserDatabaseController.GetEmoteDeck().ToArray())));
        }
        // Deactivating runs OnDisable, which saves the notification lists and refreshes the card
        // notification counts.
        gameObject.SetActive(false);

    }
    public override void ShowPopupAka()
    {
        // Activation comes before the base call so that OnEnable runs first: it resets
        // _isFetchNoti, hides CardToMove and scrolls back to the start.
        gameObject.SetActive(true);

        base.ShowPopupAka();
    }

    /// <summary>
    /// Rebuilds the three views from their own controllers, in the order collection, not-found,
    /// then battle deck.
    /// </summary>
    public void UpdateCard()
    {
        CardCollectionController.Initialization();
        CardNotFoundController.Initialization();
        BattleDeckController.SetUpCard();
    }
    /// <summary>
    /// Enters swap mode. The scroll view and scrollbar are hidden, the title switches to the
    /// replaced-card term, CardToMove shows the incoming card, and every deck button starts its
    /// rotate tween and waits for a click.
    /// </summary>
    public void SetupSwapUseCard(int enemyLevel, int enemyId, int currentCard, int targetCard, int energy, IECharacterCard kindCard, IECharacterType characterType, IECharacterSubType characterSubType)
    {
        ScrollEx.viewport.gameObject.SetActive(false);
        ScrollEx.horizontalScrollbar.gameObject.SetActive(false);
        Title.SetTerm(StaticDatagame.KeyCardReplaced);
        CardToMove.InitialCardDrag(enemyLevel, enemyId, currentCard, targetCard, energy, kindCard, characterType, characterSubType);
        CardToMove.gameObject.SetActive(true);
        // The loop count comes from the database deck, so BattleDeckController.CardButton must
        // have at least that many entries.
        int totalCard = UserDatabaseController.GetBattleDeck(UserDatabaseController.GetCurrentDeckID()).Count;
        for (int i = 0; i < totalCard; i++)
        {
            SelectCardController selectCard = BattleDeckController.CardButton[i].GetComponent<SelectCardController>();
            selectCard.CreateSequenceRotate(Vector3.forward, duration: 0.2f, vibrato: 1, elasticity: 0f, easeCurve: Ease.OutQuad);
            // selectCard is declared inside the loop, so each handler captures its own button.
            // Handlers are added with +=, and all of them stay until CancleSwapCard sets TaskClick
            // to null.
            selectCard.TaskClick += () =>
            {
                SwapCard(selectCard);
            };
        }
    }
    /// <summary>
    /// Handles a click on a deck button in swap mode: logs the use to analytics, plays the swap
    /// sound, trades the two cards, and then always leaves swap mode.
    /// </summary>
    void SwapCard(SelectCardController selectCard)
    {
/**
 * 
 * Log sự kiện sử dụng card 
 * 
 */
        BeCastleAnalytics.LogUseCards(
            UserDatabaseController.GetCurrentArena().code,
            UserDatabaseController.GetUserID(),  
            CardToMove.EnemyId,
            selectCard.CardButton.EnemyId,
            CardToMove.EnemyLevel,
            CardToMove.CurrentCard
        );

        Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(AudioSwapCardSuccess.Name, AudioSwapCardSuccess.Volume, AudioSwapCardSuccess.TimeDelay);
        int currentDeckID = BattleDeckController.CurrentDeckID;
        // These values describe the deck card being replaced and are read before SetData
        // overwrites that slot; they go into the collection afterwards.
        int enemyID = selectCard.CardButton.EnemyId;
        int enemyLevel = selectCard.CardButton.EnemyLevel;
        int currentCard = selectCard.CardButton.CurrentCard;
        int targetCard = selectCard.CardButton.TargetCard;
        //Đổi cho mục chọn ở bộ bài chiến trường
        if (selectCard.CardButton.EnemyId != -1)
        {
            // The deck slot is found from the replaced card's id, and that slot then receives
            // every field of CardToMove.
            int indexSetupNewCard = UserDatabaseController.GetIndexCardInBattleDeck(currentDeckID, selectCard.CardButton.EnemyId);
            BattleDeckController.SetData(CardToMove.EnemyLevel, CardToMove.EnemyId, CardToMove.CurrentCard, CardToMove.TargetCard, CardToMove.Energy, CardToMove.KindCard, CardToMove.CharacterType, CardToMove.CharacterSubType, indexSetupNewCard);
            UserDatabaseController.UpdateBattleDeck(currentDeckID, indexSetupNewCard, CardToMove.EnemyId);
            // Looks for the collection button that showed the moved card. If none matches,
            // totalIndex stays 0 and slot 0 is updated.
            int totalIndex = 0;
            for (int i = 0; i < CardCollectionController.CardButton.Length; i++)
            {
                if (CardCollectionController.CardButton[i].EnemyId == CardToMove.EnemyId)
                {
                    totalIndex = i;
                    break;
                }
            }
            // That collection slot now shows the replaced card. For example, moving card 7 into
            // the slot of card 3 leaves card 3 where card 7 was in the collection.
            CardCollectionController.UpdateData(index: totalIndex, enemyID, currentCard, enemyLevel, targetCard);
            // This makes HidePopup upload the deck when the popup closes.
            BattleDeckController.IsUpdateBattleDeck = true;
        }
        //Hủy chỉ định đổi
        CancleSwapCard();
        CardToMove.gameObject.SetActive(false);

    }
    /// <summary>
    /// Leaves swap mode on every deck button that SetupSwapUseCard prepared, then restores the
    /// scroll view and the collection title.
    /// </summary>
    public void CancleSwapCard()
    {
        int totalCard = UserDatabaseController.GetBattleDeck(UserDatabaseController.GetCurrentDeckID()).Count;
        for (int i = 0; i < totalCard; i++)
        {
            SelectCardController selectCard = BattleDeckController.CardButton[i].GetComponent<SelectCardController>();
            // The rotate sequence's completion callback is invoked directly, rather than waiting
            // for the tween to finish.
            selectCard.sequencePunchRotate.onComplete();
            // Setting TaskClick to null drops every handler at once, including any stacked by
            // repeated SetupSwapUseCard calls.
            selectCard.TaskClick = null;
        }
        ActiveScroll();
    }
    /// <summary>
    /// Reverses what SetupSwapUseCard hid and sets the collection title again.
    /// </summary>
    public void ActiveScroll()
    {
        ScrollEx.viewport.gameObject.SetActive(true);
        ScrollEx.horizontalScrollbar.gameObject.SetActive(true);
        Title.SetTerm(StaticDatagame.KeyCardCollection);
    }
    void Awake(){

        // The collection controller is forced active on load, and CaculateTitle checks it before
        // the emote collection.
        CardCollectionController.gameObject.SetActive(true);

    }
    bool _doneSnapScollCard = true;
    void OnEnable(){

        _isFetchNoti = false;
        CardToMove.gameObject.SetActive(false);
        // Scrolls back to the start over 0.12 seconds each time the popup opens.
        ScrollTweener.Scroll(Vector2.zero ,0.12f);
    }
    public void SetDoneScrollSnap(bool active)
    {
        DoneSnapScollCard = active;
    }
    /// <summary>
    /// Picks the title from the scroll position. When the signed distance from the last collection
    /// button to the card UI's TargetLeft is below -0.001, the title reads to-be-found. The emote
    /// collection is checked the same way when the card collection is inactive or empty, and if
    /// both are, the title stays as it was.
    /// </summary>
    public void CaculateTitle()
    {
        if (CardCollectionController.gameObject.activeSelf 
            && CardCollectionController.CardButton.Length > 0)
        {
            if (UltiGenerics.DistanceNoAbs(CardCollectionController.CardButton[CardCollectionController.CardButton.Length - 1].transform.position, Singleton<GuiMenuController>.Instance.CardUI.TargetLeft.position) < -0.001f)
            {
                Singleton<GuiMenuController>.Instance.CardUI.Title.SetTerm(StaticDatagame.KeyCardToBeFound);

            }
            else
            {
                Singleton<GuiMenuController>.Instance.CardUI.Title.SetTerm(StaticDatagame.KeyCardCollection);
            }
        }
        else if (Singleton<GuiMenuController>.Instance.EmoteUI.EmoteCollectionController.gameObject.activeSelf 
            && Singleton<GuiMenuController>.Instance.EmoteUI.EmoteCollectionController.EmoteButtons.Length > 0)
        {
            if (UltiGenerics.DistanceNoAbs(Singleton<GuiMenuController>.Instance.EmoteUI.EmoteCollectionController.EmoteButtons[Singleton<GuiMenuController>.Instance.EmoteUI.EmoteCollectionController.EmoteButtons.Length - 1].transform.position, Singleton<GuiMenuController>.Instance.EmoteUI.TargetLeft.position) < -0.001f)
            {
                Singleton<GuiMenuController>.Instance.CardUI.Title.SetTerm(StaticDatagame.KeyEmoteToBeFound);

            }
            else
            {
                Singleton<GuiMenuController>.Instance.CardUI.Title.SetTerm(StaticDatagame.KeyEmoteCollection);
            }
        }
    }
    
    void OnDisable(){

        // The flag is set before saving so that OnApplicationPause does not save again while the
        // popup is closed.
        _isFetchNoti = true;

        Singleton<GuiMenuController>.Instance.CountCardUpgrade = SaveCardUpgrade();
        Singleton<GuiMenuController>.Instance.CountCardNew = SaveCardNew();
        Singleton<GuiMenuController>.Instance.UpdateNotiCard();



    }

    /// <summary>
    /// Collects every found card whose status from StaticDatagame.GetStatusCard is 1, saves them
    /// under the lowercased type key, and returns the count. For example, statuses 1, 0 and 1 save
    /// two entries and return 2.
    /// </summary>
    public int SaveCardNew()
    {
        InGame.ConditionItemData conditionItemData = new InGame.ConditionItemData();
        // The Type keeps the enum name's case, and only the storage key is lowercased.
        conditionItemData.Type = $"{KindNotificationInGame.N_Card_New.ToString()}";
        conditionItemData.Data = new List<InGame.ConditionItem>();
        foreach (var item in UserDatabaseController.GetCharacterFounds())
        {
            int value = StaticDatagame.GetStatusCard(item.id);

            if (value == 1)
            {
                conditionItemData.Data.Add(new InGame.ConditionItem(item.id, value));
            }
        }

        UltiGenerics.SavePersident(conditionItemData.Type.ToLower(), conditionItemData);
        return conditionItemData.Data.Count;
    }
    /// <summary>
    /// Collects every found card whose owned number has reached its upgrade threshold and stores
    /// that number. For example, a card holding 10 with a threshold of 10 is included. Returns the
    /// count.
    /// </summary>
    public int SaveCardUpgrade()
    {
        InGame.ConditionItemData conditionItemData = new InGame.ConditionItemData();
        conditionItemData.Type = KindNotificationInGame.N_Card_Upgrade.ToString().ToLower();
        conditionItemData.Data = new List<InGame.ConditionItem>();
        foreach (var item in UserDatabaseController.GetCharacterFounds())
        {
            if (item.number >= UserDatabaseController.GetCardNumberUpgrade(item.id))
            {
                conditionItemData.Data.Add(new InGame.ConditionItem(item.id, item.number));
            }
        }

        UltiGenerics.SavePersident(conditionItemData.Type.ToLower(), conditionItemData);

        return conditionItemData.Data.Count;
    }
    bool _isFetchNoti = false;
    /// <summary>
    /// On pause, the lists are saved only while _isFetchNoti is false, that is, after OnEnable or
    /// before the first disable. OnDisable has already saved them otherwise.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (!_isFetchNoti)
            {
                SaveCardUpgrade();
                SaveCardNew();
            }

        }
    }
   
}
