/*
 * Drives the main menu scene: on load it sets up the arena board, background music, tutorial state
 * and the card badge counts, and then routes the player back to the map or home screen according
 * to a callback flag left by gameplay. Start settles trophies, coins, EXP, crowns and chests
 * earned elsewhere after a short delay, and shows the castle view when those trophies cross an
 * arena boundary. The shop, card, quest and free buttons each get a notification badge, created on
 * first use and reused after that. Queued quest notices are shown one at a time, only once the
 * progress-notification canvas has no children left.
 */
#pragma warning disable 414
using MEC;
using UnityEngine;
using ELRERIA;
using System;
using NaughtyAttributes;
using UnityEngine.UI;
using ELRERIA.Notification.InGame;
using UnityEngine.SceneManagement;
using ELRERIA.Firebase;
using SIS;
using UniRx.Async;
using Minevik.Popup;

public class GuiMenuController : Singleton<GuiMenuController>
{
    [BoxGroup("")]
    public Image MainBoard;

    [BoxGroup("Currency Effect")]
    public GameObject coinEffect;
    [BoxGroup("Currency Effect")]
    public GameObject gemEffect;

    /// <summary>
    /// Scene references used by the methods below; many are reached through the singleton Instance,
    /// not through this.
    /// </summary>
    public InfomationUserController InfomationUserController;
    public CardViewManager CardUI;
    public EmoteManager EmoteUI;
    public ShopController ShopUI;
    [HideInInspector]
    public ViewUserInfoController ViewUserUI;
    [HideInInspector]
    public ViewCardController ViewCardUI;
    [HideInInspector]
    public CampaignController ChapterUI;
    [HideInInspector]
    public RegionController RegionControllers;
    [HideInInspector]
    public PreParationSceneController PreparationBattleUI;
    [HideInInspector]
    public SettingController SettingUI;
    [HideInInspector]
    public RankController RankUI;
    [HideInInspector]
    public FreeController FreeUI;
    [HideInInspector]
    public QuestController QuestUI;
    [HideInInspector]
    public OpenCardUI OpenCardUI;

    [BoxGroup("Arena")]
    public ArenaController ArenaUI;

    [BoxGroup("Button")]
    public ShopButton Shop_Button;
    [BoxGroup("Button")]
    public CardsButton CardUpgrade_Button;
    [BoxGroup("Button")]
    public ArenaButton Arena_Button;
    [BoxGroup("Button")]
    public ClanButton Clan_Button;
    [BoxGroup("Button")]
    public FreeButton Free_Button;
    [BoxGroup("Button")]
    public QuestButton Quest_Button;
    [BoxGroup("Button")]
    public SettingButton Setting_Button;
    [BoxGroup("Button")]
    public CampaignButton Chapter_Button;

    public GameObject Home;
    public EnemyPreview EnemyPreview;
    [BoxGroup("Skill Icon")]
    public SpriteData SpriteSkill;
    [BoxGroup("Skill Icon")]
    public SpriteData SpriteSkillLock;
    [BoxGroup("Spin")]
    public SpriteData SpriteSpinGlow;
    [BoxGroup("ChestInShop")]
    public SpriteData SpriteChests;

    [BoxGroup("Sound Asset")]
    public SoundAssetInScene SoundMenu;

    [BoxGroup("Color Asset")]
    public TypeColorData ColorData;
    public TypeColorData colorTextChest;

    public RateUltiamateController RateController;

    /// <summary>
    /// Holds which menu tab is active; the callback handling and BackFormCardUpgradeToMenu read and
    /// set it.
    /// </summary>
    public IEButtonMenu CurrentIndex
    {
        get { return currentIndex; }
        set { currentIndex = value; }
    }

    public IEButtonMenu PreviousIndex
    {
        get { return previousIndex; }
        set { previousIndex = value; }
    }

    private Minevik.Popup.PopupViewCastleArenaData _popupViewCastle;
    public PopupViewCastleArenaData PopupViewCastle
    {
        get { return _popupViewCastle; }
        set { _popupViewCastle = value; }
    }

    /// <summary>
    /// Badge counts read by UpdateNotiCard. Awake fills them, and Unity runs Awake before OnEnable,
    /// so they are set before the first badge update.
    /// </summary>
    public int CountCardNew
    {
        get { return _countCardNew; }
        set { _countCardNew = value; }
    }

    public int CountCardUpgrade
    {
        get { return _countCardUpgrade; }
        set { _countCardUpgrade = value; }
    }

    public PreParationSceneController PreparationPrefab;
    public Transform CanvasPreparation;
    /// <summary>
    /// Public layout constants that nothing in this class reads.
    /// </summary>
    public const float DistanceGridCard = 277.9914f;
    public const float DistanceGridEmote = 235.3144f;

    [SerializeField]
    private IEButtonMenu currentIndex = IEButtonMenu.HOME;
    [SerializeField]
    private IEButtonMenu previousIndex = IEButtonMenu.HOME;

    public PointNotificationData PointNotificationPrefab;
    public SpriteData PointNotificationSprite;

    public OpenChestUI OpenChestUIPrefab;
    public OpenCardUI OpenCardUIPrefab;

    private int _countCardNew;
    private int _countCardUpgrade;

    /// <summary>
    /// Analytics runs before base.Awake, and the singleton setup follows; the rest of the scene
    /// setup runs after it.
    /// </summary>
    protected override void Awake()
    {
        BeCastleAnalytics.SetScreenNameHome();
        base.Awake();

        // The popup root canvas is hidden before the game manager initialises.
        Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
        Gamemanager.Instance.Initialization();
        GetComponent<ViewCastleController>().InitCurrentArena(UserDatabaseController.GetCurrentArena(), MainBoard);
        SoundManager.Instance.InitSoundAssetInScene(SoundMenu);
        SoundManager.Instance.PlayBackgroundMusic(
            SoundManager.Instance.RandomBGM(),
            Gamemanager.Instance.ConstantValue.volume_bgm,
            0f,
            true, 0.5f);

        // Tutorial step 6 only activates the block; step 10 or higher restarts that step. Other
        // steps do nothing here.
        if (TutorialController.Instance != null)
        {
            if (TutorialController.Instance.GetTutorialStep() == 6)
            {
                TutorialController.Instance.ActiveBlock();
            }
            else if (TutorialController.Instance.GetTutorialStep() >= 10)
            {
                TutorialController.Instance.StartTutorialStep(TutorialController.Instance.GetTutorialStep(), true);
            }
        }


        (int countNew, bool isCount) = NotificationInGameSchedule.DeserializeCountTo(KindNotificationInGame.N_Card_New);
        (int countUpgrate, bool isCounted) = NotificationInGameSchedule.DeserializeCountTo(KindNotificationInGame.N_Card_Upgrade);

        _countCardNew = countNew;
        _countCardUpgrade = countUpgrate;


        // If the stored notification schedule gave no count for a kind, CardUI computes it
        // instead, so the badge still has a number.
        if (!isCount)
        {
            _countCardNew = GuiMenuController.Instance.CardUI.SaveCardNew();
        }
        
        if (!isCounted)
        {
            _countCardUpgrade = GuiMenuController.Instance.CardUI.SaveCardUpgrade();
        }

        // A non-empty quit-battle key makes a popup show; the key is then deleted so the popup
        // appears only once.
        if (!StaticDatagame.GetKeyQuitBattle().Equals(""))
        {
            PopupImagniationController.Instance.UserQuitBattle(StaticDatagame.GetKeyQuitBattle());
            StaticDatagame.DeleteKeyQuitBattle();
        }
    }

    /// <summary>
    /// Runs on every enable. It refreshes the three badges first, then consumes the callback value
    /// left by the scene that loaded the menu.
    /// </summary>
    private void OnEnable()
    {
        Config.UpdateCamera(LoadingController.Instance.GetComponent<Canvas>());
        Gamemanager.Instance.RandomizeObscuredVars(143, 971);

        UpdateNotiCard();
        UpdateNotificationShop();
        showFreeButtonNotify();

        // A missing key or 0 means no return routing. A value of 3 also returns early but leaves
        // the stored value unchanged, so the reset below is skipped.
        if (!StaticDatagame.HasKeyCallbackMenu() || StaticDatagame.GetCallbackMenuInt() == 0) return;

        if(StaticDatagame.GetCallbackMenuInt() == 3)
        {
            return;
        }

        // 1 opens map selection and 2 goes home. Any other non-zero value skips both branches but
        // is still reset.
        if (StaticDatagame.GetCallbackMenuInt() == 1)
        {
            CallBackFormGamePlay();
        }
        else if (StaticDatagame.GetCallbackMenuInt() == 2)
        {
            CallBackFormGamePlay(0);
        }

        // The gameplay type and the callback value are cleared so the routing does not repeat on
        // the next enable.
        Config.GameplayType = GAMEPLAY_TYPE.NONE ;
        StaticDatagame.SetCallbackMenuInt(0);
    }

    public void UpdateNotificationShop()
    {
        // The badge is created once and parented with worldPositionStays false, so it takes the
        // button's local layout; later calls reuse it.
        if (Shop_Button.Notification == null)
        {
            Shop_Button.Notification = Instantiate(PointNotificationPrefab);
            Shop_Button.Notification.transform.SetParent(Shop_Button.transform, false);
        }

        // The shop badge shows only while the stored shop_click value is 0 and at least one offer
        // exists; it shows the offer count.
        if (PlayerPrefs.GetInt("shop_click") == 0 && UserDatabaseController.GetTotalOffers() > 0)
        {
            Shop_Button.bubble.SetActive(true);
            Shop_Button.Notification.gameObject.SetActive(true);
            Shop_Button.Notification.Init(PointNotificationSprite.Data[0],
                                          UserDatabaseController.GetTotalOffers());
        }
        else
        {
            Shop_Button.bubble.SetActive(false);
            Shop_Button.Notification.gameObject.SetActive(false);
        }
    }

    public void UpdateNotiCard()
    {
        if (CardUpgrade_Button.Notification == null)
        {
            CardUpgrade_Button.Notification = Instantiate(PointNotificationPrefab);
            CardUpgrade_Button.Notification.transform.SetParent(CardUpgrade_Button.transform, false);
        }
        // The badge is switched on first and then hidden again if both counts are zero. New cards
        // take priority over upgrades and use sprite 0; upgrades use sprite 1.
        CardUpgrade_Button.Notification.gameObject.SetActive(true);
        if (_countCardNew > 0)
        {
            CardUpgrade_Button.Notification.Init(PointNotificationSprite.Data[0],_countCardNew);
        }
        else if (_countCardUpgrade > 0)
        {
            CardUpgrade_Button.Notification.Init(PointNotificationSprite.Data[1],_countCardUpgrade);
        }
        else
        {
            CardUpgrade_Button.Notification.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With the default index 1 it opens the chapter for the current map; any other index resets
    /// both indices to HOME.
    /// </summary>
    private void CallBackFormGamePlay(int index = 1)
    {
        if(index == 1)
        {
            GuiMenuController.Instance.CurrentIndex = IEButtonMenu.SELECTMAP;
            GuiMenuController.Instance.PreviousIndex = IEButtonMenu.SELECTMAP;
            GuiMenuController.Instance.InfomationUserController.ToSellectMap();
            GuiMenuController.Instance.Chapter_Button.TaskOnClick();
            // Integer division puts every 20 maps in one chapter index: map 20 gives 19/20 = 0,
            // map 21 gives 1, and map 45 gives 44/20 = 2.
            GuiMenuController.Instance.ChapterUI.ActiveChapter((UserDatabaseController.GetCurrentMap() - 1) / 20, true);
            GuiMenuController.Instance.RegionControllers.ActiveRangeLevelChapter(StaticDatagame.CurrentIndexMapToTravle);
            return;
        }
        GuiMenuController.Instance.CurrentIndex = IEButtonMenu.HOME;
        GuiMenuController.Instance.PreviousIndex = IEButtonMenu.HOME;
    }

    /// <summary>
    /// Does nothing unless isUpgradeScene is true. It then restores the screen matching
    /// CurrentIndex, and any index other than CARDS or PREBATTLE is ignored.
    /// </summary>
    public void BackFormCardUpgradeToMenu(bool isUpgradeScene = false)
    {
        if (isUpgradeScene)
        {
            switch (GuiMenuController.Instance.CurrentIndex)
            {
                case IEButtonMenu.CARDS:
                    GuiMenuController.Instance.ViewCardUI.DiableEnemyPreview();
                    GuiMenuController.Instance.CardUI.ShowPopupAka();
                    GuiMenuController.Instance.CardUI.UpdateCard();
                    break;
                case IEButtonMenu.PREBATTLE:
                    GuiMenuController.Instance.ViewCardUI.DiableEnemyPreview();
                    GuiMenuController.Instance.InfomationUserController.ToPrebattle();
                    GuiMenuController.Instance.PreparationBattleUI.gameObject.SetActive(true);
                    GuiMenuController.Instance.PreparationBattleUI.Setup();
                    break;
                default:
                    break;
            }
        }
    }    

    public void HideSkill()
    {
        // Unity's object truth test is false for a missing or destroyed popup, so the root is only
        // hidden and its Image turned back on when a skill popup exists.
        if (GuiMenuController.Instance.ViewCardUI.PopupInfomationSkill)
        {
            PopupImagniationController.Instance.HideRoot();
            Gamemanager.Instance.RootCanvasPopup.GetComponent<Image>().enabled = true;
            Destroy(GuiMenuController.Instance.ViewCardUI.PopupInfomationSkill);
        }
    }

    private void Start()
    {
        // IAP items load only on the first menu start per run, as Config.isInitIAP stays true
        // afterwards.
        if(Config.isInitIAP == false)
        {
            Config.LoadSkuItem();
            Config.isInitIAP = true;
        }

        AddedData addedData = UserDatabaseController.GetAddedData();
        int addedTrophy = 0;
        // Pending trophies are added by hand because UpdateAddedData applies them only 0.25
        // seconds later; the check must use the total the player will end up with.
        if (addedData != null)
        {
            addedTrophy = addedData.addedTrophies;
        }

        Invoke("UpdateAddedData", 0.25f);
        Invoke("ShowQuestNotification", 0.25f);

        // Example: a current arena threshold of 1000 with arena_delta 100, and 880 trophies plus 0
        // added, gives 900 >= 880, which counts as a drop. A next arena at 1400 with 1380 plus 30
        // added gives 1410 >= 1400, which counts as a rise.
        if (UserDatabaseController.GetCurrentArena().trophies - Gamemanager.Instance.ConstantValue.arena_delta >= UserDatabaseController.GetTrophy() + addedTrophy ||
           UserDatabaseController.GetNextArena().trophies <= UserDatabaseController.GetTrophy() + addedTrophy)
        {
            // A rise is ignored when the next arena is already the current one, and a drop is
            // ignored when the last arena is the current one, so the castle view is not shown at
            // the ends of the arena list.
            if (UserDatabaseController.GetNextArena().code.Equals(UserDatabaseController.GetCurrentArena().code) && 
                addedTrophy > 0)
            {
                return;
            }

            if (UserDatabaseController.GetLastArena().code.Equals(UserDatabaseController.GetCurrentArena().code) &&
                addedTrophy < 0)
            {
                return;
            }

            GetComponent<ViewCastleController>().ShowViewCastle();
            // After half a second, the board and an open castle popup are refreshed, but only if
            // the user database reports that the arena changed.
            Timing.CallDelayed(0.5f, () =>
            {

                if (UserDatabaseController.IsChangeArena())
                {
                    GuiMenuController.Instance.GetComponent<ViewCastleController>().InitCurrentArena(UserDatabaseController.GetCurrentArena(), MainBoard);
                    if (GuiMenuController.Instance.PopupViewCastle != null)
                    {
                        GuiMenuController.Instance.PopupViewCastle.GetComponent<WorldMapScene>().UpdateArena();
                    }
                }
            });
        }
        else
        {
            // With no arena crossing, the rate panel check runs only in arena id 2 with at least 3
            // battle wins in a row.
            if (UserDatabaseController.GetCurrentArena().id == 2 && StaticDatagame.GetCountBattleWinContinous() >= 3)
            {
                RateController.CheckShowRatePanel();
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke from Start. It applies the pending rewards, refreshes the user
    /// info and then always removes the pending data, even when there was none.
    /// </summary>
    public void UpdateAddedData()
    {
        AddedData addedData = UserDatabaseController.GetAddedData();
        if (addedData != null)
        {
            UserDatabaseController.AddCoin(addedData.addedCoins);
            UserDatabaseController.AddEXP(addedData.addedEXP);
            UserDatabaseController.AddTrophy(addedData.addedTrophies);
            UserDatabaseController.AddedCrown(addedData.addedCrowns);

            // Here DBManager.Save runs only as the callback of the coin effect, so only when coins
            // were added.
            if(addedData.addedCoins > 0)
            {
                ShowCoinEffectInShop(addedData.addedCoins, () =>
                {
                    DBManager.Save();
                });
            }

            if (addedData.addedChest != null)
            {
                UserDatabaseController.UpdateChest(addedData.addedChest);
                ChestGroupUI.Instance.InitNewChest();
            }
        }
        this.InfomationUserController.UpdateData();

        UserDatabaseController.RemoveAddedData();

        // The victory chest's unlock state is refreshed after the chest data may have changed
        // above.
        if (ChestGroupUI.Instance.VictoryChest != null)
        {
            ChestGroupUI.Instance.VictoryChest.UpdateCurrentUnlock();
        }
    }

    /// <summary>
    /// Destroys any earlier card view first, so only one OpenCardUI exists; the new one is parented
    /// under the game manager's transform.
    /// </summary>
    public void ShowOpenCard(System.Action action, int number, int enemyLevel, int enemyId,  int currentCard, int targetCard, int energy, IECharacterCard kindCard, IECharacterType characterType, IECharacterSubType characterSubType, bool isGameplan = true)
    {
        if (OpenCardUI != null)
        {
            Destroy(OpenCardUI.gameObject);
        }
        OpenCardUI = Instantiate(GuiMenuController.Instance.OpenCardUIPrefab, Gamemanager.Instance.transform, false);
        OpenCardUI.Setup(action, number, enemyLevel, enemyId, currentCard, targetCard, energy, kindCard, characterType, characterSubType, isGameplan);
    }

    /// <summary>
    /// Both effects spawn under this object and are then moved to world origin. Init, which takes
    /// the callback and value, runs only when a callback is given.
    /// </summary>
    public void ShowCoinEffectInShop(int value, Action t = null)
    {
        SoundManager.Instance.PlaySoundEffect(SoundNameSE.Collect_Reward,1f,0f);
        GameObject spawnedBox = Instantiate(coinEffect, (this.gameObject.transform), false);
        spawnedBox.transform.position = new Vector3(0f, 0f, 0f);
        if(t != null)
        {
            spawnedBox.GetComponent<CurrencyEffect>().Init(t, value);
        }
    }

    public void ShowGemEffectInShop(int value, Action t = null)
    {
        GameObject spawnedBox = Instantiate(gemEffect, (this.gameObject.transform), false);
        spawnedBox.transform.position = new Vector3(0f, 0f, 0f);
        if (t != null)
        {
            spawnedBox.GetComponent<CurrencyEffect>().Init(t, value);
        }
    }

    /// <summary>
    /// async void, started by Invoke from Start. It waits each frame until the
    /// progress-notification root has no children, so quest notices do not overlap text from
    /// ShowNotifyText.
    /// </summary>
    public async void ShowQuestNotification()
    {
        Func<bool> function = () => Gamemanager.Instance.RootCanvasProgressNotify.childCount <= 0;

        await UniTask.WaitUntil(function, PlayerLoopTiming.Update);

        ShowQuestButtonNotify();
        if (Config.questNeedShowInfo.Count > 0)
        {
            ShowAllQuestNotify();
        }
    }

    public void ShowQuestButtonNotify()
    {
        if(Quest_Button.Notification == null)
        {
            Quest_Button.Notification = Instantiate(PointNotificationPrefab);
            Quest_Button.Notification.transform.SetParent(Quest_Button.transform, false);
        }

        if (UserDatabaseController.CountQuestFinish() > 0)
        {
            Quest_Button.ChangeState(ButtonState.ShowNotify);
            Quest_Button.Notification.gameObject.SetActive(true);
            Quest_Button.Notification.Init(PointNotificationSprite.Data[0],
                                           UserDatabaseController.CountQuestFinish());
        }
        else
        {
            Quest_Button.ChangeState(ButtonState.Normal);

            Quest_Button.Notification.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Takes the first queued quest and pairs it with its current state from the database. It
    /// passes itself as the completion callback, so notices show one after another until the list
    /// is empty.
    /// </summary>
    private void ShowAllQuestNotify()
    {
        if (Config.questNeedShowInfo.Count > 0)
        {
            Quest oldQuest = Config.questNeedShowInfo[0];
            Quest newQuest = UserDatabaseController.GetQuestById(oldQuest.id);
            Config.questNeedShowInfo.RemoveAt(0);
            ShowQuest(oldQuest, newQuest);
        }
    }

    private void ShowQuest(Quest oldQuest, Quest newQuest)
    {
        Gamemanager.Instance.ShowQuestNotify(oldQuest, newQuest, ShowAllQuestNotify);
    }

    /// <summary>
    /// Loads the prefab from Resources on each call and parents it under the progress-notification
    /// root, the same root ShowQuestNotification waits to see empty.
    /// </summary>
    public void ShowNotifyText(string key)
    {
        Config.UpdateCamera(Gamemanager.Instance.RootCanvasProgressNotify.GetComponent<Canvas>());

        GameObject me = Instantiate(Resources.Load("PrefabsData/Popup/NoticationInMenu") as GameObject, Gamemanager.Instance.RootCanvasProgressNotify, false);
        me.GetComponent<LanguageTextMeshProUGUIManager>().SetTerm(key);
    }

    public void showFreeButtonNotify()
    {
        int stateFreeReward = UserDatabaseController.GetStateFreeReward();

        if (Free_Button.Notification == null)
        {
            Free_Button.Notification = Instantiate(PointNotificationPrefab);
            Free_Button.Notification.transform.SetParent(Free_Button.transform, false);
        }

        // Free reward states 0 and 3 show a badge with the text "!" and set the button to
        // ShowNotify; any other state sets it to Normal and hides the badge.
        if (stateFreeReward == 3 || stateFreeReward == 0)
        {
            Free_Button.ChangeState(ButtonState.ShowNotify);
            Free_Button.Notification.gameObject.SetActive(true);
            Free_Button.Notification.Init(PointNotificationSprite.Data[0],"!");
        }
        else
        {
            Free_Button.ChangeState(ButtonState.Normal);

            Free_Button.Notification.gameObject.SetActive(false);
        }
    }
}
#pragma warning restore 414
