/*
 * Sends the game's analytics to Firebase from one static class. Each method builds an array of
 * named parameters and passes it, under a fixed event name, to FirebaseAnalytics.LogEvent. Event
 * names and parameter keys are private string constants grouped by feature, and those strings are
 * what reach the analytics data. Most methods forward their arguments unchanged. The in-app
 * purchase and consent methods instead read player state from UserDatabaseController at call time.
 * The loading-step methods share the static isFirstStart flag, which picks an ftue_ or a loading_
 * event name, and LogAppStart first waits for Firebase dependencies to become available.
 */
using Firebase.Analytics;
using System;
using UniRx.Async;
using UnityEngine;
namespace ELRERIA.Firebase
{
    /// <summary>
    /// Every member is static, so the class is used without an instance, and isFirstStart is its
    /// only non-constant field, shared by the whole process. Each method returns nothing. All
    /// except LogAppStart log synchronously on the calling thread. Methods in one family send the
    /// same set of keys: the campaign win, lose, draw, retry and quit events, for example, all
    /// carry the same 23 keys. That lets analytics compare them directly, so when one method's key
    /// list is edited, its siblings need the same edit.
    /// </summary>
    public class BeCastleAnalytics
    {
        #region SPLASH LOADING
        /// <summary>
        /// Picks the event family for the numbered loading-step methods: true sends the ftue_ names
        /// and false sends the loading_ names. It starts false, and no code in this class assigns
        /// it. A caller must set it before the first loading event, or a first launch is reported
        /// under the loading_ names. If it changes partway through a launch, that launch's steps
        /// are split across both families. LogAgree, LogDisAgree and the splash methods do not read
        /// it.
        /// </summary>
        public static bool isFirstStart = false;

        /// <summary>
        /// Splash events come as a first-launch set and a repeat-launch set. The set is chosen by
        /// which Log method the caller invokes, not by isFirstStart, so the two mechanisms are
        /// independent.
        /// </summary>
        private const string EVENT_FIRST_SPLASH_LOADING_OPEN = "first_splash_loading_open";
        private const string EVENT_FIRST_SPLASH_LOADING_SUCCESS = "first_splash_loading_success";
        private const string EVENT_FIRST_SPLASH_LOADING_FAIL = "first_splash_loading_fail";
        private const string EVENT_SPLASH_LOADING_OPEN = "splash_loading_open";
        private const string EVENT_SPLASH_LOADING_SUCCESS = "splash_loading_success";
        private const string EVENT_SPLASH_LOADING_FAIL = "splash_loading_fail";
        /// <summary>
        /// Sent only by LogUpdateNewVersion. It carries the arena code, the user id and the current
        /// data version, under the same current_data_version key that LogCheckVersionData uses.
        /// </summary>
        private const string EVENT_UPDATE_GAME = "update_game";
        /// <summary>
        /// The text of each key is what appears in the analytics data. Editing the string reports
        /// under a new key, kept apart from values already collected under the old one, so key
        /// strings should be treated as fixed once data exists.
        /// </summary>
        private const string PARAM_SPLASH_LOADING_WAITTING_TIME = "splash_loading_waitting_time";
        private const string PARAM_SPLASH_LOADING_DATA_VERSION = "splash_loading_data_version";
        /// <summary>
        /// Both status keys carry integer codes passed straight through from the splash fail
        /// methods. This class gives them no meaning, so their values are defined by the caller.
        /// </summary>
        private const string PARAM_SPLASH_LOADING_FIREBASE_STATUS = "splash_loading_firebase_status";
        private const string PARAM_SPLASH_LOADING_GAMESPARK_STATUS = "splash_loading_gamespark_status";
        #endregion
        #region ONBOARDING 
        /// <summary>
        /// Each tutorial event name is sent by exactly one tutorial method.
        /// EVENT_TUTORIAL_ENTER_NAME is the only one with a second use: LogTutorialDisplayName also
        /// uses it as a parameter key, so its string affects both the event and the key.
        /// </summary>
        private const string EVENT_TUTORIAL_START = "tutorial_start";
        private const string EVENT_TUTORIAL_DRAG_CARD = "tutorial_drag_card";
        private const string EVENT_TUTORIAL_BATTLE_RESULT = "tutorial_battle_result";
        private const string EVENT_TUTORIAL_RECEIVE_CHEST = "tutorial_receive_chest";
        private const string EVENT_TUTORIAL_OPEN_CHEST = "tutorial_open_chest";
        private const string EVENT_TUTORIAL_UPGRADE_CARD = "tutorial_upgrade_card";
        private const string EVENT_TUTORIAL_END = "tutorial_end";
        private const string EVENT_TUTORIAL_ENTER_NAME = "tutorial_enter_name";
        /// <summary>
        /// For these two constants the constant name and its string differ. LogTutorialCloseUpgrade
        /// reports under tutorial_close_upgrade and LogTutorialCloseCard under tutorial_back, and
        /// searches of the analytics data must use those strings.
        /// </summary>
        private const string EVENT_TUTORIAL_CLOSE_UPGRADE_CARD = "tutorial_close_upgrade";
        private const string EVENT_TUTORIAL_CLOSE_CARD = "tutorial_back";

        /// <summary>
        /// These keys are shared beyond the tutorial. card_id, mana and chest_type are also sent by
        /// the campaign, arena, chest, card and shop methods, so one key holds values from several
        /// event families.
        /// </summary>
        private const string PARAM_CARD_ID = "card_id";
        private const string PARAM_BATTLE_RESULT = "battle_result";
        private const string PARAM_MANA = "mana";
        private const string PARAM_CHEST_TYPE = "chest_type";
        #endregion
        #region CAMPAIGN
        /// <summary>
        /// Campaign event names. The five battle outcomes (win, lose, draw, retry, quit) are sent
        /// by separate methods with identical parameter lists, so these names are the only thing
        /// that tells those events apart.
        /// </summary>
        private const string EVENT_CAMPAIGN_START = "campaign_start";
        private const string EVENT_CAMPAIGN_PRE_BATTLE = "campaign_pre_battle";
        private const string EVENT_CAMPAIGN_DRAG_CARD = "campaign_drag_card";
        private const string EVENT_CAMPAIGN_BATTLE_WIN = "campaign_battle_win";
        private const string EVENT_CAMPAIGN_BATTLE_LOSE = "campaign_battle_lose";
        private const string EVENT_CAMPAIGN_BATTLE_DRAW = "campaign_battle_draw";
        private const string EVENT_CAMPAIGN_BATTLE_RETRY = "campaign_battle_retry";
        private const string EVENT_CAMPAIGN_BATTLE_QUIT = "campaign_battle_quit";
        private const string EVENT_CAMPAIGN_REWARD = "campaign_reward";
        private const string EVENT_CAMPAIGN_SFX_ON = "campaign_sfx_on";
        private const string EVENT_CAMPAIGN_SFX_OFF = "campaign_sfx_off";
        private const string EVENT_CAMPAIGN_MUSIC_ON = "campaign_music_on";
        private const string EVENT_CAMPAIGN_MUSIC_OFF = "campaign_music_off";

        /// <summary>
        /// Every method that sends this key fills it with PRE_LEVEL_NAME followed by a number,
        /// never with a bare number. Its values therefore always look like level_3, including in
        /// arena, shop, profile and purchase events, where the number comes from a map id.
        /// </summary>
        private const string PARAM_LEVEL_NAME = "level_name";
        private const string PARAM_DECK_NO = "deck_no";
        private const string PARAM_USER_COINS = "user_coins";
        private const string PARAM_USER_GEMS = "user_gems";
        private const string PARAM_USER_EXP = "user_exp";
        private const string PARAM_USER_TROPHIES = "user_trophies";
        private const string PARAM_NUMBER_CHEST_SLOT = "number_chest_slot";
        private const string PARAM_TOTAL_CARD_COMMON = "total_card_common";
        private const string PARAM_TOTAL_CARD_RARE = "total_card_rare";
        private const string PARAM_TOTAL_CARD_EPIC = "total_card_epic";
        private const string PARAM_TOTAL_CARD_LEGENDARY = "total_card_legendary";
        private const string PARAM_ARENA_CODE = "arena_code";
        /// <summary>
        /// Carries battle duration in the battle outcome events and waiting or matchmaking time in
        /// the arena match events. The value is forwarded without conversion, so a caller passing
        /// milliseconds would store milliseconds under a key that names seconds.
        /// </summary>
        private const string PARAM_ELAPSED_TIME_SEC = "elapsed_time_sec";
        /// <summary>
        /// Same text as PARAM_LOADING_USER_ID and as the literal in LogTutorialStart. All three
        /// therefore write to one key, user_id, and loading, tutorial and gameplay events can be
        /// joined on it.
        /// </summary>
        private const string PARAM_USER_ID = "user_id";
        /// <summary>
        /// Filled with an int by LogArenaBattleReconnect and LogArenaPause. Which value means a bot
        /// and which a player is decided by the callers, not here.
        /// </summary>
        private const string PARAM_ARENA_BOT_OR_PLAYER = "arena_bot_or_player";
        private const string PARAM_USER_SEGMENT = "user_segment";
        private const string PARAM_USER_HIGHEST_TROPHIES = "user_highest_trophies";
        private const string PARAM_USER_CROWNS = "user_crowns";
        private const string PARAM_USER_WINS = "user_wins";
        private const string PARAM_USER_LOSES = "user_loses";
        private const string PARAM_USER_DRAWS = "user_draws";
        private const string PARAM_USER_THREE_CROWN_WINS = "user_three_crown_wins";
        private const string PARAM_USER_LEVEL = "user_level";
        private const string PARAM_YOUR_SCORE = "your_score";
        private const string PARAM_OPPONENT_SCORE = "opponent_score";
        private const string PARAM_COINS = "coins";
        private const string PARAM_EXP = "exp";
        /// <summary>
        /// Prefix joined to a numeric id for level_name. With mapId 12, PRE_LEVEL_NAME + mapId
        /// gives "level_12". A negative id gives "level_-1", and 0 gives "level_0".
        /// </summary>
        private const string PRE_LEVEL_NAME = "level_";
        #endregion
        #region ARENA
        /// <summary>
        /// Matchmaking outcome events. Start carries only the arena code and trophies. Success adds
        /// opponent trophies. Fail, bot and cancel each add one elapsed time value.
        /// </summary>
        private const string EVENT_ARENA_MATCH_START = "arena_match_start";
        private const string EVENT_ARENA_MATCH_SUCCESS = "arena_match_success";
        private const string EVENT_ARENA_MATCH_FAIL = "arena_match_fail";
        private const string EVENT_ARENA_MATCH_BOT = "arena_match_bot";
        private const string EVENT_ARENA_MATCH_CANCLE = "arena_match_cancle";
        /// <summary>
        /// Only LogArenaMatchSuccess sends this key, since only a successful match has an opponent
        /// whose trophies can be reported.
        /// </summary>
        private const string PARAM_OPPONENT_TROPHIES = "opponent_trophies";

        /// <summary>
        /// In-battle arena events. Win, lose and draw take the same 23 parameters as the campaign
        /// outcomes, with level_name built from mapId instead of being the first key.
        /// </summary>
        private const string EVENT_ARENA_BATTLE_START = "arena_battle_start";
        private const string EVENT_ARENA_BATTLE_DRAG_CARD = "arena_battle_drag_card";
        private const string EVENT_ARENA_BATTLE_WIN = "arena_battle_win";
        private const string EVENT_ARENA_BATTLE_LOSE = "arena_battle_lose";
        private const string EVENT_ARENA_BATTLE_DRAW = "arena_battle_draw";
        private const string EVENT_ARENA_BATTLE_CHAT = "arena_battle_chat";
        private const string EVENT_ARENA_BATTLE_END_CHAT = "arena_battle_end_chat";
        private const string EVENT_ARENA_HIGH_LATENCY = "arena_high_latency";
        private const string EVENT_ARENA_RECONNECT = "arena_reconnect";
        private const string EVENT_ARENA_REWARD = "arena_reward";
        private const string EVENT_ARENA_REWARD_LOSE = "arena_reward_lose";

        /// <summary>
        /// emotion_id holds the emote picked in battle chat. time_left is sent only with the
        /// in-battle chat event, not with end-of-battle chat.
        /// </summary>
        private const string PARAM_EMOTION_ID = "emotion_id";
        private const string PARAM_TIME_LEFT = "time_left";
        private const string PARAM_LATENCY_VALUE = "latency_value";
        /// <summary>
        /// trophies carries the change reported by the reward events, while user_trophies carries
        /// the player's running total. Both keys can appear in analysis of the same battle, so they
        /// are kept apart.
        /// </summary>
        private const string PARAM_TROPHIES = "trophies";
        #endregion
        #region CHEST
        /// <summary>
        /// Chest lifecycle events: unlock, unlock with gems, wait and open. Each is sent by one
        /// method whose parameters match that step.
        /// </summary>
        private const string EVENT_CHEST_UNLOCK = "chest_unlock";
        private const string EVENT_CHEST_UNLOCK_GEM = "chest_unlock_gem";
        private const string EVENT_CHEST_WAIT = "chest_wait";
        private const string EVENT_CHEST_OPEN = "chest_open";

        /// <summary>
        /// The gem price of unlocking goes under gem_value, while gems received go under gems
        /// (PARAM_GEM). Spending and earning can therefore be queried separately even though both
        /// are gem amounts.
        /// </summary>
        private const string PARAM_GEM_UNLOCK_CHEST = "gem_value";
        /// <summary>
        /// Sent only by LogChestOpen, as a free string saying where the chest was opened. Callers
        /// define the values.
        /// </summary>
        private const string PARAM_LOCATION_CHEST = "location";
        private const string PARAM_GEM = "gems";
        #endregion
        #region CARD
        /// <summary>
        /// Card screen events. Found and not-found info differ in what they carry: the not-found
        /// event has no card level or card count, because the player does not own that card.
        /// </summary>
        private const string EVENT_CARD_OPEN = "card_open";
        private const string EVENT_CARD_UPGRADE = "card_upgrade";
        private const string EVENT_CARD_USE = "card_use";
        private const string EVENT_CARD_FOUND_INFO = "card_found_info";
        private const string EVENT_DECK_SELECT = "deck_select";
        private const string EVENT_CARD_NOT_FOUND_INFO = "card_not_found_info";

        private const string PARAM_CARD_LEVEL = "card_level";
        private const string PARAM_CARD_NUMBER = "card_number";
        /// <summary>
        /// The deck-change event sends the card added and the card removed under separate keys, so
        /// one event records a whole swap.
        /// </summary>
        private const string PARAM_CARD_ID_USE = "card_id_use";
        private const string PARAM_CARD_ID_REMOVE = "card_id_remove";

        #endregion
        #region SHOP
        /// <summary>
        /// Shop event names. Each pack type has click, buy success and buy fail events. Within a
        /// pack type the three methods send the same parameters and differ only in which of these
        /// names they pass.
        /// </summary>
        private const string EVENT_SHOP_OPEN = "shop_open";
        private const string EVENT_SHOP_OFFER_CLICK = "shop_offer_click";
        private const string EVENT_SHOP_OFFER_BUY_SUCCESS = "shop_offer_buy_success";
        private const string EVENT_SHOP_OFFER_BUY_FAIL = "shop_offer_buy_fail";
        private const string EVENT_SHOP_PACK_CARD_CLICK = "shop_pack_card_click";
        private const string EVENT_SHOP_PACK_CARD_BUY_SUCCESS = "shop_pack_card_buy_success";
        private const string EVENT_SHOP_PACK_CARD_BUY_FAIL = "shop_pack_card_buy_fail";
        private const string EVENT_SHOP_PACK_CHEST_CLICK = "shop_pack_chest_click";
        private const string EVENT_SHOP_PACK_CHEST_BUY_SUCCESS = "shop_pack_chest_buy_success";
        private const string EVENT_SHOP_PACK_CHEST_BUY_FAIL = "shop_pack_chest_buy_fail";
        private const string EVENT_SHOP_PACK_GEM_CLICK = "shop_pack_gem_click";
        private const string EVENT_SHOP_PACK_GEM_BUY_SUCCESS = "shop_pack_gem_buy_success";
        private const string EVENT_SHOP_PACK_GEM_BUY_FAIL = "shop_pack_gem_buy_fail";
        private const string EVENT_SHOP_PACK_COINS_CLICK = "shop_pack_coins_click";
        private const string EVENT_SHOP_PACK_COINS_BUY_SUCCESS = "shop_pack_coins_buy_success";
        private const string EVENT_SHOP_PACK_COINS_BUY_FAIL = "shop_pack_coins_buy_fail";
        private const string EVENT_SHOP_OPEN_COINS = "shop_open_coins";
        private const string EVENT_SHOP_OPEN_GEMS = "shop_open_gems";
        /// <summary>
        /// The iap_ events are sent by the LogIap methods, which take only a sku string. They read
        /// the rest of the player state themselves at call time.
        /// </summary>
        private const string EVENT_SHOP_IAP_CLICK = "iap_click";
        private const string EVENT_SHOP_IAP_OPEN = "iap_open";
        private const string EVENT_SHOP_IAP_SUCCESS = "iap_success";
        private const string EVENT_SHOP_IAP_FAIL = "iap_fail";
        private const string EVENT_SHOP_IAP_REWARD = "iap_reward";


        private const string PARAM_OFFER_NAME = "offer_name";
        private const string PARAM_OFFER_CHEST_TYPE = "offer_chest_type";
        private const string PARAM_OFFER_GEMS = "offer_gems";
        private const string PARAM_OFFER_COINS = "offer_coins";
        private const string PARAM_OFFER_CARDS = "offer_cards";
        /// <summary>
        /// Sent as a long, unlike the other numeric keys, because the pack card methods take
        /// cardTimeLeft as a long.
        /// </summary>
        private const string PARAM_CARD_TIME_LEFT = "card_time_left";
        private const string PARAM_CARD_TYPE = "card_type";
        private const string PARAM_CARD_COINS = "card_coins";
        private const string PARAM_CHEST_GEMS = "chest_gems";
        /// <summary>
        /// Gem pack keys. gem_sku_id identifies the store product, gem_amount is the number of gems
        /// in the pack, and country comes from the caller as a string.
        /// </summary>
        private const string PARAM_GEM_NAME = "gem_name";
        private const string PARAM_GEM_SKU_ID = "gem_sku_id";
        private const string PARAM_GEM_AMOUNT = "gem_amount";
        private const string PARAM_COUNTRY = "country";
        private const string PARAM_COIN_NAME = "coin_name";
        private const string PARAM_COIN_GEMS = "coin_gems";
        private const string PARAM_COIN_AMOUNT = "coin_amount";
        /// <summary>
        /// sku_id is filled from the sku argument of the IAP methods. os is a fixed string in those
        /// methods and a caller-supplied string in the reward methods.
        /// </summary>
        private const string PARAM_SKU_ID = "sku_id";
        private const string PARAM_OS = "os";

        #endregion
        #region SETTING
        /// <summary>
        /// Settings event names. Each is sent with only the arena code and user id, except the two
        /// language events, which add language codes.
        /// </summary>
        private const string EVENT_SETTING_OPEN = "setting_open";
        private const string EVENT_SETTING_SFX_ON = "setting_sfx_on";
        private const string EVENT_SETTING_SFX_OFF = "setting_sfx_off";
        private const string EVENT_SETTING_MUSIC_ON = "setting_music_on";
        private const string EVENT_SETTING_MUSIC_OFF = "setting_music_off";
        private const string EVENT_SETTING_LANGUAGE_OPEN = "setting_language_open";
        private const string EVENT_SETTING_LANGUAGE_CHANGE = "setting_language_change";
        private const string EVENT_SETTING_GOOGLE_CONNECT_OPEN = "setting_google_connect_open";
        private const string EVENT_SETTING_GOOGLE_CONNECT_SUCCESS = "setting_google_connect_success";
        private const string EVENT_SETTING_GOOGLE_CONNECT_FAIL = "setting_google_connect_fail";
        private const string EVENT_SETTING_FACEBOOK_CONNECT_OPEN = "setting_facebook_connect_open";
        private const string EVENT_SETTING_FACEBOOK_CONNECT_SUCCESS = "setting_facebook_connect_success";
        private const string EVENT_SETTING_FACEBOOK_CONNECT_FAIL = "setting_facebook_connect_fail";
        private const string EVENT_SETTING_FEEDBACK_OPEN = "setting_feedback_open";
        private const string EVENT_SETTING_FEEDBACK_TYPE = "setting_feedback_type";
        private const string EVENT_SETTING_FEEDBACK_SEND = "setting_feedback_send";
        private const string EVENT_SETTING_ACHIEVEMENT_OPEN = "setting_achievement_open";
        /// <summary>
        /// In LogSettingChangeLanguage, current_language_code takes the currentLanguageCode
        /// argument and language_code takes newLanguageCode. LogSettingOpenLanguage sends only the
        /// first.
        /// </summary>
        private const string PARAM_CURRENT_LANGUAGE_CODE = "current_language_code";
        private const string PARAM_LANGUAGE_CODE = "language_code";
        #endregion
        #region REVIEW
        private const string EVENT_REVIEW_OPEN = "review_open";
        private const string EVENT_REVIEW_RATE = "review_rate";
        /// <summary>
        /// The constant name and its string differ: LogReviewFeedbackOpen reports under
        /// review_open_feedback.
        /// </summary>
        private const string EVENT_REVIEW_FEEDBACK_OPEN = "review_open_feedback";
        private const string EVENT_REVIEW_FEEDBACK_CLOSE = "review_feedback_close";
        private const string EVENT_REVIEW_FEEDBACK_SEND = "review_feedback_send";
        private const string EVENT_REVIEW_STORE_OPEN = "review_store_open";

        /// <summary>
        /// rate_value holds the star value passed to LogReviewRate. feed_back_message holds the
        /// feedback text passed to LogReviewFeedbackSend, unchanged.
        /// </summary>
        private const string PARAM_RATE_VALUE = "rate_value";
        private const string PARAM_FEED_BACK_MESSAGE = "feed_back_message";
        #endregion
        #region PROFILE

        private const string EVENT_PROFILE_DISPLAY_NAME_OPEN = "profile_display_name_open";
        private const string EVENT_PROFILE_DISPLAY_NAME_TYPE = "profile_display_name_type\t";
        private const string EVENT_PROFILE_DISPLAY_NAME_SUCCESS = "profile_display_name_success";
        private const string EVENT_PROFILE_DISPLAY_NAME_FAIL = "profile_display_name_fail";
        private const string EVENT_PROFILE_LEVEL_UP = "profile_level_up";
        private const string EVENT_PROFILE_ARENA_UP = "profile_arena_up";
        private const string EVENT_PROFILE_ARENA_DOWN = "profile_arena_down";
        private const string EVENT_PROFILE_INVITE_CODE_OPEN = "profile_invite_code_open";
        #endregion
        #region ERROR
        /// <summary>
        /// The only event in the error group. LogArenaPause sends it with the same keys as the
        /// arena reconnect event.
        /// </summary>
        private const string EVENT_EXCEPTION_ARENA_PAUSE = "exception_arena_pause";
        #endregion
        #region SCREEN NAME
        /// <summary>
        /// Despite the PARAM_ prefix, these strings are screen names given to
        /// FirebaseAnalytics.SetCurrentScreen, not parameter keys for LogEvent.
        /// </summary>
        private const string PARAM_SCREEN_NAME_LOADING = "loading_screen";
        private const string PARAM_SCREEN_NAME_HOME = "home_screen";
        private const string PARAM_SCREEN_NAME_CAMPAIGN = "campaign_screen";
        private const string PARAM_SCREEN_NAME_ARENA = "arena_screen";
        private const string PARAM_SCREEN_NAME_SHOP = "shop_screen";
        private const string PARAM_SCREEN_NAME_RANK = "rank_screen";
        /// <summary>
        /// Passed as the screen class for every screen, so only the screen name distinguishes one
        /// screen from another in the analytics data.
        /// </summary>
        private const string SCREEN_CLASS = "MessagingUnityPlayerActivity";

        #endregion
        #region LOADING & AUTHEN
        /// <summary>
        /// Keys for the loading and authentication steps. Several loading methods fill app_version
        /// from Application.version on their own, so callers do not pass it. LogCheckVersionActive
        /// is the exception and takes the version as an argument.
        /// </summary>
        private const string PARAM_LOADING_APP_VERSION = "app_version";
        private const string PARAM_LOADING_INTERNET_RESULT = "internet_result";
        private const string PARAM_LOADING_STATE = "state";
        private const string PARAM_LOADING_DEVICE = "device";
        private const string PARAM_LOADING_APP_CODE = "app_code";
        private const string PARAM_LOADING_OS_NAME = "os_name";
        private const string PARAM_LOADING_OS_VERSION = "os_version";
        private const string PARAM_LOADING_USER_ID = "user_id";
        private const string PARAM_LOADING_ERROR = "error";
        private const string PARAM_LOADING_IS_ACTIVE = "is_active";

        /// <summary>
        /// Version and maintenance keys. app_version_return and force_update come from the version
        /// check, is_maintain and time from the maintenance check, and the data version keys and
        /// is_update from the data check.
        /// </summary>
        private const string PARAM_LOADING_APP_VERSION_RETURN = "app_version_return";
        private const string PARAM_LOADING_FORCE_UPDATE = "force_update";
        private const string PARAM_LOADING_IS_MAINTAIN = "is_maintain";
        private const string PARAM_LOADING_TIME = "time";
        private const string PARAM_LOADING_CURRENT_DATA_VERSION = "current_data_version";
        private const string PARAM_LOADING_NEW_DATA_VERSION = "new_data_version";
        private const string PARAM_LOADING_IS_UPDATE = "is_update";

        private const string PARAM_LOADING_SIZE = "size";

        /// <summary>
        /// Each numbered ftue_ event has a loading_ twin with the same number and suffix. The
        /// loading methods choose one of each pair by isFirstStart, so adding a step means adding
        /// both strings and the matching if/else in a new method.
        /// </summary>
        private const string EVENT_FTUE_1_APP_START = "ftue_1_app_start";
        private const string EVENT_FTUE_2_CHECK_INTERNET = "ftue_2_check_internet";
        private const string EVENT_FTUE_3_CONNECT_SERVER = "ftue_3_connect_server";
        private const string EVENT_FTUE_4_CONNECT_SERVER_SUCCESS = "ftue_4_connect_server_success";
        private const string EVENT_FTUE_5_CONNECT_SERVER_FAIL = "ftue_5_connect_server_fail";
        private const string EVENT_FTUE_6_AUTH = "ftue_6_auth";
        private const string EVENT_FTUE_7_AUTH_SUCCESS = "ftue_7_auth_success";
        private const string EVENT_FTUE_8_AUTH_FAIL = "ftue_8_auth_fail";
        private const string EVENT_FTUE_9_CHECK_VERSION_ACTIVE = "ftue_9_check_version_active";
        private const string EVENT_FTUE_10_CHECK_MAINTAIN = "ftue_10_check_maintain";
        private const string EVENT_FTUE_11_CHECK_VERSION_DATA = "ftue_11_check_version_data";
        private const string EVENT_FTUE_12_DOWNLOAD_START = "ftue_12_download_start";
        private const string EVENT_FTUE_13_DOWNLOAD_SUCCESS = "ftue_13_download_success";
        private const string EVENT_FTUE_14_DOWNLOAD_FAIL = "ftue_14_download_fail";
        private const string EVENT_LOADING_1_APP_START = "loading_1_app_start";
        private const string EVENT_LOADING_2_CHECK_INTERNET = "loading_2_check_internet";
        private const string EVENT_LOADING_3_CONNECT_SERVER = "loading_3_connect_server";
        private const string EVENT_LOADING_4_CONNECT_SERVER_SUCCESS = "loading_4_connect_server_success";
        private const string EVENT_LOADING_5_CONNECT_SERVER_FAIL = "loading_5_connect_server_fail";
        private const string EVENT_LOADING_6_AUTH = "loading_6_auth";
        private const string EVENT_LOADING_7_AUTH_SUCCESS = "loading_7_auth_success";
        private const string EVENT_LOADING_8_AUTH_FAIL = "loading_8_auth_fail";
        private const string EVENT_LOADING_9_CHECK_VERSION_ACTIVE = "loading_9_check_version_active";
        private const string EVENT_LOADING_10_CHECK_MAINTAIN = "loading_10_check_maintain";
        private const string EVENT_LOADING_11_CHECK_VERSION_DATA = "loading_11_check_version_data";
        private const string EVENT_LOADING_12_DOWNLOAD_START = "loading_12_download_start";
        private const string EVENT_LOADING_13_DOWNLOAD_SUCCESS = "loading_13_download_success";
        private const string EVENT_LOADING_14_DOWNLOAD_FAIL = "loading_14_download_fail";

        /// <summary>
        /// Despite the PARAM_ prefix, LogAgree and LogDisAgree send these two strings as event
        /// names. They are sent the same way whether or not isFirstStart is set.
        /// </summary>
        private const string PARAM_LOADING_FTUE_20_AGREE = "ftue_20_agree";
        private const string PARAM_LOADING_FTUE_21_DISAGREE = "ftue_21_disagree";


        #endregion
        #region REWARD COIN
        /// <summary>
        /// Reward event names. reward_receive is shared by three methods (gems, coins, chest
        /// contents), which are told apart by reward_type and by which amount keys are present.
        /// </summary>
        private const string EVENT_REWARD_OPEN = "reward_open";
        private const string EVENT_REWARD_FREE_CHEST = "reward_free_chest";
        private const string EVENT_REWARD_RECEIVE = "reward_receive";
        private const string EVENT_REWARD_AD_PROMPT = "reward_ad_prompt";
        private const string EVENT_REWARD_AD_REWARD = "reward_ad_reward";
        private const string EVENT_REWARD_AD_FAIL = "reward_ad_fail";

        /// <summary>
        /// ad_unit_id is sent by the ad prompt, done and fail methods to identify the ad placement
        /// used.
        /// </summary>
        private const string PARAM_AD_UNIT_ID = "ad_unit_id";
        private const string PARAM_REWARD_TYPE = "reward_type";
        /// <summary>
        /// The numbered keys map to rarities: card1 is common, card2 is rare and card3 is epic, for
        /// both ids and counts. LogRewardReciveChest sends no legendary pair.
        /// </summary>
        private const string PARAM_CARD_COMMON_ID = "card1_id";
        private const string PARAM_CARD_RARE_ID = "card2_id";
        private const string PARAM_CARD_EPIC_ID = "card3_id";
        private const string PARAM_CARD_COMMON_NUMBER = "card1_number";
        private const string PARAM_CARD_RARE_NUMBER = "card2_number";
        private const string PARAM_CARD_EPIC_NUMBER = "card3_number";

        #endregion
        /// <summary>
        /// Logs the first-launch splash opening with no parameters. The event name alone carries
        /// the information.
        /// </summary>
        public static void LogFirstSplashOpen()
        {            
            FirebaseAnalytics.LogEvent(EVENT_FIRST_SPLASH_LOADING_OPEN);
        }

        /// <summary>
        /// Logs a successful first-launch splash with the waiting time and the data version string.
        /// The int overload of Parameter stores waitingTime as an integer value, not as text.
        /// </summary>
        public static void LogFirstSplashSuccess(int waitingTime, string dataVersion)
        {
            // Each method builds a new array on every call, and nothing is cached between calls,
            // so concurrent calls do not share parameter state.
            var parameter = new Parameter[] {
                new Parameter(PARAM_SPLASH_LOADING_WAITTING_TIME, waitingTime),
                new Parameter(PARAM_SPLASH_LOADING_DATA_VERSION, dataVersion)
                 };
            FirebaseAnalytics.LogEvent(EVENT_FIRST_SPLASH_LOADING_SUCCESS, parameter);
        }

        /// <summary>
        /// The failure variant adds two integer status codes to the success keys, so failures can
        /// be filtered by which status was reported.
        /// </summary>
        public static void LogFirstSplashFaild(int waitingTime, string dataVersion, int firebaseStatus, int gameSparkStatus)
        {
            var parameter = new Parameter[] {
                 new Parameter(PARAM_SPLASH_LOADING_WAITTING_TIME, waitingTime),
                 new Parameter(PARAM_SPLASH_LOADING_DATA_VERSION, dataVersion),
                 new Parameter(PARAM_SPLASH_LOADING_FIREBASE_STATUS, firebaseStatus),
                 new Parameter(PARAM_SPLASH_LOADING_GAMESPARK_STATUS, gameSparkStatus)
                 };
            FirebaseAnalytics.LogEvent(EVENT_FIRST_SPLASH_LOADING_FAIL, parameter);
        }

        /// <summary>
        /// Repeat-launch counterpart of LogFirstSplashOpen. The caller picks this method or the
        /// first-launch one; this class does not choose between them.
        /// </summary>
        public static void LogSplashOpen()
        {
            FirebaseAnalytics.LogEvent(EVENT_SPLASH_LOADING_OPEN);
        }

        /// <summary>
        /// Same keys as LogFirstSplashSuccess under the repeat-launch event name, so first and
        /// later launches can be compared on waiting time.
        /// </summary>
        public static void LogSplashSuccess(int waitingTime, string dataVersion)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_SPLASH_LOADING_WAITTING_TIME, waitingTime),
                new Parameter(PARAM_SPLASH_LOADING_DATA_VERSION, dataVersion)
                 };
            FirebaseAnalytics.LogEvent(EVENT_SPLASH_LOADING_SUCCESS, parameter);
        }

        /// <summary>
        /// Same four keys as LogFirstSplashFaild, sent under splash_loading_fail.
        /// </summary>
        public static void LogSplashFaild(int waitingTime, string dataVersion, int firebaseStatus, int gameSparkStatus)
        {
            var parameter = new Parameter[] {
                 new Parameter(PARAM_SPLASH_LOADING_WAITTING_TIME, waitingTime),
                 new Parameter(PARAM_SPLASH_LOADING_DATA_VERSION, dataVersion),
                 new Parameter(PARAM_SPLASH_LOADING_FIREBASE_STATUS, firebaseStatus),
                 new Parameter(PARAM_SPLASH_LOADING_GAMESPARK_STATUS, gameSparkStatus)
                 };
            FirebaseAnalytics.LogEvent(EVENT_SPLASH_LOADING_FAIL, parameter);
        }

        /// <summary>
        /// Logs a version update with arena code, user id and the current data version string. It
        /// shares current_data_version with LogCheckVersionData, so both can be read on one key.
        /// </summary>
        public static void LogUpdateNewVersion(string arenaCode, int userId, string currentVersion)
        {
            var parameter = new Parameter[] {
                 new Parameter(PARAM_ARENA_CODE, arenaCode),
                 new Parameter(PARAM_USER_ID, userId),
                 new Parameter(PARAM_LOADING_CURRENT_DATA_VERSION, currentVersion)
                 };
            FirebaseAnalytics.LogEvent(EVENT_UPDATE_GAME, parameter);
        }

        //#ONBOARDING

        public static void LogTutorialStart(int userId)
        {
            // Uses the literal "user_id", which matches PARAM_USER_ID, so this event lands on the
            // same key as the other tutorial events.
            var parameter = new Parameter[] {
                new Parameter("user_id",userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_START, parameter);
        }

        /// <summary>
        /// Logs a tutorial card drag with the card id, the player's mana at that moment and the
        /// user id.
        /// </summary>
        public static void LogTutorialDragCard(int cardId, int currentUserMana, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CARD_ID, cardId),
                new Parameter(PARAM_MANA , currentUserMana),
                new Parameter(PARAM_USER_ID, userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_DRAG_CARD, parameter);
        }

        /// <summary>
        /// Logs the tutorial battle outcome. result and typeChest are sent as given, with exps and
        /// coins as integers. The trailing comma in the initializer is allowed by C# and adds no
        /// element.
        /// </summary>
        public static void LogTutorialBattleResult(string result, int userId, int exps, int coins,string typeChest)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_BATTLE_RESULT, result),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_EXP, exps),
                new Parameter(PARAM_COINS, coins),
                new Parameter(PARAM_CHEST_TYPE, typeChest),
             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_BATTLE_RESULT, parameter);
        }

        /// <summary>
        /// Logs receiving a chest during the tutorial, with the chest type string and the user id.
        /// </summary>
        public static void LogTutorialReceiveChest(string chestType, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CHEST_TYPE, chestType),
                new Parameter(PARAM_USER_ID, userId)
                 };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_RECEIVE_CHEST, parameter);
        }

        /// <summary>
        /// Logs tutorial chest contents: coins, gems and total cards for each of the four rarities.
        /// </summary>
        public static void LogTutorialOpenChest(string chestType, int userId, int coins, int gems, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary)
        {
            var parameter = new Parameter[] {
                 new Parameter(PARAM_CHEST_TYPE, chestType),
                 new Parameter(PARAM_USER_ID,userId),
                 new Parameter(PARAM_CHEST_TYPE, chestType),
                 new Parameter(PARAM_COINS,coins),
                 new Parameter(PARAM_GEM,gems),
                 new Parameter(PARAM_TOTAL_CARD_COMMON,totalCardCommon),
                 new Parameter(PARAM_TOTAL_CARD_RARE,totalCardRare),
                 new Parameter(PARAM_TOTAL_CARD_EPIC,totalCardEpic),
                 new Parameter(PARAM_TOTAL_CARD_LEGENDARY,totalCardLegendary)

             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_OPEN_CHEST, parameter);
        }

        /// <summary>
        /// Logs a tutorial card upgrade, sending the same two keys as LogTutorialCloseUpgrade so
        /// the two steps can be matched by card_id.
        /// </summary>
        public static void LogTutorialUpgradeCard(int cardId, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CARD_ID, cardId),
                new Parameter(PARAM_USER_ID, userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_UPGRADE_CARD, parameter);
        }

        public static void LogTutorialCloseUpgrade(int cardId, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CARD_ID, cardId),
                new Parameter(PARAM_USER_ID, userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_CLOSE_UPGRADE_CARD, parameter);
        }

        /// <summary>
        /// Tutorial close and end events carry only the user id.
        /// </summary>
        public static void LogTutorialCloseCard(int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_USER_ID, userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_CLOSE_CARD, parameter);
        }

        public static void LogTutorialEnd(int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_USER_ID, userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_END, parameter);
        }

        /// <summary>
        /// Sends the entered display name under the key tutorial_enter_name, the same string as the
        /// event name. Editing EVENT_TUTORIAL_ENTER_NAME therefore renames both the event and the
        /// parameter key.
        /// </summary>
        public static void LogTutorialDisplayName(int userId, string displayName)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(EVENT_TUTORIAL_ENTER_NAME,displayName)
             };
            FirebaseAnalytics.LogEvent(EVENT_TUTORIAL_ENTER_NAME, parameter);
        }

        //#CAMPAIN
        public static void LogCampaignStart(int idLevel)
        {
            // level_name is the only parameter. With idLevel 3 it is "level_3".
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME + idLevel),
             };
            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_START, parameter);
        }


        /// <summary>
        /// Logs the pre-battle step with the level name from mapId and the chosen deck id under
        /// deck_no, the key LogDeckSelect also uses.
        /// </summary>
        public static void LogCampaignPreBattle(int mapId, int battleDeckId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME + mapId),
                new Parameter(PARAM_DECK_NO, battleDeckId)
             };
            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_PRE_BATTLE, parameter);
        }

        /// <summary>
        /// Same card and mana keys as the tutorial and arena drag events. The campaign event adds
        /// level_name, which shows where the card was played.
        /// </summary>
        public static void LogCampaignDragCard(int mapId, int cardId, int currentUserMana)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_CARD_ID, cardId),
                new Parameter(PARAM_MANA, currentUserMana),
             };

            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_DRAG_CARD, parameter);
        }

        /// <summary>
        /// Takes 23 values and sends each under its own key. The battle fields are durationBattle
        /// (sent as elapsed_time_sec), yourScore and opponentScore. The player snapshot covers
        /// coins, gems, exp, trophies, chest slots, card totals by rarity, segment, highest
        /// trophies, crowns, win, loss and draw counts, three-crown wins and level. Arguments pass
        /// through unvalidated, so a caller that swaps two int arguments of this long list sends
        /// them under the wrong keys with no error.
        /// </summary>
        public static void LogCampaignBattleWin(int mapId, int userCoin, int userGem, int userExp, int userTrophies, int numberChestSlot
            , int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string arenaCode, int durationBattle, int userId, string userSegement, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int totalUserThreeCrownsWin, int userLevel, int yourScore, int opponentScore)
        {
            // The campaign outcomes put level_name first and arena_code in the middle. The arena
            // outcomes reverse this, but both send the same 23 keys.
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoin),
                new Parameter(PARAM_USER_GEMS, userGem),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationBattle),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_USER_SEGMENT, userSegement),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, totalUserThreeCrownsWin),
                new Parameter(PARAM_USER_LEVEL, userLevel),
                new Parameter(PARAM_YOUR_SCORE, yourScore),
                new Parameter(PARAM_OPPONENT_SCORE, opponentScore)

             };

            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_BATTLE_WIN, parameter);
        }

        /// <summary>
        /// Identical to LogCampaignBattleWin in parameters and order. Only the event name,
        /// campaign_battle_lose, differs.
        /// </summary>
        public static void LogCampaignBattleLose(int mapId, int userCoin, int userGem, int userExp, int userTrophies, int numberChestSlot
            , int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string arenaCode, int durationBattle, int userId, string userSegement, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int totalUserThreeCrownsWin, int userLevel, int yourScore, int opponentScore)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoin),
                new Parameter(PARAM_USER_GEMS, userGem),                
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationBattle),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_USER_SEGMENT, userSegement),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, totalUserThreeCrownsWin),
                new Parameter(PARAM_USER_LEVEL, userLevel),
                new Parameter(PARAM_YOUR_SCORE, yourScore),
                new Parameter(PARAM_OPPONENT_SCORE, opponentScore)
             };

            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_BATTLE_LOSE, parameter);
        }

        /// <summary>
        /// Identical to the win and lose methods except for the event name, campaign_battle_draw.
        /// </summary>
        public static void LogCampaignBattleDraw(int mapId, int userCoin, int userGem, int userExp, int userTrophies, int numberChestSlot
            , int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string arenaCode, int durationBattle, int userId, string userSegement, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int totalUserThreeCrownsWin, int userLevel, int yourScore, int opponentScore)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoin),
                new Parameter(PARAM_USER_GEMS, userGem),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationBattle),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_USER_SEGMENT, userSegement),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, totalUserThreeCrownsWin),
                new Parameter(PARAM_USER_LEVEL, userLevel),
                new Parameter(PARAM_YOUR_SCORE, yourScore),
                new Parameter(PARAM_OPPONENT_SCORE, opponentScore)
             };

            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_BATTLE_DRAW, parameter);
        }

        /// <summary>
        /// Same 23 keys as the outcome methods, sent when the player retries. elapsed_time_sec then
        /// holds whatever duration the caller passes for the abandoned attempt.
        /// </summary>
        public static void LogCampaignBattleRetry(int mapId, int userCoin, int userGem, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string arenaCode, int durationBattle, int userId, string userSegement, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int totalUserThreeCrownsWin, int userLevel, int yourScore, int opponentScore)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoin),
                new Parameter(PARAM_USER_GEMS, userGem),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationBattle),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_USER_SEGMENT, userSegement),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, totalUserThreeCrownsWin),
                new Parameter(PARAM_USER_LEVEL, userLevel),
                new Parameter(PARAM_YOUR_SCORE, yourScore),
                new Parameter(PARAM_OPPONENT_SCORE, opponentScore)

             };

            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_BATTLE_RETRY, parameter);
        }

        /// <summary>
        /// Same 23 keys again, sent under campaign_battle_quit.
        /// </summary>
        public static void LogCampaignBattleQuit(int mapId, int userCoin, int userGem, int userExp, int userTrophies, int numberChestSlot
            , int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string arenaCode, int durationBattle, int userId, string userSegement, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int totalUserThreeCrownsWin, int userLevel, int yourScore, int opponentScore)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoin),
                new Parameter(PARAM_USER_GEMS, userGem),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationBattle),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_USER_SEGMENT, userSegement),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, totalUserThreeCrownsWin),
                new Parameter(PARAM_USER_LEVEL, userLevel),
                new Parameter(PARAM_YOUR_SCORE, yourScore),
                new Parameter(PARAM_OPPONENT_SCORE, opponentScore)

             };
            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_BATTLE_QUIT, parameter);
        }

        /// <summary>
        /// Logs a campaign reward with the level name, chest type, and coins and exp under the
        /// shared coins and exp keys that the arena and tutorial rewards also use.
        /// </summary>
        public static void LogCampaignReward(int mapId, string chestType, int coin, int exp)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_CHEST_TYPE, chestType),
                new Parameter(PARAM_COINS, coin),
                new Parameter(PARAM_EXP, exp),
             };
            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_REWARD, parameter);
        }

        /// <summary>
        /// The four campaign sound toggles send the same two keys and differ only by event name.
        /// The settings toggles use separate setting_ events.
        /// </summary>
        public static void LogCampaignSoundEffectOn(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_SFX_ON, parameter);
        }

        public static void LogCampaignSoundEffectOff(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_SFX_OFF, parameter);
        }

        public static void LogCampaignMusicOn(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId)

             };
            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_MUSIC_ON, parameter);
        }

        public static void LogCampaignMusicOff(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_CAMPAIGN_MUSIC_OFF, parameter);

        }

        //#ARENA
        public static void LogArenaMatchStart(string arenaCode, int userTrophies)
        {
            // Logs the start of matchmaking with the arena code and the player's trophies before
            // any opponent is known.
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_TROPHIES , userTrophies)
             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_MATCH_START, parameter);

        }
        /// <summary>
        /// waitingTime goes under elapsed_time_sec, the same key used for battle duration
        /// elsewhere, so the event name is needed to read the value correctly.
        /// </summary>
        public static void LogArenaMatchSuccess(string arenaCode, int userTrophies, int opponentTrophies, int waitingTime)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_OPPONENT_TROPHIES, opponentTrophies),
                new Parameter(PARAM_ELAPSED_TIME_SEC, waitingTime)

                 };
            FirebaseAnalytics.LogEvent(EVENT_ARENA_MATCH_SUCCESS, parameter);

        }
        /// <summary>
        /// The failure duration also goes under elapsed_time_sec.
        /// </summary>
        public static void LogArenaMatchFaild(string arenaCode, int userTrophies, int durationMatchFaild)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationMatchFaild)
             };
            FirebaseAnalytics.LogEvent(EVENT_ARENA_MATCH_FAIL, parameter);

        }
        /// <summary>
        /// Logs a match against a bot. durationMatchSuccess is the time before the bot match and
        /// goes under elapsed_time_sec.
        /// </summary>
        public static void LogArenaMatchBot(string arenaCode, int userTrophies, int durationMatchSuccess)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationMatchSuccess)
             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_MATCH_BOT, parameter);

        }

        /// <summary>
        /// Cancelling matchmaking sends the same three keys as a failed match, under its own event
        /// name.
        /// </summary>
        public static void LogArenaMatchCancle(string arenaCode, int userTrophies, int waitingTime)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_ELAPSED_TIME_SEC, waitingTime)
             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_MATCH_CANCLE, parameter);

        }

        /// <summary>
        /// The battle start event carries only the arena code. Player state is sent with the
        /// outcome events instead.
        /// </summary>
        public static void LogArenaBattleStart(string arenaCode)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode)
             };
            FirebaseAnalytics.LogEvent(EVENT_ARENA_BATTLE_START, parameter);
        }
        /// <summary>
        /// Same keys as the campaign drag event, except that arena_code takes the place of
        /// level_name.
        /// </summary>
        public static void LogArenaBattleDragCard(string arenaCode, int cardId, int currentUserMana)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_CARD_ID, cardId),
                new Parameter(PARAM_MANA, currentUserMana),

             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_BATTLE_DRAG_CARD, parameter);
        }

        /// <summary>
        /// Same 23 keys as the campaign outcomes, but mapId is turned into level_name, for example
        /// "level_5", while arenaCode comes first.
        /// </summary>
        public static void LogArenaBattleWin(string arenaCode, int userCoin, int userGem, int userExp, int userTrophies, int numberChestSlot
            , int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, int mapId, int durationBattle
            , int userId, string userSegement, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int totalUserThreeCrownsWin, int userLevel, int yourScore, int opponentScore)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_COINS, userCoin),
                new Parameter(PARAM_USER_GEMS, userGem),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationBattle),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_USER_SEGMENT, userSegement),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, totalUserThreeCrownsWin),
                new Parameter(PARAM_USER_LEVEL, userLevel),
                new Parameter(PARAM_YOUR_SCORE, yourScore),
                new Parameter(PARAM_OPPONENT_SCORE, opponentScore)

             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_BATTLE_WIN, parameter);
        }

        /// <summary>
        /// Identical parameters to LogArenaBattleWin, under arena_battle_lose.
        /// </summary>
        public static void LogArenaBattleLose(string arenaCode, int userCoin, int userGem, int userExp, int userTrophies, int numberChestSlot
            , int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, int mapId, int durationBattle
            , int userId, string userSegement, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int totalUserThreeCrownsWin, int userLevel, int yourScore, int opponentScore)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_COINS, userCoin),
                new Parameter(PARAM_USER_GEMS, userGem),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationBattle),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_USER_SEGMENT, userSegement),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, totalUserThreeCrownsWin),
                new Parameter(PARAM_USER_LEVEL, userLevel),
                new Parameter(PARAM_YOUR_SCORE, yourScore),
                new Parameter(PARAM_OPPONENT_SCORE, opponentScore)

             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_BATTLE_LOSE, parameter);
        }

        /// <summary>
        /// Identical parameters to LogArenaBattleWin, under arena_battle_draw.
        /// </summary>
        public static void LogArenaBattleDraw(string arenaCode, int userCoin, int userGem, int userExp, int userTrophies, int numberChestSlot
            , int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, int mapId, int durationBattle
            , int userId, string userSegement, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int totalUserThreeCrownsWin, int userLevel, int yourScore, int opponentScore)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_COINS, userCoin),
                new Parameter(PARAM_USER_GEMS, userGem),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_ELAPSED_TIME_SEC, durationBattle),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_USER_SEGMENT, userSegement),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, totalUserThreeCrownsWin),
                new Parameter(PARAM_USER_LEVEL, userLevel),
                new Parameter(PARAM_YOUR_SCORE, yourScore),
                new Parameter(PARAM_OPPONENT_SCORE, opponentScore)

             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_BATTLE_DRAW, parameter);
        }

        /// <summary>
        /// Logs an in-battle emote with its id and the time left in the battle as an integer.
        /// </summary>
        public static void LogArenaBattleChat(string arenaCode, int emoteId, int timeLeft)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_EMOTION_ID,emoteId),
                new Parameter(PARAM_TIME_LEFT,timeLeft),
             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_BATTLE_CHAT, parameter);
        }

        /// <summary>
        /// End-of-battle emotes carry no time_left, because the battle is over.
        /// </summary>
        public static void LogArenaBattleEndChat(string arenaCode, int emoteId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_EMOTION_ID,emoteId)
             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_BATTLE_END_CHAT, parameter);
        }

        /// <summary>
        /// Logs a latency value as an integer. The caller decides when latency counts as high,
        /// since no threshold is checked here.
        /// </summary>
        public static void LogArenaBattleHighLatency(string arenaCode, int latencyValue)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_LATENCY_VALUE,latencyValue)
             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_HIGH_LATENCY, parameter);
        }

        /// <summary>
        /// isBot is forwarded as an int under arena_bot_or_player.
        /// </summary>
        public static void LogArenaBattleReconnect(string arenaCode, int userId, int isBot)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_ARENA_BOT_OR_PLAYER,isBot)

             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_RECONNECT, parameter);
        }

        /// <summary>
        /// Logs the reward after an arena battle: chest type, coins, exp and the trophy change
        /// under trophies.
        /// </summary>
        public static void LogArenaBattleReward(string arenaCode, string chestType, int coins, int exp, int trophies)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_CHEST_TYPE,chestType),
                new Parameter(PARAM_COINS,coins),
                new Parameter(PARAM_EXP,exp),
                new Parameter(PARAM_TROPHIES,trophies),
             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_REWARD, parameter);
        }

        /// <summary>
        /// A lost arena battle reports only the arena code and the trophy change, with no chest,
        /// coins or exp keys.
        /// </summary>
        public static void LogArenaBattleRewardLose(string arenaCode, int trophies)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_TROPHIES,trophies),
             };

            FirebaseAnalytics.LogEvent(EVENT_ARENA_REWARD_LOSE, parameter);
        }

        //#CHEST
        public static void LogChestUnlock(string arenaCode, string chestType)
        {
            // Logs starting a chest unlock with only the arena code and chest type.
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_CHEST_TYPE,chestType),
             };
            FirebaseAnalytics.LogEvent(EVENT_CHEST_UNLOCK, parameter);
        }

        /// <summary>
        /// Logs unlocking a chest with gems. The gem cost goes under gem_value, not under gems.
        /// </summary>
        public static void LogChestUnlockGem(string arenaCode, string chestType, int gemValue, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_CHEST_TYPE,chestType),
                new Parameter(PARAM_GEM_UNLOCK_CHEST,gemValue),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_CHEST_UNLOCK_GEM, parameter);
        }

        /// <summary>
        /// Logs opening a chest with its location and contents: coins, gems and total cards for
        /// each of the four rarities, plus the user id.
        /// </summary>
        public static void LogChestOpen(string arenaCode, string chestType, string location, int coins, int gems, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_CHEST_TYPE,chestType),
                new Parameter(PARAM_LOCATION_CHEST,location),
                new Parameter(PARAM_COINS,coins),
                 new Parameter(PARAM_GEM,gems),
                  new Parameter(PARAM_TOTAL_CARD_COMMON,totalCardCommon),
                   new Parameter(PARAM_TOTAL_CARD_RARE,totalCardRare),
                    new Parameter(PARAM_TOTAL_CARD_EPIC,totalCardEpic),
                     new Parameter(PARAM_TOTAL_CARD_LEGENDARY,totalCardLegendary),
                      new Parameter(PARAM_USER_ID,userId),
             };
            FirebaseAnalytics.LogEvent(EVENT_CHEST_OPEN, parameter);
        }

        /// <summary>
        /// Logs choosing to wait for a chest, with the same two keys as LogChestUnlock.
        /// </summary>
        public static void LogChestWait(string arenaCode, string chestType)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_CHEST_TYPE,chestType)
             };
            FirebaseAnalytics.LogEvent(EVENT_CHEST_WAIT, parameter);
        }

        //#CARD

        public static void LogOpenCards(string arenaCode, int userId)
        {
            // Logs opening the card screen with the arena code and user id.
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_CARD_OPEN, parameter);
        }

        /// <summary>
        /// coins is the upgrade cost and userCoins is the player's balance, sent under separate
        /// keys.
        /// </summary>
        public static void LogUpgradeCards(string arenaCode, int userId, int cardId, int cardLevel, int cardNumber, int coins, int userCoins)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_CARD_ID,cardId),
                new Parameter(PARAM_CARD_LEVEL,cardLevel),
                new Parameter(PARAM_CARD_NUMBER,cardNumber),
                new Parameter(PARAM_COINS,coins),
                new Parameter(PARAM_USER_COINS,userCoins),
             };
            FirebaseAnalytics.LogEvent(EVENT_CARD_UPGRADE, parameter);
        }

        /// <summary>
        /// Logs a deck change as one event holding both the added and the removed card id, plus the
        /// level and count of the card involved.
        /// </summary>
        public static void LogUseCards(string arenaCode, int userId, int cardIdUse, int cardIdRemove, int cardLevel, int cardNumber)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_CARD_ID_USE,cardIdUse),
                new Parameter(PARAM_CARD_ID_REMOVE,cardIdRemove),
                new Parameter(PARAM_CARD_LEVEL,cardLevel),
                new Parameter(PARAM_CARD_NUMBER,cardNumber),
             };
            FirebaseAnalytics.LogEvent(EVENT_CARD_USE, parameter);
        }

        /// <summary>
        /// Logs viewing an owned card with its level and number. LogViewCardNotFound sends only the
        /// card id.
        /// </summary>
        public static void LogViewCardFound(string arenaCode, int userId, int cardId, int cardLevel, int cardNumber)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_CARD_ID,cardId),
                new Parameter(PARAM_CARD_LEVEL,cardLevel),
                new Parameter(PARAM_CARD_NUMBER,cardNumber),

             };
            FirebaseAnalytics.LogEvent(EVENT_CARD_FOUND_INFO, parameter);
        }

        /// <summary>
        /// Logs selecting a deck. deckNo goes under deck_no, the same key as the campaign
        /// pre-battle deck id.
        /// </summary>
        public static void LogDeckSelect(string arenaCode, int userId, int deckNo)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_DECK_NO,deckNo),

             };
            FirebaseAnalytics.LogEvent(EVENT_DECK_SELECT, parameter);
        }

        public static void LogViewCardNotFound(string arenaCode, int userId, int cardId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_CARD_ID,cardId)

             };
            FirebaseAnalytics.LogEvent(EVENT_CARD_NOT_FOUND_INFO, parameter);
        }

        //#SHOP
        public static void LogShopOpen(string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            // Sends a 20-key snapshot of the player taken from the arguments: arena code, user id,
            // level name, currencies, exp, trophies, chest slots, card totals by rarity, segment
            // and battle counts. The shop, profile and ad methods use the same snapshot keys.
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS,userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_OPEN, parameter);
        }

        /// <summary>
        /// Unlike the other shop methods, it takes only the sku and reads the player state itself
        /// from UserDatabaseController, so the values are those current when the click is logged.
        /// </summary>
        public static void LogIapClick(string sku)
        {
            // The os parameter is always "ANDROID" in this method, whatever the device.
            string os = "";
            os = "ANDROID";
            // Builds 22 parameters: the 20-key player snapshot plus os and sku_id. The snapshot is
            // read by separate static calls, so values that change between those calls appear as
            // read at each call.
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, UserDatabaseController.GetCurrentArena().code),
                new Parameter(PARAM_USER_ID,UserDatabaseController.GetUserID()),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_SKU_ID, sku),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ UserDatabaseController.GetCurrentMap()),
                new Parameter(PARAM_USER_COINS,UserDatabaseController.GetCoin()),
                new Parameter(PARAM_USER_GEMS, UserDatabaseController.GetGem()),
                new Parameter(PARAM_USER_EXP, UserDatabaseController.GetEXP()),
                new Parameter(PARAM_USER_TROPHIES,UserDatabaseController.GetTrophy()),
                new Parameter(PARAM_NUMBER_CHEST_SLOT,UserDatabaseController.CountChestSlot()),
                new Parameter(PARAM_TOTAL_CARD_COMMON,UserDatabaseController.GetCountTypeCard(IECharacterCard.Common)),
                new Parameter(PARAM_TOTAL_CARD_RARE,UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare)),
                new Parameter(PARAM_TOTAL_CARD_EPIC,UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic)),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY,UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary)),
                new Parameter(PARAM_USER_SEGMENT,UserDatabaseController.GetUserSegment()),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES,UserDatabaseController.GetHighestTrophy()),
                new Parameter(PARAM_USER_CROWNS,UserDatabaseController.GetCrowns()),
                new Parameter(PARAM_USER_WINS,UserDatabaseController.GetUserArenaWins()),
                new Parameter(PARAM_USER_LOSES,UserDatabaseController.GetUserArenaLoses()),
                new Parameter(PARAM_USER_DRAWS,UserDatabaseController.GetUserArenaDraws()),
                new Parameter(PARAM_USER_THREE_CROWN_WINS,UserDatabaseController.GetTotalThreeCrownWins()),
                new Parameter(PARAM_USER_LEVEL,UserDatabaseController.GetLevel())

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_IAP_CLICK, parameter);
        }

        /// <summary>
        /// Same parameters and data source as LogIapClick, under iap_open.
        /// </summary>
        public static void LogIapOpen(string sku)
        {
            string os = "";
            os = "ANDROID";
            var parameter = new Parameter[] {
               new Parameter(PARAM_ARENA_CODE, UserDatabaseController.GetCurrentArena().code),
                new Parameter(PARAM_USER_ID,UserDatabaseController.GetUserID()),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_SKU_ID, sku),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ UserDatabaseController.GetCurrentMap()),
                new Parameter(PARAM_USER_COINS,UserDatabaseController.GetCoin()),
                new Parameter(PARAM_USER_GEMS, UserDatabaseController.GetGem()),
                new Parameter(PARAM_USER_EXP, UserDatabaseController.GetEXP()),
                new Parameter(PARAM_USER_TROPHIES,UserDatabaseController.GetTrophy()),
                new Parameter(PARAM_NUMBER_CHEST_SLOT,UserDatabaseController.CountChestSlot()),
                new Parameter(PARAM_TOTAL_CARD_COMMON,UserDatabaseController.GetCountTypeCard(IECharacterCard.Common)),
                new Parameter(PARAM_TOTAL_CARD_RARE,UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare)),
                new Parameter(PARAM_TOTAL_CARD_EPIC,UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic)),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY,UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary)),
                new Parameter(PARAM_USER_SEGMENT,UserDatabaseController.GetUserSegment()),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES,UserDatabaseController.GetHighestTrophy()),
                new Parameter(PARAM_USER_CROWNS,UserDatabaseController.GetCrowns()),
                new Parameter(PARAM_USER_WINS,UserDatabaseController.GetUserArenaWins()),
                new Parameter(PARAM_USER_LOSES,UserDatabaseController.GetUserArenaLoses()),
                new Parameter(PARAM_USER_DRAWS,UserDatabaseController.GetUserArenaDraws()),
                new Parameter(PARAM_USER_THREE_CROWN_WINS,UserDatabaseController.GetTotalThreeCrownWins()),
                new Parameter(PARAM_USER_LEVEL,UserDatabaseController.GetLevel())
             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_IAP_OPEN, parameter);
        }

        /// <summary>
        /// Success, fail and reward send only four keys: arena code, user id, the fixed os string
        /// and the sku. They carry no player snapshot.
        /// </summary>
        public static void LogIapSuccess(string sku)
        {
            string os = "";
            os = "ANDROID";
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, UserDatabaseController.GetCurrentArena().code),
                new Parameter(PARAM_USER_ID,UserDatabaseController.GetUserID()),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_SKU_ID, sku)
             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_IAP_SUCCESS, parameter);
        }

        /// <summary>
        /// Same four keys as LogIapSuccess, under iap_fail.
        /// </summary>
        public static void LogIapFail(string sku)
        {
            string os = "";
            os = "ANDROID";
            var parameter = new Parameter[] {
               new Parameter(PARAM_ARENA_CODE, UserDatabaseController.GetCurrentArena().code),
                new Parameter(PARAM_USER_ID,UserDatabaseController.GetUserID()),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_SKU_ID, sku)
             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_IAP_FAIL, parameter);
        }

        /// <summary>
        /// Same four keys, under iap_reward.
        /// </summary>
        public static void LogIapReward(string sku)
        {
            string os = "";
            os = "ANDROID";
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, UserDatabaseController.GetCurrentArena().code),
                new Parameter(PARAM_USER_ID,UserDatabaseController.GetUserID()),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_SKU_ID, sku)
             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_IAP_REWARD, parameter);
        }

        /// <summary>
        /// Sends 25 parameters: five describing the card pack (id, coin price, type, level, time
        /// left) followed by the 20-key player snapshot. cardTimeLeft is a long and goes to the
        /// Parameter overload for long.
        /// </summary>
        public static void LogShopPackCardClick(int cardId, int cardCoins, string cardType, int cardLevel, long cardTimeLeft, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CARD_ID,cardId),
                new Parameter(PARAM_CARD_COINS,cardCoins),
                new Parameter(PARAM_CARD_TYPE , cardType),
                new Parameter(PARAM_CARD_LEVEL , cardLevel),
                new Parameter(PARAM_CARD_TIME_LEFT, cardTimeLeft),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)
             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_CARD_CLICK, parameter);
        }

        /// <summary>
        /// Same 25 keys as the click event, under shop_pack_card_buy_success.
        /// </summary>
        public static void LogShopPackCardBuySuccess(int cardId, int cardCoins, string cardType, int cardLevel, long cardTimeLeft, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CARD_ID,cardId),
                new Parameter(PARAM_CARD_COINS,cardCoins),
                new Parameter(PARAM_CARD_TYPE , cardType),
                new Parameter(PARAM_CARD_LEVEL , cardLevel),
                new Parameter(PARAM_CARD_TIME_LEFT, cardTimeLeft),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_CARD_BUY_SUCCESS, parameter);
        }

        /// <summary>
        /// Same 25 keys, under shop_pack_card_buy_fail.
        /// </summary>
        public static void LogShopPackCardBuyFaild(int cardId, int cardCoins, string cardType, int cardLevel, long cardTimeLeft, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CARD_ID,cardId),
                new Parameter(PARAM_CARD_COINS,cardCoins),
                new Parameter(PARAM_CARD_TYPE , cardType),
                new Parameter(PARAM_CARD_LEVEL , cardLevel),
                new Parameter(PARAM_CARD_TIME_LEFT, cardTimeLeft),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_CARD_BUY_FAIL, parameter);
        }

        /// <summary>
        /// Sends the chest type and its gem price, then the 20-key player snapshot, 22 parameters
        /// in all.
        /// </summary>
        public static void LogShopPackChestClick(string chestType, int chestGems, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CHEST_TYPE , chestType),
                new Parameter(PARAM_CHEST_GEMS,chestGems),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_CHEST_CLICK, parameter);
        }

        /// <summary>
        /// Same 22 keys as the chest click, under the success event.
        /// </summary>
        public static void LogShopPackChestBuySuccess(string chestType, int chestGems, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CHEST_TYPE , chestType),
                new Parameter(PARAM_CHEST_GEMS,chestGems),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_CHEST_BUY_SUCCESS, parameter);
        }

        /// <summary>
        /// Same 22 keys, under the fail event.
        /// </summary>
        public static void LogShopPackChestBuyFaild(string chestType, int chestGems, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_CHEST_TYPE , chestType),
                new Parameter(PARAM_CHEST_GEMS,chestGems),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_CHEST_BUY_FAIL, parameter);
        }

        /// <summary>
        /// Sends gem name, store sku, gem amount and country, then the 20-key snapshot, 24
        /// parameters in all.
        /// </summary>
        public static void LogShopPackGemClick(string gemName, string gemSkuId, int gemAmount, string country, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_GEM_NAME , gemName),
                new Parameter(PARAM_GEM_SKU_ID , gemSkuId),
                new Parameter(PARAM_GEM_AMOUNT,gemAmount),
                new Parameter(PARAM_COUNTRY , country),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_GEM_CLICK, parameter);
        }

        /// <summary>
        /// Same 24 keys as the gem click, under the success event.
        /// </summary>
        public static void LogShopPackGemBuySuccess(string gemName, string gemSkuId, int gemAmount, string country, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_GEM_NAME , gemName),
                new Parameter(PARAM_GEM_SKU_ID , gemSkuId),
                new Parameter(PARAM_GEM_AMOUNT,gemAmount),
                new Parameter(PARAM_COUNTRY , country),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_GEM_BUY_SUCCESS, parameter);
        }

        /// <summary>
        /// Same 24 keys, under the fail event.
        /// </summary>
        public static void LogShopPackGemBuyFaild(string gemName, string gemSkuId, int gemAmount, string country, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_GEM_NAME , gemName),
                new Parameter(PARAM_GEM_SKU_ID , gemSkuId),
                new Parameter(PARAM_GEM_AMOUNT,gemAmount),
                new Parameter(PARAM_COUNTRY , country),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_GEM_BUY_FAIL, parameter);
        }

        /// <summary>
        /// Sends coin pack name, gem price and coin amount, then the 20-key snapshot, 23 parameters
        /// in all.
        /// </summary>
        public static void LogShopPackCoinClick(string coinName, int coinGems, int coinAmount, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_COIN_NAME , coinName),
                new Parameter(PARAM_COIN_GEMS,coinGems),
                new Parameter(PARAM_COIN_AMOUNT , coinAmount),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_COINS_CLICK, parameter);
        }

        /// <summary>
        /// Same 23 keys as the coin click, under the success event.
        /// </summary>
        public static void LogShopPackCoinBuySuccess(string coinName, int coinGems, int coinAmount, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_COIN_NAME , coinName),
                new Parameter(PARAM_COIN_GEMS,coinGems),
                new Parameter(PARAM_COIN_AMOUNT , coinAmount),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_COINS_BUY_SUCCESS, parameter);
        }

        /// <summary>
        /// Same 23 keys, under the fail event.
        /// </summary>
        public static void LogShopPackCoinBuyFaild(string coinName, int coinGems, int coinAmount, string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_COIN_NAME , coinName),
                new Parameter(PARAM_COIN_GEMS,coinGems),
                new Parameter(PARAM_COIN_AMOUNT , coinAmount),
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID, userId),
                new Parameter(PARAM_LEVEL_NAME, PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)

             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_PACK_COINS_BUY_FAIL, parameter);
        }

        /// <summary>
        /// Same 20 keys as LogShopOpen, sent when the coin section of the shop opens.
        /// </summary>
        public static void LogShopOpenCoin(string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS,userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)
             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_OPEN_COINS, parameter);
        }

        /// <summary>
        /// Same 20 keys, sent when the gem section opens.
        /// </summary>
        public static void LogShopOpenGem(string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS,userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)
             };
            FirebaseAnalytics.LogEvent(EVENT_SHOP_OPEN_GEMS, parameter);
        }

        //#SETTING
        public static void LogOpenSetting(string arenaCode, int userId)
        {
            // Each settings method from here sends arena code and user id, except the language
            // methods, which add language codes.
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_OPEN, parameter);
        }

        public static void LogSettingSfxOn(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_SFX_ON, parameter);
        }

        public static void LogSettingSfxOff(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_SFX_OFF, parameter);
        }

        public static void LogSettingMusicOn(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_MUSIC_ON, parameter);
        }

        public static void LogSettingMusicOff(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_MUSIC_OFF, parameter);
        }

        public static void LogSettingOpenLanguage(string arenaCode, int userId, string currentLanguageCode)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_CURRENT_LANGUAGE_CODE,currentLanguageCode)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_LANGUAGE_OPEN, parameter);
        }

        /// <summary>
        /// Logs a language change with both the old and the new code, so changes can be counted by
        /// language pair.
        /// </summary>
        public static void LogSettingChangeLanguage(string arenaCode, int userId, string currentLanguageCode, string newLanguageCode)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_CURRENT_LANGUAGE_CODE,currentLanguageCode),
                new Parameter(PARAM_LANGUAGE_CODE,newLanguageCode)

             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_LANGUAGE_CHANGE, parameter);
        }

        public static void LogSettingGoogleConnectOpen(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_GOOGLE_CONNECT_OPEN, parameter);
        }

        /// <summary>
        /// Google connect open, fail and success share their two keys and differ only by event
        /// name. The Facebook methods follow the same pattern.
        /// </summary>
        public static void LogSettingGoogleConnectFaild(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_GOOGLE_CONNECT_FAIL, parameter);
        }

        public static void LogSettingGoogleConnectSuccess(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_GOOGLE_CONNECT_SUCCESS, parameter);

        }

        public static void LogSettingFacebookConnectOpen(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_FACEBOOK_CONNECT_OPEN, parameter);
        }

        public static void LogSettingFacebookConnectFaild(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_FACEBOOK_CONNECT_FAIL, parameter);
        }

        public static void LogSettingFacebookConnectSuccess(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_FACEBOOK_CONNECT_SUCCESS, parameter);
        }

        public static void LogSettingFeedbackOpen(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_FEEDBACK_OPEN, parameter);
        }
        /// <summary>
        /// The feedback type event carries no feedback type value, only arena code and user id.
        /// </summary>
        public static void LogSettingFeedbackType(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_FEEDBACK_TYPE, parameter);
        }

        public static void LogSettingFeedbackSend(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_FEEDBACK_SEND, parameter);
        }

        public static void LogSettingAchievementOpen(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_SETTING_ACHIEVEMENT_OPEN, parameter);
        }

        //#REVIEW
        public static void LogReviewOpen(string arenaCode, int userId)
        {
            // Review events send arena code and user id. The rate and feedback-send events add one
            // more key each.
            var parameter = new Parameter[] {
               new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_REVIEW_OPEN, parameter);
        }

        /// <summary>
        /// reviewStarValue is forwarded as an integer. The range of valid values is defined by the
        /// caller.
        /// </summary>
        public static void LogReviewRate(string arenaCode, int userId, int reviewStarValue)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_RATE_VALUE,reviewStarValue)
             };
            FirebaseAnalytics.LogEvent(EVENT_REVIEW_RATE, parameter);
        }

        public static void LogReviewFeedbackOpen(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)

             };
            FirebaseAnalytics.LogEvent(EVENT_REVIEW_FEEDBACK_OPEN, parameter);
        }

        /// <summary>
        /// Sends the feedback message text as given. Any limits on its length or content are left
        /// to the caller.
        /// </summary>
        public static void LogReviewFeedbackSend(string arenaCode, int userId, string message)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_FEED_BACK_MESSAGE,message)

             };
            FirebaseAnalytics.LogEvent(EVENT_REVIEW_FEEDBACK_SEND, parameter);
        }

        public static void LogReviewStoreOpen(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_REVIEW_STORE_OPEN, parameter);

        }

        public static void LogReviewFeedbackClose(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                 new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_REVIEW_FEEDBACK_CLOSE, parameter);
        }

        //#PROFILE

        public static void LogPopupEnterNameOpen(string arenaCode, int userId)
        {
            // Logs opening the display-name popup, under the profile_display_name_open event.
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_PROFILE_DISPLAY_NAME_OPEN, parameter);
        }
        public static void LogProfileDisplayType(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_PROFILE_DISPLAY_NAME_TYPE, parameter);
        }

        /// <summary>
        /// Display name fail and success send the same two keys as the open event, so the three
        /// steps of a name change can be matched by user id.
        /// </summary>
        public static void LogProfileDisplayFaild(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                 new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_PROFILE_DISPLAY_NAME_FAIL, parameter);
        }

        public static void LogProfileDisplaySuccess(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_PROFILE_DISPLAY_NAME_SUCCESS, parameter);
        }

        /// <summary>
        /// Logs opening the invite code screen with the arena code and user id.
        /// </summary>
        public static void LogInviteCodeOpen(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)

             };
            FirebaseAnalytics.LogEvent(EVENT_PROFILE_INVITE_CODE_OPEN, parameter);
        }

        /// <summary>
        /// Same 20-key snapshot as LogShopOpen. The caller should pass values taken after the level
        /// change, because nothing here reads them again.
        /// </summary>
        public static void LogProfileLevelUp(string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS,userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)
             };
            FirebaseAnalytics.LogEvent(EVENT_PROFILE_LEVEL_UP, parameter);
        }

        /// <summary>
        /// Same 20-key snapshot, under profile_arena_up.
        /// </summary>
        public static void LogProfileArenaUp(string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS,userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)
             };
            FirebaseAnalytics.LogEvent(EVENT_PROFILE_ARENA_UP, parameter);
        }

        /// <summary>
        /// Same 20-key snapshot, under profile_arena_down.
        /// </summary>
        public static void LogProfileArenaDown(string arenaCode, int userId, int mapId, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_LEVEL_NAME , PRE_LEVEL_NAME+ mapId),
                new Parameter(PARAM_USER_COINS,userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)
             };
            FirebaseAnalytics.LogEvent(EVENT_PROFILE_ARENA_DOWN, parameter);
        }

        //#ERROR
        public static void LogArenaPause(string arenaCode, int userId, int isBot)
        {
            // Same three keys as LogArenaBattleReconnect, under exception_arena_pause.
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_ARENA_BOT_OR_PLAYER,isBot)

             };
            FirebaseAnalytics.LogEvent(EVENT_EXCEPTION_ARENA_PAUSE, parameter);
        }

        //#SCREEN_NAME
        public static void SetScreenNameLoading()
        {
            // Sets the current screen name with the shared class string. Each screen method
            // differs only in the name it passes.
            FirebaseAnalytics.SetCurrentScreen(PARAM_SCREEN_NAME_LOADING, SCREEN_CLASS);
        }

        public static void SetScreenNameHome()
        {
            FirebaseAnalytics.SetCurrentScreen(PARAM_SCREEN_NAME_HOME, SCREEN_CLASS);

        }

        public static void SetScreenNameCampaign()
        {
            FirebaseAnalytics.SetCurrentScreen(PARAM_SCREEN_NAME_CAMPAIGN, SCREEN_CLASS);

        }

        public static void SetScreenNameArena()
        {
            FirebaseAnalytics.SetCurrentScreen(PARAM_SCREEN_NAME_ARENA, SCREEN_CLASS);

        }

        public static void SetScreenNameShop()
        {
            FirebaseAnalytics.SetCurrentScreen(PARAM_SCREEN_NAME_SHOP, SCREEN_CLASS);

        }

        public static void SetScreenNameRank()
        {
            FirebaseAnalytics.SetCurrentScreen(PARAM_SCREEN_NAME_RANK, SCREEN_CLASS);

        }

        /*
         * 
         * FTUE & LOADING
         * 
         */

        public static void LogAgree()
        {
            // Reads the user id from UserDatabaseController, so the agree and disagree events
            // carry whatever id is stored when they are logged.
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_USER_ID, UserDatabaseController.GetUserID())
            };
            // A PARAM_-named constant is passed as the event name here, so ftue_20_agree is the
            // event itself and not a key.
            FirebaseAnalytics.LogEvent(PARAM_LOADING_FTUE_20_AGREE, parameter);
        }

        public static void LogDisAgree()
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_USER_ID, UserDatabaseController.GetUserID())
            };
            // Same layout as LogAgree, sending the event ftue_21_disagree.
            FirebaseAnalytics.LogEvent(PARAM_LOADING_FTUE_21_DISAGREE, parameter);
        }

        /// <summary>
        /// The only asynchronous method. It is async void, so callers cannot await it or observe
        /// its completion, and it returns at the first await while logging happens later on a
        /// following frame.
        /// </summary>
        public static async void LogAppStart()
        {
            // Fetched before the try block, so a failure in this lookup is not caught by the catch
            // below.
            var controller = Gamemanager.Instance.GetComponent<FCMController>();
            // The empty catch discards any exception from waiting or logging, so a failure
            // produces no app_start event and no report.
            try
            {
                // UniTask.WaitUntil checks the condition on each frame until the status is
                // Available. If it never becomes Available, no event is sent and the wait never
                // ends.
                await UniTask.WaitUntil(() => controller.DependencyStatus == global::Firebase.DependencyStatus.Available);
                var parameter = new Parameter[] {
                    new Parameter(PARAM_LOADING_APP_VERSION, Application.version)
                };
                // isFirstStart is read after the wait, so it must be set by the time dependencies
                // are ready, not necessarily when this method is called.
                if (isFirstStart)
                {
                    FirebaseAnalytics.LogEvent(EVENT_FTUE_1_APP_START, parameter);
                }
                else
                {
                    FirebaseAnalytics.LogEvent(EVENT_LOADING_1_APP_START, parameter);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sends the app version, an integer internet check result and a state string. The other
        /// loading methods below do not wait for Firebase dependencies the way LogAppStart does.
        /// </summary>
        public static void LogCheckInternet(int internetResult, string state)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version),
                new Parameter(PARAM_LOADING_INTERNET_RESULT, internetResult),
                new Parameter(PARAM_LOADING_STATE, state)
            };
            // With isFirstStart true this sends ftue_2_check_internet, otherwise
            // loading_2_check_internet, with the same parameters in both cases.
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_2_CHECK_INTERNET, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_2_CHECK_INTERNET, parameter);
            }
        }

        /// <summary>
        /// Step 3 sends only the app version. Steps 4 and 5 appear below in reverse numeric order,
        /// fail before success, but each keeps its own step number.
        /// </summary>
        public static void LogConnectServer()
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_3_CONNECT_SERVER, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_3_CONNECT_SERVER, parameter);
            }
        }

        /// <summary>
        /// Failure is step 5 in both families, even though it is declared before success.
        /// </summary>
        public static void LogConnectServerFail()
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_5_CONNECT_SERVER_FAIL, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_5_CONNECT_SERVER_FAIL, parameter);
            }
        }

        /// <summary>
        /// Success is step 4 in both families.
        /// </summary>
        public static void LogConnectServerSuccess()
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_4_CONNECT_SERVER_SUCCESS, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_4_CONNECT_SERVER_SUCCESS, parameter);
            }
        }

        /// <summary>
        /// Sends device model, the full operating system string and a version taken from it, plus
        /// the app version. app_code is sent as a fixed value that no caller can change.
        /// </summary>
        public static void LogAuthentication()
        {
            // Splits the OS description on spaces. Split always returns at least one element, so
            // the index below stays in range even for a string with no spaces.
            var osParamS = SystemInfo.operatingSystem.Split(' ');
            // Takes the text after the last space. For "iOS 14.2" this gives "14.2". For a string
            // with no space, the whole string is used. For a string ending in a space, the result
            // is empty.
            var osVersion = osParamS[osParamS.Length - 1];

            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version),
                new Parameter(PARAM_LOADING_DEVICE, SystemInfo.deviceModel),
                new Parameter(PARAM_LOADING_APP_CODE, ""),
                new Parameter(PARAM_LOADING_OS_NAME, SystemInfo.operatingSystem),
                new Parameter(PARAM_LOADING_OS_VERSION, osVersion)
            };

            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_6_AUTH, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_6_AUTH, parameter);
            }
        }

        /// <summary>
        /// Sends the authenticated id under user_id, the same key that gameplay events use for the
        /// user.
        /// </summary>
        public static void LogAuthenticationSuccess(int id)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version),
                new Parameter(PARAM_LOADING_USER_ID, id)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_7_AUTH_SUCCESS, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_7_AUTH_SUCCESS, parameter);
            }
        }

        /// <summary>
        /// Sends the error text as given and isActive as an integer.
        /// </summary>
        public static void LogAuthenticationFail(string error, int isActive)
        {
            var parameter = new Parameter[] {
               new Parameter(PARAM_LOADING_APP_VERSION, Application.version),
               new Parameter(PARAM_LOADING_ERROR, error),
               new Parameter(PARAM_LOADING_IS_ACTIVE, isActive)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_8_AUTH_FAIL, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_8_AUTH_FAIL, parameter);
            }
        }

        /// <summary>
        /// Sends version as given, not Application.version, so app_version here holds whatever the
        /// caller passes, next to the server's returned version and the force-update flag.
        /// </summary>
        public static void LogCheckVersionActive(string version, string versionReturn, int forceUpdate)
        {
            var parameter = new Parameter[] {
               new Parameter(PARAM_LOADING_APP_VERSION, version),
               new Parameter(PARAM_LOADING_APP_VERSION_RETURN, versionReturn),
               new Parameter(PARAM_LOADING_FORCE_UPDATE, forceUpdate)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_9_CHECK_VERSION_ACTIVE, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_9_CHECK_VERSION_ACTIVE, parameter);
            }
        }

        /// <summary>
        /// The only loading step without app_version. It sends the maintenance flag and a time
        /// string.
        /// </summary>
        public static void LogCheckMaintain(int isMaintain, string time)
        {
            var parameter = new Parameter[] {
               new Parameter(PARAM_LOADING_IS_MAINTAIN, isMaintain),
               new Parameter(PARAM_LOADING_TIME, time)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_10_CHECK_MAINTAIN, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_10_CHECK_MAINTAIN, parameter);
            }
        }

        /// <summary>
        /// Sends the current and new data versions and an integer update flag. current_data_version
        /// is shared with LogUpdateNewVersion.
        /// </summary>
        public static void LogCheckVersionData(string currentVersion, string newVersion, int isUpdate)
        {
            var parameter = new Parameter[] {
               new Parameter(PARAM_LOADING_APP_VERSION, Application.version),
               new Parameter(PARAM_LOADING_CURRENT_DATA_VERSION, currentVersion),
               new Parameter(PARAM_LOADING_NEW_DATA_VERSION, newVersion),
               new Parameter(PARAM_LOADING_IS_UPDATE, isUpdate)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_11_CHECK_VERSION_DATA, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_11_CHECK_VERSION_DATA, parameter);
            }
        }

        /// <summary>
        /// Sends the download size as given. The unit depends on the caller.
        /// </summary>
        public static void LogDownloadStart(int size)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version),
                new Parameter(PARAM_LOADING_SIZE, size)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_12_DOWNLOAD_START, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_12_DOWNLOAD_START, parameter);
            }
        }

        /// <summary>
        /// Download success and fail send only the app version and differ in step number: 13 for
        /// success, 14 for fail.
        /// </summary>
        public static void LogDownloadSuccess()
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_13_DOWNLOAD_SUCCESS, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_13_DOWNLOAD_SUCCESS, parameter);
            }
        }

        public static void LogDownloadFail()
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_LOADING_APP_VERSION, Application.version)
            };
            if (isFirstStart)
            {
                FirebaseAnalytics.LogEvent(EVENT_FTUE_14_DOWNLOAD_FAIL, parameter);
            }
            else
            {
                FirebaseAnalytics.LogEvent(EVENT_LOADING_14_DOWNLOAD_FAIL, parameter);
            }
        }

        /// <summary>
        /// Logs opening the reward screen with the arena code and user id.
        /// </summary>
        public static void LogRewardOpen(string arenaCode, int userId)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId)
             };
            FirebaseAnalytics.LogEvent(EVENT_REWARD_OPEN, parameter);
        }

        /// <summary>
        /// rewardType and os are forwarded from the caller here, unlike the IAP methods, which fix
        /// os.
        /// </summary>
        public static void LogRewardFreeChest(string arenaCode, int userId, int rewardType, string os)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_REWARD_TYPE,rewardType),
                new Parameter(PARAM_OS,os)
             };
            FirebaseAnalytics.LogEvent(EVENT_REWARD_FREE_CHEST, parameter);
        }

        /// <summary>
        /// Sends under reward_receive with gems as the amount key. Coin and chest rewards use the
        /// same event with different keys.
        /// </summary>
        public static void LogRewardReciveGem(string arenaCode, int userId, string os, int gems, int rewardType)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_REWARD_TYPE,rewardType),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_GEM,gems)

             };
            FirebaseAnalytics.LogEvent(EVENT_REWARD_RECEIVE, parameter);
        }

        /// <summary>
        /// Sends under reward_receive with coins as the amount key. The trailing comma adds no
        /// element.
        /// </summary>
        public static void LogRewardReciveCoin(string arenaCode, int userId, string os, int coins, int rewardType)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_REWARD_TYPE,rewardType),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_COINS,coins),

             };
            FirebaseAnalytics.LogEvent(EVENT_REWARD_RECEIVE, parameter);
        }

        /// <summary>
        /// Sends the coins and three id-and-count pairs: common as card1, rare as card2 and epic as
        /// card3.
        /// </summary>
        public static void LogRewardReciveChest(string arenaCode, int userId, string os, int coins, int cardCommonId, int numberCommon, int cardRareId, int numberRare, int cardEpicId, int numberEpic, int rewardType)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_REWARD_TYPE,rewardType),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_COINS,coins),
                new Parameter(PARAM_CARD_COMMON_ID,cardCommonId),
                new Parameter(PARAM_CARD_COMMON_NUMBER,numberCommon),
                new Parameter(PARAM_CARD_RARE_ID,cardRareId),
                new Parameter(PARAM_CARD_RARE_NUMBER,numberRare),
                new Parameter(PARAM_CARD_EPIC_ID,cardEpicId),
                new Parameter(PARAM_CARD_EPIC_NUMBER,numberEpic)
             };
            FirebaseAnalytics.LogEvent(EVENT_REWARD_RECEIVE, parameter);
        }

        /// <summary>
        /// Sends ad placement, reward type and os, then the player snapshot without level_name, 22
        /// keys in all.
        /// </summary>
        public static void LogRewardAdPrompt(string arenaCode, int userId, string os, string adUnitId, int rewardType, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_AD_UNIT_ID,adUnitId),
                new Parameter(PARAM_REWARD_TYPE,rewardType),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)
             };
            FirebaseAnalytics.LogEvent(EVENT_REWARD_AD_PROMPT, parameter);
        }

        /// <summary>
        /// Same 22 keys as the prompt, under reward_ad_reward.
        /// </summary>
        public static void LogRewardAdDone(string arenaCode, int userId, string os, string adUnitId, int rewardType, int userCoins, int userGems, int userExp, int userTrophies, int numberChestSlot, int totalCardCommon, int totalCardRare, int totalCardEpic, int totalCardLegendary, string userSegment, int userHighestTrophies, int userCrowns, int userWins, int userLoses, int userDraws, int userThreeCrownWins, int userLevel)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_AD_UNIT_ID,adUnitId),
                new Parameter(PARAM_REWARD_TYPE,rewardType),
                new Parameter(PARAM_USER_COINS, userCoins),
                new Parameter(PARAM_USER_GEMS, userGems),
                new Parameter(PARAM_USER_EXP, userExp),
                new Parameter(PARAM_USER_TROPHIES, userTrophies),
                new Parameter(PARAM_NUMBER_CHEST_SLOT, numberChestSlot),
                new Parameter(PARAM_TOTAL_CARD_COMMON, totalCardCommon),
                new Parameter(PARAM_TOTAL_CARD_RARE, totalCardRare),
                new Parameter(PARAM_TOTAL_CARD_EPIC, totalCardEpic),
                new Parameter(PARAM_TOTAL_CARD_LEGENDARY, totalCardLegendary),
                new Parameter(PARAM_USER_SEGMENT, userSegment),
                new Parameter(PARAM_USER_HIGHEST_TROPHIES, userHighestTrophies),
                new Parameter(PARAM_USER_CROWNS, userCrowns),
                new Parameter(PARAM_USER_WINS, userWins),
                new Parameter(PARAM_USER_LOSES, userLoses),
                new Parameter(PARAM_USER_DRAWS, userDraws),
                new Parameter(PARAM_USER_THREE_CROWN_WINS, userThreeCrownWins),
                new Parameter(PARAM_USER_LEVEL, userLevel)
             };
            FirebaseAnalytics.LogEvent(EVENT_REWARD_AD_REWARD, parameter);
        }

        /// <summary>
        /// Sends only the ad keys and reward type, with no player snapshot.
        /// </summary>
        public static void LogRewardAdFail(string arenaCode, int userId, string os, string adUnitId, int rewardType)
        {
            var parameter = new Parameter[] {
                new Parameter(PARAM_ARENA_CODE, arenaCode),
                new Parameter(PARAM_USER_ID,userId),
                new Parameter(PARAM_OS,os),
                new Parameter(PARAM_AD_UNIT_ID,adUnitId),
                new Parameter(PARAM_REWARD_TYPE,rewardType)

            };
            FirebaseAnalytics.LogEvent(EVENT_REWARD_AD_FAIL, parameter);
        }
    }
}
