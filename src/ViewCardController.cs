using System.Collections.Generic;
using Minevik;
using TMPro;
using UnityEngine;

/// <summary>
/// Card view: name, level, cards collected toward the next level, the card's stats, its skills,
/// and the upgrade and use buttons, over a preview of the character. It is made for each view and
/// removed on close.
/// </summary>
public class ViewCardController : PopupDataBase
{
    // Rows of ListProperties. Rows from FirstSpellProperty on show a spell's level properties.
    private const int PropertyType = 0;
    private const int PropertyHealth = 1;
    private const int PropertyTarget = 2;
    private const int PropertyDamage = 3;
    private const int PropertyHitSpeed = 4;
    private const int PropertyMoveSpeed = 5;
    private const int FirstSpellProperty = 7;

    public TextMeshProUGUI NameText;
    public LanguageTextMeshProUGUIManager LevelText;
    public TextMeshProUGUI CardNumberText;
    public RectTransform CardNumberBar;
    public ItemPropertyController[] ListProperties;
    public ViewInformationSkill[] Skills;
    public Transform GroundEnemyPreview;
    public BaseButton XButton;
    public UpgradeEnemyButton UpgradeEnemy;
    public UseEnemyButton UseButton;
    /// <summary>Use button sprites: 0 usable, 1 already in the deck.</summary>
    public SpriteData UseButtonSprites;
    [HideInInspector]
    public GameObject PopupInfomationSkill;

    public int EnemyId { get; set; }
    public int Level { get; set; }
    public int CurrentCard { get; set; }
    public int TargetCard { get; set; }
    public IECharacterCard KindCard { get; private set; }
    public IECharacterType CharacterType { get; private set; }

    private void Awake()
    {
        XButton.TaskClick += UnEnable;
        XButton.TaskCLickComplete += () => Exit(true);
    }

    /// <summary>
    /// isUpgraded: the card was just upgraded, so each stat shows what the upgrade added; otherwise
    /// a stat shows what the next upgrade adds, when the card can be upgraded.
    /// isSetupUseButton / isSetupUpgradeButton: refresh the use button / the upgrade button.
    /// </summary>
    public void SetUpView(int enemyId, int level, int damage, int health, IECharacterType characterType, float moveSpeed, float countDown,
        int currentCard, int targetCard, IECharacterCard kindCard, IECharacterLand[] targetAttacks, string nameEnemy,
        bool isUpgraded, bool isSetupUseButton, bool isSetupUpgradeButton)
    {
        EnemyId = enemyId;
        Level = level;
        CurrentCard = currentCard;
        TargetCard = targetCard;
        KindCard = kindCard;
        CharacterType = characterType;

        List<EnemyDataFollowLevel> levels = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[enemyId];
        bool isMaxLevel = level >= levels.Count;
        bool canUpgrade = !isMaxLevel && currentCard >= targetCard;
        // The level whose stats are compared with this one: the one before after an upgrade,
        // else the next one when the card can be upgraded.
        EnemyDataFollowLevel compared = isUpgraded && level >= 2 ? levels[level - 2] : canUpgrade ? levels[level] : null;

        NameText.text = nameEnemy;
        LevelText.SetTermWithParams(StaticDatagame.KeyLanguageLevelForCard, level);
        CardNumberText.text = isMaxLevel ? currentCard.ToString() : currentCard + "/" + targetCard;
        CardNumberBar.localScale = new Vector3(isMaxLevel || targetCard <= 0 ? 1f : Mathf.Clamp01((float)currentCard / targetCard), 1f, 1f);

        foreach (ItemPropertyController property in ListProperties)
        {
            property.gameObject.SetActive(false);
        }
        SetProperty(PropertyType, characterType.ToString());
        SetProperty(PropertyTarget, string.Join(", ", targetAttacks));
        SetProperty(PropertyHealth, health.ToString(), compared == null ? 0f : Mathf.Abs(health - compared.health), canUpgrade);
        SetProperty(PropertyDamage, damage.ToString(), compared == null ? 0f : Mathf.Abs(damage - compared.damage), canUpgrade);
        SetProperty(PropertyHitSpeed, countDown.ToString("0.##"));
        SetProperty(PropertyMoveSpeed, moveSpeed.ToString("0.##"));

        SpellDataElement[] spellProperties = levels[level - 1].properties;
        for (int i = 0; spellProperties != null && i < spellProperties.Length && FirstSpellProperty + i < ListProperties.Length; i++)
        {
            float gain = compared?.properties != null && i < compared.properties.Length ? Mathf.Abs(spellProperties[i].value - compared.properties[i].value) : 0f;
            SetProperty(FirstSpellProperty + i, spellProperties[i].value.ToString("0.##"), gain, canUpgrade);
            ListProperties[FirstSpellProperty + i].SetUpTitle(spellProperties[i].name);
        }

        SetUpSkills(enemyId, level);

        if (isSetupUseButton)
        {
            UseButton.SetUp(UseButtonSprites, enemyId);
        }

        if (isSetupUpgradeButton)
        {
            int cost = Singleton<Gamemanager>.Instance.GetCoinNeedUpgradeNextLevel(enemyId, level);
            bool isEnoughCoin = UserDatabaseController.GetCoin() >= cost;
            UpgradeEnemy.SetupDisplayMaxLevel(isMaxLevel);
            UpgradeEnemy.CoinUpgrade.text = cost.ToString();
            UpgradeEnemy.SetColorIcon(!isEnoughCoin);
            UpgradeEnemy.IsCanUpgrade = canUpgrade;
            // Without the coins, a tap on upgrade offers gems instead of asking the server.
            UpgradeEnemy.IsShowGuideGetMoreCoin = !isEnoughCoin;
        }
    }

    public void DiableEnemyPreview()
    {
        Singleton<GuiMenuController>.Instance.EnemyPreview.DisActive();
    }

    /// <summary>
    /// Removes the view. isUpgradeScene: go back to the screen the view was opened from and show
    /// its cards again (the card screen or the battle preparation).
    /// </summary>
    public void Exit(bool isUpgradeScene = false)
    {
        Singleton<GuiMenuController>.Instance.BackFormCardUpgradeToMenu(isUpgradeScene);
        Destroy(gameObject);
    }

    private void SetProperty(int index, string value, float gain = 0f, bool canUpgrade = false)
    {
        ItemPropertyController property = ListProperties[index];
        property.gameObject.SetActive(true);
        property.Value.text = value;
        property.BonusValue.gameObject.SetActive(gain > 0f);
        property.BonusValue.text = "+" + gain.ToString("0.##");
        property.SetActiveAvaiableUpgradeProperty(canUpgrade && gain > 0f);
    }

    private void SetUpSkills(int enemyId, int level)
    {
        SkillUnlockData[] skills = Singleton<Gamemanager>.Instance.Enemydata[enemyId].SkillDatas;
        for (int i = 0; i < Skills.Length; i++)
        {
            bool hasSkill = skills != null && i < skills.Length;
            Skills[i].gameObject.SetActive(hasSkill);
            if (!hasSkill)
                continue;
            Skills[i].IdSkill = skills[i].skillId;
            Skills[i].Lock.gameObject.SetActive(level < skills[i].characterLevel);
            Skills[i].Setup(StaticDatagame.KeyLanguageLevelForCard, skills[i].characterLevel);
        }
    }
}
