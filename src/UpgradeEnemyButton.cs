/*
 * Runs the card-upgrade button of the card view. A valid tap either shows the not-enough popup or
 * plays the upgrade effect and sound and sends an upgrade request carrying the viewed enemy id.
 * DoUpgradeCard, which the tap path does not call itself, applies an upgrade to the shared
 * ViewCardUI state: it raises the level, spends TargetCard cards, reads the next level's card
 * target and the current level's stats, redraws the view, and pushes the new values to whichever
 * deck list is on screen. Which branch a tap takes depends on IsCanUpgrade and
 * IsShowGuideGetMoreCoin, both set from outside. The remaining methods set the cost colour, the
 * max-level layout and which value animations restart.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using MEC;

public class UpgradeEnemyButton : SelectItemController
{
    public Image ButtonImage;
    public TMPro.TextMeshProUGUI CoinUpgrade;
    public TMPro.TextMeshProUGUI Title;
    public TMPro.TextMeshProUGUI MaxLevel;
    [Header("Color")]
    public Color ColorUnableUpgrade = Color.red;
    public Color ColorAbleUpgrade = Color.white;
    [Header("ActiveEffect")]
    public ParticleSystem EffectUpgrade;
    [Space]
    public bool IsAttackWhenUpgrade;
    /// <summary>
    /// False by default, so every tap is ignored until IsCanUpgrade is set to true.
    /// </summary>
    bool isCanUpgrade;

    bool isShowGuideGetMoreCoin;
    /// <summary>
    /// Holds the delayed call that hides EffectUpgrade, so a fast second tap can cancel it and
    /// restart the effect.
    /// </summary>
    CoroutineHandle handle;

    public bool IsShowGuideGetMoreCoin { get => isShowGuideGetMoreCoin; set => isShowGuideGetMoreCoin = value; }
    public bool IsCanUpgrade { get => isCanUpgrade; set => isCanUpgrade = value; }

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod || !IsCanUpgrade)
            return;

        if (CheckingTouch && TempGesture != null && (System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).x - PositionOnTouch.x) > 1 || System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).y - PositionOnTouch.y) > 1))
        {
            IsSkipPlaySound = true;
            return;
        }

        if (IsShowGuideGetMoreCoin)
        {
            // The coin shortfall converted to gems and truncated: with 100 coins, a cost of 250
            // and a rate of 10, the result is 150 / 10 = 15.
            ObscuredInt coinNeedPlus = (int)(Mathf.Abs(UserDatabaseController.GetCoin() - Singleton<Gamemanager>.Instance.GetCoinNeedUpgradeNextLevel(Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId, Singleton<GuiMenuController>.Instance.ViewCardUI.Level)) / Singleton<Gamemanager>.Instance.ConstantValue.exchange_rate_gem_to_coin);
            Singleton<PopupImagniationController>.Instance.ShowNotEnoughGem();
        }
        else
        {
            ViewCardController view = Singleton<GuiMenuController>.Instance.ViewCardUI;
            // Read before anything changes the view's level, so this is the price of moving from
            // the displayed level to the next one.
            int costUpgrade = Singleton<Gamemanager>.Instance.GetCoinNeedUpgradeNextLevel(view.EnemyId, view.Level);

            // Upgrade analytics are logged only when no TutorialController instance exists.
            if (Singleton<TutorialController>.Instance == null)
            {
                ELRERIA.Firebase.BeCastleAnalytics.LogUpgradeCards(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), view.EnemyId, view.Level, view.CurrentCard, costUpgrade, (int)UserDatabaseController.GetCoin());
            }

            // Any exception thrown while handling the effect is discarded, so the sound and the
            // server request below still go ahead.
            try
            {
                if(handle != null)
                {
                    // A still-pending hide is cancelled and the effect switched off, so the
                    // SetActive(true) below turns it on again from an inactive state.
                    if (handle.IsRunning)
                    {
                        Timing.KillCoroutines(handle);
                        EffectUpgrade?.gameObject.SetActive(false);
                    }
                }

                EffectUpgrade?.gameObject.SetActive(true);
                // The hide delay is the effect duration plus the largest start lifetime, e.g. 1 s
                // + 0.5 s = 1.5 s, so the last particles can finish; the call is tied to this
                // button's GameObject.
                handle = Timing.CallDelayed(EffectUpgrade.main.duration + EffectUpgrade.main.startLifetime.constantMax, () =>
                {
                    EffectUpgrade?.gameObject.SetActive(false);
                }, gameObject);
            }
            catch (System.Exception ) { }

            // The sound plays for an accepted upgrade tap, before the request is sent.
            Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(Audio.Name, Audio.Volume, Audio.TimeDelay);

            RequestUpgradeCard(view, costUpgrade);  //send request to server get data
        }
    }

    /// <summary>
    /// Sends only the enemy id; no local card or level state is changed here.
    /// </summary>
    public void RequestUpgradeCard(ViewCardController view, int costUpgrade)
    {
        int enemyId = view.EnemyId;
        ClientRequest.UpgradeCard(enemyId);
    }

    public void DoUpgradeCard()
    {
        int costUpgrade = Singleton<Gamemanager>.Instance.GetCoinNeedUpgradeNextLevel(Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId, Singleton<GuiMenuController>.Instance.ViewCardUI.Level);

        // Applies the upgrade locally: the level goes up by one and TargetCard cards are spent,
        // clamped at zero, e.g. 12 cards with a target of 10 leaves 2, while 8 cards would give -2
        // and is set to 0.
        Singleton<GuiMenuController>.Instance.ViewCardUI.Level += 1;
        Singleton<GuiMenuController>.Instance.ViewCardUI.CurrentCard -= Singleton<GuiMenuController>.Instance.ViewCardUI.TargetCard;
        if (Singleton<GuiMenuController>.Instance.ViewCardUI.CurrentCard <= 0)
        {
            Singleton<GuiMenuController>.Instance.ViewCardUI.CurrentCard = 0;
        }

        ObscuredInt cardUpgrade = 0;
        // Entry Level of the enemy's per-level list gives the cards needed for the next upgrade;
        // once Level reaches the list's Count there is no next entry, and 0 is used.
        if (Singleton<GuiMenuController>.Instance.ViewCardUI.Level < Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId].Count)
        {
            cardUpgrade = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId][Singleton<GuiMenuController>.Instance.ViewCardUI.Level].cardUpgrade;
        }
        else
        {
            cardUpgrade = 0;
        }

        Enemydata enemyData = Singleton<Gamemanager>.Instance.Enemydata[Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId];
        // Stats come from entry Level - 1, so after rising to level 3 they are read from index 2
        // while the card target above came from index 3.
        ObscuredInt damage = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId][Singleton<GuiMenuController>.Instance.ViewCardUI.Level - 1].damage;
        ObscuredInt health = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId][Singleton<GuiMenuController>.Instance.ViewCardUI.Level - 1].health;
        // The first property row's displayed text is parsed back with UltiGenerics.ParseType and
        // passed on unchanged.
        Singleton<GuiMenuController>.Instance.ViewCardUI.SetUpView(Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId,
                                                                    Singleton<GuiMenuController>.Instance.ViewCardUI.Level,
                                                                    damage, health,
                                                                    UltiGenerics.ParseType(((TMPro.TMP_Text)Singleton<GuiMenuController>.Instance.ViewCardUI.ListProperties[0].Value).text),
                                                                    enemyData.MoveSpeed, enemyData.CountDown, Singleton<GuiMenuController>.Instance.ViewCardUI.CurrentCard, cardUpgrade, enemyData.CharacterCard,
                                                                    enemyData.CharacterTargetAttacks, enemyData.Name, true, false, true);

        // With the card screen open, both its battle deck and collection are updated; otherwise
        // only the preparation screen's battle deck is.
        if (Singleton<GuiMenuController>.Instance.CardUI.gameObject.activeSelf)
        {
            Singleton<GuiMenuController>.Instance.CardUI.BattleDeckController.UpdateDataCardInBattleDeck(Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId,
                                                                                                        Singleton<GuiMenuController>.Instance.ViewCardUI.CurrentCard,
                                                                                                        Singleton<GuiMenuController>.Instance.ViewCardUI.Level,
                                                                                                        Singleton<GuiMenuController>.Instance.ViewCardUI.TargetCard);

            Singleton<GuiMenuController>.Instance.CardUI.CardCollectionController.UpdateDataCard(Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId,
                                                                                                Singleton<GuiMenuController>.Instance.ViewCardUI.CurrentCard,
                                                                                                Singleton<GuiMenuController>.Instance.ViewCardUI.Level,
                                                                                                Singleton<GuiMenuController>.Instance.ViewCardUI.TargetCard);
        }
        else
        {
            Singleton<GuiMenuController>.Instance.PreparationBattleUI.battleDeckController.UpdateDataCardInBattleDeck(Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId,
                                                                                                Singleton<GuiMenuController>.Instance.ViewCardUI.CurrentCard,
                                                                                                Singleton<GuiMenuController>.Instance.ViewCardUI.Level,
                                                                                                Singleton<GuiMenuController>.Instance.ViewCardUI.TargetCard);
        }


        // Runs after SetUpView so the restarted animations play on the values just written.
        DoPLayAnimUpgrade(Singleton<GuiMenuController>.Instance.ViewCardUI);

        if (IsAttackWhenUpgrade)
        {
            // Only when IsAttackWhenUpgrade is set does the enemy preview play its attack.
            Singleton<GuiMenuController>.Instance.EnemyPreview.FirtViewAttack(Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId);
        }

        if (Singleton<TutorialController>.Instance != null)
        {
            // The tutorial advances only from step 12 to 13; at any other step it is left as it
            // is.
            if (Singleton<TutorialController>.Instance.GetTutorialStep() == 12)
                Singleton<TutorialController>.Instance.StartTutorialStep(13);
        }
    }

    /// <summary>
    /// Restarts the value animations of property rows picked by enemy id; every index used must
    /// exist in the view's ListProperties, and ids not listed restart rows 1 and 3.
    /// </summary>
    public void DoPLayAnimUpgrade(ViewCardController _view)
    {
        switch (_view.EnemyId)
        {
            case 17:
            case 44://coin gold
                _view.ListProperties[1].DoRestartValueAnimation();
                _view.ListProperties[7].DoRestartValueAnimation();
                break;
            case 11://coin silver
                _view.ListProperties[8].DoRestartValueAnimation();
                break;
            case 25://hien gap
                _view.ListProperties[7].DoRestartValueAnimation();
                _view.ListProperties[8].DoRestartValueAnimation();
                break;
            case 26://hien thuong
                _view.ListProperties[7].DoRestartValueAnimation();
                _view.ListProperties[8].DoRestartValueAnimation();
                _view.ListProperties[10].DoRestartValueAnimation();
                break;
            case 27://hien thien
                _view.ListProperties[7].DoRestartValueAnimation();
                _view.ListProperties[8].DoRestartValueAnimation();
                _view.ListProperties[9].DoRestartValueAnimation();
                break;
            case 45: //rot forever
                _view.ListProperties[12].DoRestartValueAnimation();
                break;
            default:
                _view.ListProperties[1].DoRestartValueAnimation();
                _view.ListProperties[3].DoRestartValueAnimation();
                break;
        }
    }

    /// <summary>
    /// The default true selects ColorUnableUpgrade, red unless set otherwise.
    /// </summary>
    public void SetColorIcon(bool isUnable = true)
    {
        if (isUnable)
        {
            CoinUpgrade.color = ColorUnableUpgrade;
        }
        else
        {
            CoinUpgrade.color = ColorAbleUpgrade;
        }
    }

    public void SetupDisplayMaxLevel(bool _isMaxLevel = false)
    {
        if (_isMaxLevel)
        {
            Title.gameObject.SetActive(false);
            // The parent of the cost text is hidden, so the whole cost group disappears, not just
            // the number.
            CoinUpgrade.transform.parent.gameObject.SetActive(false);
            MaxLevel.gameObject.SetActive(true);
        }
        else
        {
            Title.gameObject.SetActive(true);
            CoinUpgrade.transform.parent.gameObject.SetActive(true);
            MaxLevel.gameObject.SetActive(false);
        }
    }
}
