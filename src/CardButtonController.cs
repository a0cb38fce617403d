/*
 * Drives one card button in the card UI. InitialCardDrag fills the count label, energy, border,
 * icon and upgrade progress, then stores the card's identity and counts in fields that the other
 * methods read. UpdateInfomationCard and UpdateInfomationCardInShop both switch between a progress
 * bar with the normal arrow and a full-upgrade badge with the upgrade arrow; the shop variant
 * reads its counts from UserDatabaseController by card id. ActiveStatus depends on EnemyId being
 * stored first. TaskOnClickView uses the stored values to build the card detail popup, fill it
 * with level stats and choose which of its buttons to show.
 */
using System;
using ELRERIA.Firebase;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardButtonController : MonoBehaviour
{
    [ShowIf(nameof(HasStatusIns))]
    public Image Status;


    #region SerializeField

    /// <summary>
    /// While false, the inspector shows the fields tagged ShowIf(IsCardLocked); the fields tagged
    /// with CheckCondition also need isHideArrow to be false.
    /// </summary>
    public bool isCardLocked = false;

    [ShowIf(nameof(IsCardLocked))] [SerializeField]
    private bool isEnemy;

    [ShowIf(nameof(IsCardLocked))] [SerializeField]
    private bool isInViewArena;

    [ShowIf(nameof(IsCardLocked))] [SerializeField]
    private bool isHasStatus;

    [ShowIf(nameof(IsCardLocked))] [SerializeField]
    private bool isHideArrow;

    [ShowIf(nameof(IsCardLocked))] public TextMeshProUGUI LevelEnemyText;

    [ShowIf(nameof(IsCardLocked))] public TextMeshProUGUI EnergyEnemyText;

    [ShowIf(nameof(CheckCondition))] public TextMeshProUGUI CardDetailText;

    public Image EnemyIcon;
    public Image CardBg;

    [ShowIf(nameof(CheckCondition))] public RectTransform CardInfomationBg;

    [ShowIf(nameof(CheckCondition))] public RectTransform CardInfomation;

    [ShowIf(nameof(CheckCondition))] public Image FullCardUpgrade;

    [ShowIf(nameof(CheckCondition))] public GameObject NormalArrow;

    [ShowIf(nameof(CheckCondition))] public GameObject UpgradeArrow;

    protected bool HasStatusIns()
    {
        return IsHasStatus;
    }

    /// <summary>
    /// Returns the inverse of isCardLocked, so fields tagged with this predicate appear only when
    /// isCardLocked is false.
    /// </summary>
    protected bool IsCardLocked()
    {
        return !isCardLocked;
    }

    protected bool CheckCondition()
    {
        return !isHideArrow && !isCardLocked;
    }

    #endregion


    #region variable

    /// <summary>
    /// Written only through InitCardButtonData; ActiveStatus and TaskOnClickView read them back
    /// after the card has been initialised.
    /// </summary>
    private int enemyLevel;
    private int enemyId;
    private int currentCard;
    private int targetCard;

    private int energy;

    private IECharacterCard kindCard;
    private IECharacterType characterType;
    private IECharacterSubType characterSubType;

    #endregion

    #region getset

    public bool IsHasStatus
    {
        get => isHasStatus;
        set => isHasStatus = value;
    }

    public bool IsEnemy
    {
        get => isEnemy;
        set => isEnemy = value;
    }

    public int EnemyLevel
    {
        get => enemyLevel;
        set => enemyLevel = value;
    }

    public int EnemyId
    {
        get => enemyId;
        set => enemyId = value;
    }

    public int CurrentCard
    {
        get => currentCard;
        set => currentCard = value;
    }

    public int TargetCard
    {
        get => targetCard;
        set => targetCard = value;
    }

    public IECharacterCard KindCard
    {
        get => kindCard;
        set => kindCard = value;
    }

    public IECharacterType CharacterType
    {
        get => characterType;
        set => characterType = value;
    }

    public IECharacterSubType CharacterSubType
    {
        get => characterSubType;
        set => characterSubType = value;
    }

    public int Energy
    {
        get => energy;
        set => energy = value;
    }

    public bool IsInViewArena
    {
        get => isInViewArena;
        set => isInViewArena = value;
    }

    #endregion

    #region method

    /// <summary>
    /// isGameplan defaults to true, so the count label is written unless a caller passes false
    /// while isHideArrow is set.
    /// </summary>
    public virtual void InitialCardDrag(int enemyLevel, int enemyId, int currentCard, int targetCard, int energy,
        IECharacterCard kindCard, IECharacterType characterType, IECharacterSubType characterSubType,
        bool isGameplan = true)
    {
        if (isGameplan || !isHideArrow)
            CardDetailText.text = currentCard + "/" + targetCard;

        Energy = energy;

        EnergyEnemyText.text = energy + "";

        // The integer value of kindCard indexes the border sprite array directly.
        CardBg.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[(int)kindCard];

        // Any exception in this block, such as an enemyId of 0 giving index -1 into IconEnemy, is
        // swallowed and skips the rest of the block, but the card data below is still stored.
        try
        {
            EnemyIcon.sprite = Singleton<CharacterAssets>.Instance.CardData.IconEnemy[enemyId - 1];
            LevelEnemyText?.GetComponent<LanguageTextMeshProUGUIManager>()
                ?.SetTermWithParams(StaticDatagame.KeyLanguageLevelForCard, enemyLevel);


            // Only the player's own cards with visible arrows show upgrade progress.
            if (!IsEnemy && !isHideArrow) UpdateInfomationCard(currentCard, targetCard);
        }
        catch (Exception)
        {
        }

        // For an enemy card the passed counts are not stored: current is fixed at 1 and target
        // comes from the cardUpgrade of entry 1 in that enemy's level list.
        if (!IsEnemy)
            InitCardButtonData(enemyLevel, enemyId, currentCard, targetCard, kindCard, characterType, characterSubType);
        else
            InitCardButtonData(enemyLevel, enemyId, 1, Singleton<Gamemanager>.Instance
                    .EnemyDataFollowLevels[enemyId][1].cardUpgrade, kindCard, characterType
                , characterSubType);

        // Runs after InitCardButtonData so that ActiveStatus reads the new EnemyId.
        ActiveStatus();
    }


    protected void InitCardButtonData(int enemyLevel, int enemyId, int currentCard, int targetCard
        , IECharacterCard kindCard, IECharacterType characterType, IECharacterSubType characterSubType)
    {
        EnemyLevel = enemyLevel;
        EnemyId = enemyId;
        CurrentCard = currentCard;
        TargetCard = targetCard;
        CharacterType = characterType;
        CharacterSubType = characterSubType;
        KindCard = kindCard;
    }

    public void UpdateInfomationCard(int currentCard, int targetCard)
    {
        // A target of 0 with a count of 0 or more lands here, so the division in the other branch
        // never runs with a zero divisor in that case.
        if (currentCard >= targetCard)
        {
            FullCardUpgrade?.gameObject.SetActive(true);

            SwitchArrow(false);

            CardInfomation?.gameObject.SetActive(false);
        }
        else
        {
            CardInfomation?.gameObject.SetActive(true);

            FullCardUpgrade?.gameObject.SetActive(false);

            SwitchArrow(true);

            // The bar slides right with the owned fraction: with a background width of 100, 3 of 6
            // cards gives x = -150 + 0.5 * 100 = -100, and 0 cards gives -150.
            if (CardInfomation != null)
                CardInfomation.localPosition = new Vector3(
                    -CardInfomationBg.rect.width * 1.5f + (float)currentCard / targetCard * CardInfomationBg.rect.width,
                    CardInfomation.localPosition.y, CardInfomation.localPosition.z);
        }
    }

    /// <summary>
    /// The two arrows are always set opposite each other: true shows the normal arrow, false shows
    /// the upgrade arrow.
    /// </summary>
    public void SwitchArrow(bool _check)
    {
        NormalArrow?.SetActive(_check);
        UpgradeArrow?.SetActive(!_check);
    }

    public void ActiveStatus()
    {
        if (Status == null)
        {
            return;
        }

        // The marker shows only when the stored status for this enemy id equals 1 and the card is
        // set to have a status; every other case hides it.
        if (StaticDatagame.GetStatusCard(EnemyId) == 1 && IsHasStatus)
        {
            Status.gameObject.SetActive(true);
        }
        else
        {
            Status.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same layout switch as UpdateInfomationCard, but the counts come from the user
    /// database for idCard, and none of the UI references here are null-checked.
    /// </summary>
    public void UpdateInfomationCardInShop(int idCard)
    {
        var currentCard = UserDatabaseController.GetCardNumber(idCard);

        var maxCard = UserDatabaseController.GetCardNumberUpgrade(idCard);

        CardDetailText.text = currentCard + "/" + maxCard;

        if (currentCard >= maxCard)
        {
            FullCardUpgrade.gameObject.SetActive(true);

            SwitchArrow(false);

            CardInfomation.gameObject.SetActive(false);
        }
        else
        {
            CardInfomation.gameObject.SetActive(true);

            FullCardUpgrade.gameObject.SetActive(false);

            SwitchArrow(true);

            CardInfomation.localPosition = new Vector3(
                -CardInfomationBg.rect.width * 1.5f + (float)currentCard / maxCard * CardInfomationBg.rect.width,
                CardInfomation.localPosition.y, CardInfomation.localPosition.z);
        }
    }

    #endregion

    public virtual void TaskOnClickView()
    {
        // Clears this enemy's stored status flag, which ActiveStatus checks.
        StaticDatagame.DeleteStatusCard(EnemyId);

        BeCastleAnalytics.LogViewCardFound(UserDatabaseController.GetCurrentArena().code,
            UserDatabaseController.GetUserID(), EnemyId,
            EnemyLevel, CurrentCard);

        // The popup is created, made inactive, registered as the menu's current ViewCardUI and
        // parented under the Gamemanager object with worldPositionStays false, so it keeps its
        // local layout.
        var viewCard = Instantiate(Singleton<GuiMenuController>.Instance.CardUI.ViewCardUiPrefab);
        var canvas =viewCard.GetComponent<Canvas>();
        Config.UpdateCamera(canvas);
        viewCard.SetActive(false);

        Singleton<GuiMenuController>.Instance.ViewCardUI = viewCard.GetComponent<ViewCardController>();
        viewCard.transform.SetParent(Singleton<Gamemanager>.Instance.transform, false);

        Singleton<GuiMenuController>.Instance.EnemyPreview.Position = Singleton<GuiMenuController>.Instance.ViewCardUI
            .GroundEnemyPreview;

        var effect = Singleton<Gamemanager>.Instance.Enemydata[EnemyId];

        // Level stats are indexed by EnemyLevel - 1, so level 1 reads entry 0.
        int dmg = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[EnemyId][EnemyLevel - 1].damage;

        int hp = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[EnemyId][EnemyLevel - 1].health;

        Singleton<GuiMenuController>.Instance.ViewCardUI.SetUpView(EnemyId, EnemyLevel, dmg, hp, CharacterType,
            effect.MoveSpeed,
            effect.CountDown, CurrentCard, TargetCard, KindCard, effect.CharacterTargetAttacks, effect.Name, false,
            true, true);

        var index = Singleton<GuiMenuController>.Instance.CurrentIndex;

        // From the pre-battle screen, the battle button is hidden while the view is open; the
        // cards screen needs no extra step.
        switch (index)
        {
            case IEButtonMenu.CARDS:
                break;

            case IEButtonMenu.PREBATTLE:
                Singleton<GuiMenuController>.Instance.InfomationUserController.ToViewCard();
                Singleton<GuiMenuController>.Instance.PreparationBattleUI.BattleButton.gameObject.SetActive(false);
                break;
        }

        Singleton<GuiMenuController>.Instance.ViewCardUI.ShowPopupAka();

        Singleton<GuiMenuController>.Instance.ViewCardUI.GetComponent<ConfigutionViewType>()
            .SetUpView(KindCard);

        // Arena-view and enemy cards get the popup with the upgrade and use buttons hidden; the
        // player's own cards show both.
        if (IsInViewArena ||
            IsEnemy)
        {
            Singleton<GuiMenuController>.Instance.ViewCardUI.UpgradeEnemy.gameObject.SetActive(false);
            Singleton<GuiMenuController>.Instance.ViewCardUI.UseButton.gameObject.SetActive(false);
        }
        else if (!IsEnemy)
        {
            Singleton<GuiMenuController>.Instance.ViewCardUI.UpgradeEnemy.gameObject.SetActive(true);
            Singleton<GuiMenuController>.Instance.ViewCardUI.UseButton.gameObject.SetActive(true);
        }


        Singleton<GuiMenuController>.Instance.EnemyPreview.PreviewEnemy(EnemyId);

        // Starts tutorial step 12 only when a tutorial controller instance exists and reports step
        // 11.
        if (Singleton<TutorialController>.Instance != null)
        {
            if (Singleton<TutorialController>.Instance.GetTutorialStep() == 11)
            {
                Singleton<TutorialController>.Instance.StartTutorialStep(12, false);
            }
        }
    }
}
