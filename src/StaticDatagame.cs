using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide state and fixed values: battle flags, character id groups, scene names and tags,
/// language keys (terms of the language file), and a few settings kept in PlayerPrefs.
/// </summary>
public static class StaticDatagame
{
    public static bool IsPause;
    /// <summary>Set once Config has read the static game data.</summary>
    public static bool InitDataDone;
    /// <summary>Set once the card / not-found card / emote lists of the card screen are built; cleared when they change.</summary>
    public static bool IsFetchCards;
    public static bool IsFetchCardsNotFound;
    public static bool IsFetchEmote;
    /// <summary>Campaign level chosen for the next battle.</summary>
    public static int LevelCampaignId;
    /// <summary>Range of ten campaign maps shown on the region screen.</summary>
    public static int CurrentIndexMapToTravle;

    /// <summary>Every land a unit can stand on or be targeted on.</summary>
    public static IECharacterLand[] CharacterTarget =
    {
        IECharacterLand.Ground,
        IECharacterLand.Fly,
        IECharacterLand.Building,
        IECharacterLand.Melee,
        IECharacterLand.Spell
    };

    /// <summary>Spell cards (their level data carries properties).</summary>
    public static List<int> SpellCardCollection = new List<int> { 17, 25, 26, 27, 44, 45 };
    /// <summary>Spells that deal a percentage (level property 1) of their damage to towers.</summary>
    public static List<int> SpellCardDamageTower = new List<int> { 17 };
    /// <summary>Summoned-only characters: they get no skills and are not shown as cards to find.</summary>
    public static List<int> EnemySkipSetupSkill = new List<int> { 24, 39 };
    public static List<int> EnemyHide = new List<int> { 24, 39 };
    /// <summary>Summoner id -> id of the character it summons.</summary>
    public static Dictionary<int, int> EnemySummon = new Dictionary<int, int> { { 35, 24 }, { 42, 39 }, { 45, 19 } };

    // Not language keys: currency names for SIS and the prefix of card counts.
    public const string KeyCoins = "coins";
    public const string KeyGems = "gems";
    public const string KeyPreviousAdd = "x";

    // Parts of arena terms: an arena's term is its code ("ARENA_0"...), NameArenaPrex + index
    // gives the same term, and the suffixes give its title and its profile label.
    public const string NameArenaPrex = "ARENA_";
    public const string NameArenaSufx = "_NAME";
    public const string ProfileSufx = "_PROFILE";

    // Language keys.
    public const string KeyLanguageOk = "button_ok";
    public const string KeyLanguageButtonCancel = "button_cancel";
    public const string KeyLanguageNo = "button_no";
    public const string KeyButtonQuit = "button_quit";
    public const string KeyLangugeButtonSend = "button_send";
    public const string KeyLanguageVisitShop = "button_visit_shop";
    public const string KeyLanguageNotification = "notification_title";
    public const string KeyLanguageVideoNotAvaiable = "video_not_available";
    public const string KeyLanguagePopupCommingSoon = "coming_soon";
    public const string KeyLanguagePopupSettingInternetTitle = "no_internet_title";
    public const string KeyLanguagePopupSettingInternetDescription = "no_internet_description";
    public const string KeyLanguageTitlePopupGemPurchaseFaild = "gem_purchase_failed_title";
    public const string KeyLanguageDescriptionShopGemPurchaseFail = "gem_purchase_failed_description";
    public const string KeyLanguageTitlePopupGemPurchaseSuccess = "gem_purchase_success_title";
    public const string KeyLangaugePopupPurchaseGemValue = "gem_purchase_success_value";
    public const string KeyLanguageFeedbackTitle = "feedback_title";
    public const string KeyLanguageRateDescription2 = "rate_description_2";
    public const string KeyLanguageLevelForCard = "card_level";
    public const string KeyCardCollection = "card_collection";
    public const string KeyCardReplaced = "card_replaced";
    public const string KeyCardToBeFound = "card_to_be_found";
    public const string KeyCardUnlockAt = "card_unlock_at";
    public const string KeyEmoteCollection = "emote_collection";
    public const string KeyEmoteReplaced = "emote_replaced";
    public const string KeyEmoteToBeFound = "emote_to_be_found";
    public const string KeyNewVersionAvailableTitle = "new_version_title";
    public const string KeyNewVersionAvailableDescription = "new_version_description";
    public const string KeyNewVersionUpdate = "button_update";
    public const string KeyHackDetectedTitle = "hack_detected_title";
    public const string KeyHackDetectedDescription = "hack_detected_description";
    public const string KeyBannedAccountTitle = "banned_account_title";
    public const string KeyBannedAccountDescription = "banned_account_description";

    public static string GetNameSceneMenu() => "Menu";

    public static string GetNameSceneGamePlay() => "Gameplay";

    /// <summary>MEC tag of the enemy AI turns.</summary>
    public static string GetTagGamePlan() => "GamePlan";

    /// <summary>MEC tag of the energy bar's floating animation.</summary>
    public static string GetTagFloatingEnergybar() => "FloatingEnergybar";

    private static float scaleTime = 1f;

    /// <summary>Battle speed factor (energy charge, reloads); raised in double-energy time.</summary>
    public static float GetScaleTime() => scaleTime;

    public static void SetScaleTime(float value)
    {
        scaleTime = value;
    }

    private const string KeyStatusCard = "status_card_";
    private const string KeyQuitBattle = "quit_battle";
    private const string KeyCallbackMenu = "callback_menu";
    private const string KeyCountBattleWinContinous = "count_battle_win_continous";
    private const string KeyStoreTimeBattle = "store_time_battle";

    /// <summary>1 while a card is new (not looked at yet), else 0.</summary>
    public static int GetStatusCard(int id) => PlayerPrefs.GetInt(KeyStatusCard + id, 0);

    public static void SetStatusCard(int id, int value)
    {
        PlayerPrefs.SetInt(KeyStatusCard + id, value);
    }

    public static void DeleteStatusCard(int id)
    {
        PlayerPrefs.DeleteKey(KeyStatusCard + id);
    }

    /// <summary>Language key of the server's message about a quit battle, shown in the menu; "" when none.</summary>
    public static string GetKeyQuitBattle() => PlayerPrefs.GetString(KeyQuitBattle, "");

    public static void SetKeyQuitBattle(string key)
    {
        PlayerPrefs.SetString(KeyQuitBattle, key);
    }

    public static void DeleteKeyQuitBattle()
    {
        PlayerPrefs.DeleteKey(KeyQuitBattle);
    }

    /// <summary>Where the menu goes when it opens after a battle: 0 nowhere, 1 the campaign map, 2 home.</summary>
    public static bool HasKeyCallbackMenu() => PlayerPrefs.HasKey(KeyCallbackMenu);

    public static int GetCallbackMenuInt() => PlayerPrefs.GetInt(KeyCallbackMenu, 0);

    public static void SetCallbackMenuInt(int value)
    {
        PlayerPrefs.SetInt(KeyCallbackMenu, value);
    }

    public static int GetCountBattleWinContinous() => PlayerPrefs.GetInt(KeyCountBattleWinContinous, 0);

    public static void SetCountBattleWinContinous(int value)
    {
        PlayerPrefs.SetInt(KeyCountBattleWinContinous, value);
    }

    /// <summary>Time an arena battle was paused (app in background); "" when none.</summary>
    public static string GetKeyStoreTimeBattle() => PlayerPrefs.GetString(KeyStoreTimeBattle, "");

    public static void SetKeyStoreTimeBattle(string time)
    {
        PlayerPrefs.SetString(KeyStoreTimeBattle, time);
    }

    public static void DeleteKeyStoreTimeBattle()
    {
        PlayerPrefs.DeleteKey(KeyStoreTimeBattle);
    }
}
