/*
 * Holds the game's shared static state and helpers for config, battle setup, time, purchases and
 * saved prefs. ReadDatabase starts the load from the JSON text in data: constants first, then the
 * tutorial (only while it is unfinished), then towers and characters, then the campaign. Each step
 * writes into the Gamemanager singleton, and StaticDatagame.InitDataDone turns true only after the
 * last step. Other helpers turn server milliseconds, store receipts and remote-config strings into
 * values that other code reads from the static fields. The rest map the build branch to remote
 * keys and wrap ObscuredPrefs for saved strings.
 */
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.RT;
using CodeStage.AntiCheat.ObscuredTypes;
using SIS;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using Firebase.RemoteConfig;
using UnityEngine.UI;
public class Config
{
    /// <summary>
    /// Full game-database JSON text. Every Load method re-parses it, so it must be set before
    /// ReadDatabase or LoadSkuItem runs.
    /// </summary>
    public static string data = "";

    public enum LANGUAGE_ENUM
    {
        none = 0,
        en = 1,
        vi = 2
    }
    public static BattleTutorial battleTutorial = null;
    /// <summary>
    /// Default remote-config values, filled by SetRemoteDefaultValue. Values are mixed types: JSON
    /// strings, '#'-joined strings, an int and bools.
    /// </summary>
    public static Dictionary<string, object> remoteValues = new Dictionary<string, object>();
    public static MatchNotFoundMessage BotData = null;
    public const string CURRENT_VERSION_DEV = "CURRENT_VERSION";
    public const string CURRENT_VERSION_CANARY = "CURRENT_VERSION_CANARY";
    public const string CURRENT_VERSION_PRODUCTION = "CURRENT_VERSION_PRODUCTION";
    public const string FIREBASE_DATABASE_URL = "FIREBASE_DATABASE_URL";
    public const string MAINTAIN_TIME_DEVELOP = "MAINTAIN_TIME_DEVELOP";
    public const string MAINTAIN_TIME_PRODUCTION = "MAINTAIN_TIME_PRODUCTION";
    public const string DATABASE = "database";
    public const string MAINTAIN_DEVELOP = "MAINTAIN_DEVELOP";
    public const string MAINTAIN_PRODUCTION = "MAINTAIN_PRODUCTION";
    public const string CURRENT_DATABASE = "CURRENT_DATABASE";
    public const string SHOP_ORDER = "SHOP_ORDER";
    public const string USER_CHURN = "USER_CHURN";
    public const string VERSION_ACTIVE = "VERSION_ACTIVE";

    public const string DEVELOP = "develop";
    public const string STAGING = "staging";
    public const string CANARY = "canary";
    public const string PRODUCT = "product";

    public const string GAME_DATA = "game-data";
    public const string LEVEL_DATA = "level-data";
    public const string CASTLE = "castle";
    public const string CHARACTER = "character";
    public const string MAP = "map";
    public const string LEVEL = "level";
    public const string LEVEL_ = "level_";
    public const string CHARACTER_ = "character_";

    public const string INFO_DATA = "info-data";
    public const string USER_DEFAULT = "user-default";
    public const string CONSTANTS = "constants";

    public const string AB_TESTING_TUTORIAL_END_TALK = "AB_TUTORIAL_END_NPC_TALK";

    public const string TUTORIAL_BATTLE = "tutorial_battle_";
    public const string TUTORIAL_COMPLETE = "tutorial_complete";

    public static bool GameSparkAvailable = false;

    /// <summary>
    /// Rebuilt from scratch by CreateBattlePlayers for each found match.
    /// </summary>
    public static List<RTPlayer> RTBattlePlayers = new List<RTPlayer>();
    public static Queue<RTPacket> packets = new Queue<RTPacket>();
    public static string userID = "";
    public static int userPeerID = 0;
    /// <summary>
    /// Default trophy ceiling; only the initial value is set here.
    /// </summary>
    public static int MAX_TROPHY = 1600;
    public static GAMEPLAY_TYPE GameplayType = GAMEPLAY_TYPE.NONE;
    public static RTPLAYER_STATE enemyState = RTPLAYER_STATE.DEFAULT;
    public static RTPLAYER_STATE playerState = RTPLAYER_STATE.DEFAULT;
    /// <summary>
    /// Half of the last measured round trip in milliseconds, set by GetTimeDelta. lastPing keeps
    /// the value it replaced.
    /// </summary>
    public static float ping = 0;
    public static float lastPing = 0;
    public static UserChat userChat = new UserChat();
    public static List<Arena> listArena = new List<Arena>();
    public static List<RoboData> roboData = new List<RoboData>();
    public static Dictionary<int, BeCastleIAPObject> SkuItem = new Dictionary<int, BeCastleIAPObject>();
    /// <summary>
    /// ShopOder maps a display slot index (0, 1, 2…) to a shop section name, filled by
    /// ParseShopOrder.
    /// </summary>
    public static Dictionary<int, int> CountCardInShop = new Dictionary<int, int>();
    public static Dictionary<int, string> ShopOder = new Dictionary<int, string>();
    public static bool IsBuySubcription = false;
    /// <summary>
    /// Subscription purchase time in milliseconds since the Unix epoch, written by GetExpireTime.
    /// </summary>
    public static double timePurchaseSubcription = 0;
    private const string KeyTimeGetShop = "time_get_shop";
    public static bool isInitIAP = false;
    public static RemoteConfig RemoteConfig = new RemoteConfig();
    public static IAPInformation ReceiptInfo = null;
    public static List<Quest> questNeedShowInfo = new List<Quest>();
    public static bool isLevelUp = false;
    /// <summary>
    /// Returns the saved language as an int, falling back to LANGUAGE_ENUM.en (1) when nothing has
    /// been saved yet.
    /// </summary>
    public static int GetLanguage()
    {
        return PlayerPrefs.GetInt("Language", (int)LANGUAGE_ENUM.en);
    }

    public static void SetLanguage(Language language)
    {
        PlayerPrefs.SetInt("Language", (int)language);
    }

    public static string GetCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public static void LoadLevel(string name)
    {
        Singleton<LoadingController>.Instance.LoadLevel(name);
    }

    /// <summary>
    /// The reference resolution is always copied from the popup root canvas, even when the camera
    /// is already set. The camera is assigned only if the canvas has none. The menu scene uses the
    /// camera on the GuiMenuController object, the gameplay scene uses Camera.main, and any other
    /// scene keeps a null camera.
    /// </summary>
    public static void UpdateCamera(Canvas mainCanvas)
    {
        mainCanvas.GetComponent<CanvasScaler>().referenceResolution = Singleton<Gamemanager>.Instance.RootCanvasPopup.GetComponent<CanvasScaler>().referenceResolution;
        if (mainCanvas.worldCamera != null)
            return;
        if (SceneManager.GetActiveScene().name.Equals(StaticDatagame.GetNameSceneMenu()))
        {
            mainCanvas.worldCamera = Singleton<GuiMenuController>.Instance.gameObject.GetComponent<Camera>();
        }
        else
        if (SceneManager.GetActiveScene().name.Equals(StaticDatagame.GetNameSceneGamePlay()))
        {
            mainCanvas.worldCamera = Camera.main;
        }
    }

    /// <summary>
    /// Replaces the whole player list rather than appending, so players from an earlier match never
    /// carry over. Each participant's ScriptData JSON must hold userAssets.trophies and battleDeck
    /// with a currentDeck index into battleDeck.deck. PeerId.Value is read directly, so every
    /// participant must carry a peer id.
    /// </summary>
    public static void CreateBattlePlayers(MatchFoundMessage message)
    {
        RTBattlePlayers = new List<RTPlayer>();
        foreach (var player in message.Participants)
        {
            var scriptData = JSON.Parse(player.ScriptData.JSON);
            int trophies = scriptData["userAssets"]["trophies"].AsInt;
            var currentDeck = scriptData["battleDeck"]["currentDeck"].AsInt;
            // currentDeck picks the element of the deck array. For example, currentDeck 2
            // deserializes the third deck.
            var deck = JsonUtility.FromJson<Deck>(scriptData["battleDeck"]["deck"][currentDeck].ToString());
            RTPlayer battlePlayer = new RTPlayer(player.DisplayName, player.Id, player.PeerId.Value, trophies, deck);
            RTBattlePlayers.Add(battlePlayer);
        }
    }
    /// <summary>
    /// Clamps a spawn x so that it does not pass the nearest enemy and does not fall behind the
    /// player start point; y and z pass through unchanged. For example, nearest value 5 and pos.x 8
    /// give x 5. Then, if the player start x is 6, the floor raises it to 6. The nearest enemy
    /// transform is returned as is, and may be null if GetNearestPlayer gives none.
    /// </summary>
    public static (Vector3, Transform) CalculatePlayerPosition(Vector3 pos, bool isSpell = false)
    {
        Transform transform = null;
        float distance = 0;
        var nearestPlayerData = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.GetNearestPlayer();
        distance = nearestPlayerData.Item1;
        transform = nearestPlayerData.Item2;
        // The first item of the nearest-player result is compared directly with pos.x as an x
        // coordinate, and the smaller one wins.
        float xCoordinate = distance < pos.x ? distance : pos.x;
        // Spells ignore the nearest enemy and are capped only at the enemy start x. With pos.x 8
        // and an enemy start of 7, x becomes 7.
        if (isSpell)
        {
            xCoordinate = pos.x;
            if (xCoordinate > Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0])
            {
                xCoordinate = Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0];
            }
        }
        // The player-start floor runs last, so it wins over both caps when they conflict.
        if (xCoordinate < Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0])
        {
            xCoordinate = Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0];
        }
        Vector3 newPos = new Vector3(xCoordinate, pos.y, pos.z);
        return (newPos, transform);
    }

    public static void SetRemoteDefaultValue()
    {
        // Clear comes first because Dictionary.Add throws on a duplicate key, so calling this
        // twice would otherwise fail.
        remoteValues.Clear();
        remoteValues.Add(USER_CHURN, "{\"order\":\"offerCards#offerCompo#packGem#vip#oneTime#packChest#packCard#packCoin\"}");
        remoteValues.Add(SHOP_ORDER, "offerCards#packCard#offerCompo#oneTime#vip#packChest#packGem#packCoin");
        remoteValues.Add("OFFER_REACTIVE", 300000);
        remoteValues.Add("FORCE_ACTIVE_VIP", false);
        remoteValues.Add("FORCE_ACTIVE_ONE_TIME", false);
        remoteValues.Add("FORCE_ACTIVE_OFFER_CARD", false);
        remoteValues.Add("FORCE_ACTIVE_COMBO", false);
    }
    /// <summary>
    /// GenerateData is async void and is not awaited, so this returns while loading is still
    /// running. Callers must wait for StaticDatagame.InitDataDone to turn true, not for this call
    /// to return. The PlayerPrefs writes below happen before the data is loaded.
    /// </summary>
    public static void ReadDatabase()
    {
        StaticDatagame.InitDataDone = false;

        GenerateData();
        PlayerPrefs.SetInt("first_start", 1);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("FirstInit") == 0)
        {
            PlayerPrefs.SetInt("FirstInit", 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The steps run one after another on the thread pool, each awaited before the next starts. If
    /// any step throws, the last line is never reached and InitDataDone stays false.
    /// </summary>
    async static void GenerateData()
    {
        await Task.Run(() =>
        {
            LoadDefaultValue();
        });

        // GetInt returns 0 for a missing key, so a fresh install loads the tutorial. Once
        // tutorial_complete is non-zero, battleTutorial stays unset on this path.
        if (PlayerPrefs.GetInt(TUTORIAL_COMPLETE) == 0)
            await Task.Run(() => LoadTutorial());
        await Task.Run(() => LoadCharacter());
        await Task.Run(() => LoadCampaign());

        StaticDatagame.InitDataDone = true;
    }

    public static void LoadDefaultValue()
    {
        // Deserializes the "constants" object into Gamemanager.ConstantValue.
        // CalculatePlayerPosition reads start points from it later.
        var constData = JSON.Parse(data)[CONSTANTS];
        Singleton<Gamemanager>.Instance.ConstantValue = JsonUtility.FromJson<Constant>(constData.ToString());
    }

    /// <summary>
    /// Fills four Gamemanager tables from the "castle" and "character" sections. Entries are looked
    /// up by generated keys "level_1" to "level_N" (or "character_", "skill_"), where N is the
    /// node's child count. The numbering must have no gaps, or a lookup gets a missing node.
    /// </summary>
    public static void LoadCharacter()
    {
        Singleton<Gamemanager>.Instance.DataTowers.Clear();
        var currentTowerLevelData = JSON.Parse(data)[CASTLE];
        var towerLevelData = currentTowerLevelData["level_data"];
        // Towers are keyed 1..N by position, not by any id in the JSON.
        for (int i = 0; i < towerLevelData.Count; i++)
        {
            Singleton<Gamemanager>.Instance.DataTowers.Add((i + 1), JsonUtility.FromJson<TowerData>(towerLevelData[LEVEL_ + (i + 1)].ToString()));
        }

        var currentCharacterInfoData = JSON.Parse(data)[CHARACTER][INFO_DATA];
        // Characters are keyed by character.id, not by index. Two entries with the same id make
        // Add throw.
        Singleton<Gamemanager>.Instance.Enemydata = new Dictionary<int, Enemydata>();
        for (int i = 0; i < currentCharacterInfoData.Count; i++)
        {
            var character = JsonUtility.FromJson<CharacterModel>(currentCharacterInfoData[CHARACTER_ + (i + 1)].ToString());
            Singleton<Gamemanager>.Instance.Enemydata.Add(character.id, new Enemydata(character.id,
                                                                                      character.name,
                                                                                      character.characterLand,
                                                                                      character.characterTargetAttacks,
                                                                                      character.moveSpeed,
                                                                                      character.rangeAttack,
                                                                                      character.mana,
                                                                                      character.countDown,
                                                                                      character.description,
                                                                                      character.characterCard,
                                                                                      !character.targetAttack,
                                                                                      character.timeReloadCard,
                                                                                      character.characterType,
                                                                                      character.unlockSkills,
                                                                                      character.numberSpam,
                                                                                      character.yOffset));
        }

        Singleton<Gamemanager>.Instance.EnemyDataFollowLevels.Clear();
        var enemyDataFollowLevel = JSON.Parse(data)[CHARACTER][LEVEL_DATA];
        for (int i = 0; i < enemyDataFollowLevel.Count; i++)
        {
            List<EnemyDataFollowLevel> enemyFollowLevel = new List<EnemyDataFollowLevel>();
            EnemyDataFollowLevel enemyDataFollowLevels = null;
            // Characters in the spell collection also parse their per-level "properties" array
            // into SpellDataElement items. All others have properties set to null.
            if (UltiGenerics.ExistInSpellCollection(i + 1))
            {
                for (int j = 0; j < enemyDataFollowLevel[CHARACTER_ + (i + 1)].Count; j++)
                {
                    var value = enemyDataFollowLevel[CHARACTER_ + (i + 1)][LEVEL_ + (j + 1)];
                    enemyDataFollowLevels = JsonUtility.FromJson<EnemyDataFollowLevel>(value.ToString());
                    enemyDataFollowLevels.properties = JsonHelper.FromJson<SpellDataElement>(JsonHelper.FixJson(value["properties"].ToString()));

                    enemyFollowLevel.Add(enemyDataFollowLevels);
                }
            }
            else
            {
                for (int j = 0; j < enemyDataFollowLevel[CHARACTER_ + (i + 1)].Count; j++)
                {
                    enemyDataFollowLevels = JsonUtility.FromJson<EnemyDataFollowLevel>(enemyDataFollowLevel[CHARACTER_ + (i + 1)][LEVEL_ + (j + 1)].ToString());
                    enemyDataFollowLevels.properties = null;
                    enemyFollowLevel.Add(enemyDataFollowLevels);
                }
            }
            // Keyed by the characterId of the first level entry, so each character needs at least
            // one level, or indexing [0] throws.
            Singleton<Gamemanager>.Instance.EnemyDataFollowLevels.Add(enemyFollowLevel[0].characterId, enemyFollowLevel);
        }

        Singleton<Gamemanager>.Instance.CharacterSkillData.Clear();
        var characterSkillData = JSON.Parse(data)[CHARACTER]["skill-data"];
        for (int i = 0; i < characterSkillData.Count; i++)
        {
            Singleton<Gamemanager>.Instance.CharacterSkillData.Add((i + 1), JsonUtility.FromJson<CharacterSkillData>(characterSkillData["skill_" + (i + 1)].ToString()));
        }
    }
    public static void LoadDailyReward()
    {
    }
    /// <summary>
    /// Reads only "tutorial_1". Chest reward items are copied field by field from name, value and
    /// characterId, and the turn plan comes from the "tutorialTurns" array.
    /// </summary>
    public static void LoadTutorial()
    {
        var tutorialNode = JSON.Parse(data)["tutorial"];
        battleTutorial = new BattleTutorial();
        var tutorial = tutorialNode["tutorial_1"];
        var chestRewardNode = tutorial["chestReward"];
        ChestReward chestReward = new ChestReward();
        chestReward.chestType = chestRewardNode["chestType"].Value;
        chestReward.item = new List<RewardModel>();
        for (int i = 0; i < chestRewardNode["item"].Count; i++)
        {
            RewardModel rewardModel = new RewardModel();
            rewardModel.type = (string)chestRewardNode["item"][i]["name"];
            rewardModel.value = chestRewardNode["item"][i]["value"].AsInt;
            rewardModel.characterId = chestRewardNode["item"][i]["characterId"].AsInt;
            chestReward.item.Add(rewardModel);
        }
        battleTutorial.chestReward = chestReward;

        battleTutorial.tutorialTurns = JsonHelper.FromJson<GamePlan>(JsonHelper.FixJson(tutorial["tutorialTurns"].ToString()));
    }

    /// <summary>
    /// Campaign levels are keyed 1..N from "level_1"…"level_N" under map.level-data. Clear first so
    /// reloading does not hit duplicate keys.
    /// </summary>
    public static void LoadCampaign()
    {
        Singleton<Gamemanager>.Instance.DataCampaign.Clear();
        var campaignData = JSON.Parse(data)[MAP][LEVEL_DATA];
        for (int i = 0; i < campaignData.Count; i++)
        {
            Singleton<Gamemanager>.Instance.DataCampaign.Add((i + 1), JsonUtility.FromJson<CampaignData>(campaignData[LEVEL_ + (i + 1)].ToString()));
        }
    }

    /// <summary>
    /// Flattens the skus object by string surgery instead of walking the JSON. Braces are removed,
    /// pairs are split on ',' and each pair on ':', with quotes stripped. For example,
    /// {"x":"1.99","y":"4.99"} gives entries 0 → (x, 1.99) and 1 → (y, 4.99). This works only for a
    /// flat object whose keys and values contain no comma, colon or brace.
    /// </summary>
    public static void LoadSkuItem()
    {
        SkuItem.Clear();
        string jsonDataCard = JSON.Parse(data)["in_app_purchases"]["skus"].ToString();
        jsonDataCard = jsonDataCard.Replace("{", "").Replace("}", "");
        var jsonCards = jsonDataCard.Split(',');
        int i = 0;
        foreach (string v in jsonCards)
        {
            var jsonCard = v.Split(':');
            var productId = jsonCard[0].Replace("\"", "");
            var price = jsonCard[1].Replace("\"", "");
            SkuItem.Add(i, new BeCastleIAPObject(productId, price));
            i++;
        }

        // InitSku runs only after SkuItem is refilled.
        IAPManager.GetInstance().InitSku();
    }

    /// <summary>
    /// Formats the seconds left until the daily moment milisecond after UTC midnight, for example
    /// "1h02m".
    /// </summary>
    public static string WaitTime(int milisecond)
    {
        var totalTime = ConvertTime(milisecond);

        return SecondToDateTime((int)totalTime);
    }

    /// <summary>
    /// Returns the seconds from now until the next daily moment that lies milisecond after UTC
    /// midnight. If today's moment is still ahead or exactly now, it counts to today's, otherwise
    /// to tomorrow's. With 3,600,000 (01:00 UTC), now 00:30 gives 1800, and now 02:00 gives 82,800.
    /// </summary>
    public static long ConvertTime(int milisecond)
    {
        var dateTimeStart = DateTime.UtcNow;
        DateTime newTimeStart = new DateTime(dateTimeStart.Year, dateTimeStart.Month, dateTimeStart.Day, 0, 0, 0, 0);
        DateTime serverTime;

        serverTime = newTimeStart.AddMilliseconds(milisecond);

        if ((dateTimeStart - serverTime).TotalSeconds <= 0)
        {
            var span = serverTime.Subtract(dateTimeStart);
            return (long)span.TotalSeconds;
        }
        else
        {
            newTimeStart = new DateTime(dateTimeStart.Year, dateTimeStart.Month, dateTimeStart.Day, 0, 0, 0, 0);
            newTimeStart = newTimeStart.AddDays(1);
            var span = newTimeStart.AddMilliseconds(milisecond).Subtract(dateTimeStart);
            return (long)span.TotalSeconds;
        }
    }

    /// <summary>
    /// True only when today's daily moment (UTC midnight plus milisecond) has passed and the saved
    /// crown finish time is before that moment. An empty saved time gives false before any parsing.
    /// DateTime.Parse reads the saved string in the current culture.
    /// </summary>
    public static bool IsChestCrownReady(int milisecond)
    {
        var dateTimeStart = DateTime.UtcNow;
        var newTimeStart = new DateTime(dateTimeStart.Year, dateTimeStart.Month, dateTimeStart.Day, 0, 0, 0, 0);
        var serverTime = newTimeStart.AddMilliseconds(milisecond);

        if (UserDatabaseController.GetTimeCrownFinish().Equals(""))
            return false;

        var finishTimeCrown = DateTime.Parse(UserDatabaseController.GetTimeCrownFinish());


        if ((dateTimeStart - serverTime).TotalSeconds >= 0)
        {
            if ((serverTime - finishTimeCrown).TotalSeconds > 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Shows only the two largest units, and drops the seconds whenever hours or minutes are
    /// present. second / 3600 is already integer division before FloorToInt. Examples: 3725 →
    /// "1h02m", 125 → "02m", 5 → "05s", 0 → "".
    /// </summary>
    public static string SecondToDateTime(int second)
    {
        int hours = Mathf.FloorToInt(second / 3600);
        int minutes = Mathf.FloorToInt((second - hours * 3600) / 60);
        int seconds = second - (hours * 3600 + minutes * 60);
        string hourString = hours > 0 ? hours + "h" : "";
        string minuteString = minutes >= 10 ? minutes + "m" : "0" + minutes + "m";
        string secondString = seconds >= 10 ? seconds + "s" : "0" + seconds + "s";
        if (hours == 0)
        {
            if (minutes == 0)
            {
                minuteString = "";
                if (seconds == 0)
                {
                    secondString = "";
                }
            }
            else
            {
                secondString = "";
            }
        }
        else
        {
            secondString = "";
        }
        return hourString + minuteString + secondString;
    }

    /// <summary>
    /// Maps upper-case chest names to KindOfChest. Any other name, including a different case,
    /// falls back to FullSlot.
    /// </summary>
    public static KindOfChest GetKindOfChest(string chestName)
    {
        KindOfChest kindOfChest = KindOfChest.FullSlot;
        switch (chestName)
        {
            case "WOOD":
                kindOfChest = KindOfChest.Wood;
                break;
            case "SILVER":
                kindOfChest = KindOfChest.Silver;
                break;
            case "GOLD":
                kindOfChest = KindOfChest.Gold;
                break;
            case "VICTORY":
                kindOfChest = KindOfChest.Victory;
                break;
            case "RARE":
                kindOfChest = KindOfChest.Rare;
                break;
            case "MAGIC":
                kindOfChest = KindOfChest.Magic;
                break;
            case "SUPER_MAGIC":
                kindOfChest = KindOfChest.SuperMagic;
                break;
            case "LEGENDARY":
                kindOfChest = KindOfChest.Legendary;
                break;
        }
        return kindOfChest;
    }

    /// <summary>
    /// TimeDelta estimates the client clock minus the server clock in milliseconds, minus the ping,
    /// once GetTimeDelta has run. The -10000 initial value holds until then.
    /// </summary>
    public static float TimeDelta = -10000;
    public static float serverDelta = 0;

    /// <summary>
    /// clientTime is the client's send time echoed back, so now minus clientTime is the round trip,
    /// and ping is half of it. The integer division drops the remainder, so 201 gives 100. For
    /// example, sent at 1000, now 1200 and serverTime 5000 give ping 100 and TimeDelta 1200 − 5000
    /// − 100 = −3900.
    /// </summary>
    public static void GetTimeDelta(double clientTime, double serverTime)
    {
        int newPing = (int)((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds - clientTime);
        lastPing = ping;
        ping = newPing / 2;

        TimeDelta = (int)(-serverTime + (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds) - ping;

        // The ping display refreshes only while the "Gameplay" scene is active.
        if (SceneManager.GetActiveScene().name.Equals("Gameplay"))
        {
            GamePlayDataController.Instance.UpdatePing();
        }
    }

    /// <summary>
    /// Converts a server timestamp in milliseconds to local time with TimeDelta and returns the
    /// seconds until then, never below zero. With TimeDelta −3900, time 5300 maps to local 1400, so
    /// at local 1200 it returns 0.2.
    /// </summary>
    public static float GetTimeDelay(double time)
    {
        double timeDelay = (new DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(time + TimeDelta) - DateTime.UtcNow).TotalSeconds;

        if (timeDelay < 0)
            timeDelay = 0;

        return (float)timeDelay;
    }

    /// <summary>
    /// Indexes Enemydata directly, so an id that LoadCharacter did not load throws
    /// KeyNotFoundException.
    /// </summary>
    public static IECharacterCard GetCharacterCard(int id)
    {
        return Singleton<Gamemanager>.Instance.Enemydata[id].CharacterCard;
    }

    public static IECharacterType GetCharacterType(int id)
    {
        return Singleton<Gamemanager>.Instance.Enemydata[id].CharacterType;
    }

    public static IECharacterSubType GetCharacterSubType(int id)
    {
        return Singleton<Gamemanager>.Instance.Enemydata[id].CharacterSubType;
    }

    /// <summary>
    /// The canary build shares the develop maintenance flag key, and only production has its own.
    /// </summary>
    public static string GetMaintainBranch()
    {
        switch (Singleton<Gamemanager>.Instance.BuildBranch)
        {
            case BUILD_BRANCH.production:
                return MAINTAIN_PRODUCTION;
            case BUILD_BRANCH.develop:
                return MAINTAIN_DEVELOP;
            case BUILD_BRANCH.canary:
                return MAINTAIN_DEVELOP;
            default:
                return MAINTAIN_DEVELOP;
        }
    }

    public static string GetVersionBranch()
    {
        switch (Singleton<Gamemanager>.Instance.BuildBranch)
        {
            case BUILD_BRANCH.production:
                return CURRENT_VERSION_PRODUCTION;
            case BUILD_BRANCH.develop:
                return CURRENT_VERSION_DEV;
            case BUILD_BRANCH.canary:
                return CURRENT_VERSION_CANARY;
            default:
                return CURRENT_VERSION_DEV;
        }
    }

    /// <summary>
    /// Gives the branch name used for remote paths. Production, develop and canary each map to
    /// their own name.
    /// </summary>
    public static string GetBranch()
    {
        switch (Singleton<Gamemanager>.Instance.BuildBranch)
        {
            case BUILD_BRANCH.production:
                return PRODUCT;
            case BUILD_BRANCH.develop:
                return DEVELOP;
            case BUILD_BRANCH.canary:
                return CANARY;
            default:
                return CURRENT_VERSION_DEV;
        }
    }

    public static string GetMaintainTimeBranch()
    {
        switch (Singleton<Gamemanager>.Instance.BuildBranch)
        {
            case BUILD_BRANCH.production:
                return MAINTAIN_TIME_PRODUCTION;
            case BUILD_BRANCH.develop:
                return MAINTAIN_TIME_DEVELOP;
            case BUILD_BRANCH.canary:
                return MAINTAIN_TIME_DEVELOP;
            default:
                return MAINTAIN_TIME_DEVELOP;
        }
    }

    /// <summary>
    /// Replaces the bot list with the "bot" array of the given JSON, passed through JsonHelper.
    /// </summary>
    public static void ParseBotData(string json)
    {
        roboData.Clear();
        roboData.AddRange(JsonHelper.FromJson<RoboData>(JsonHelper.FixJson(JSON.Parse(json)["bot"].ToString())));
    }

    /// <summary>
    /// The receipt JSON is nested: a "Payload" string holds a "json" string, which holds
    /// purchaseTime in milliseconds since the epoch. timePurchaseSubcription is always overwritten.
    /// The flag is set only when the purchase is recent enough for its sku: 168 hours (7 days) for
    /// br_sub_1, or 720 hours (30 days) for br_sub_2. Older purchases and other skus leave
    /// IsBuySubcription unchanged.
    /// </summary>
    public static void GetExpireTime(string jsonString, string sku)
    {
        var jsonObject = JSON.Parse(jsonString);
        var payLoad = jsonObject["Payload"].Value;
        var jsonPayLoad = JSON.Parse(payLoad);
        var json = jsonPayLoad["json"].Value;
        var jsonObjectData = JSON.Parse(json);
        var time = jsonObjectData["purchaseTime"].AsDouble;
        timePurchaseSubcription = time;
        var purchaseTime = new DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(time);
        var presentTime = DateTime.UtcNow;
        if (sku.Equals("br_sub_1"))
        {
            if ((presentTime - purchaseTime).TotalHours < 168)
            {
                IsBuySubcription = true;
                return;
            }
        }
        else if (sku.Equals("br_sub_2"))
        {
            if ((presentTime - purchaseTime).TotalHours < 720)
            {
                IsBuySubcription = true;
                return;
            }
        }
    }

    /// <summary>
    /// Integer version of GetKindOfChest: 0..7 follow the same order as the names there, and any
    /// other value gives FullSlot.
    /// </summary>
    public static KindOfChest GetKindOfChestInt(int chestName)
    {
        KindOfChest kindOfChest = KindOfChest.FullSlot;
        switch (chestName)
        {
            case 0:
                kindOfChest = KindOfChest.Wood;
                break;
            case 1:
                kindOfChest = KindOfChest.Silver;
                break;
            case 2:
                kindOfChest = KindOfChest.Gold;
                break;
            case 3:
                kindOfChest = KindOfChest.Victory;
                break;
            case 4:
                kindOfChest = KindOfChest.Rare;
                break;
            case 5:
                kindOfChest = KindOfChest.Magic;
                break;
            case 6:
                kindOfChest = KindOfChest.SuperMagic;
                break;
            case 7:
                kindOfChest = KindOfChest.Legendary;
                break;
        }
        return kindOfChest;
    }

    /// <summary>
    /// Reads the USER_CHURN remote-config value, not SHOP_ORDER. Its "order" string is split on '#'
    /// into slot indexes. With the default USER_CHURN value, slot 0 is offerCards and slot 1 is
    /// offerCompo. The local data hides the static field of the same name.
    /// </summary>
    public static void ParseShopOrder()
    {
        var data = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(USER_CHURN).StringValue;
        var dataList = JSON.Parse(data)["order"].Value.Split('#').ToList();
        ShopOder.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            ShopOder.Add(i, dataList[i]);
        }
    }

    /// <summary>
    /// Builds purchase info from an Android store receipt: TransactionID comes from the outer
    /// object, signature from the Payload, and the other fields from the nested json string. An
    /// empty string gives null instead of a parse.
    /// </summary>
    public static IAPInformation GetIAPAndroidInfo(string jsonString)
    {
        if (jsonString.Equals(""))
            return null;

        var jsonObject = JSON.Parse(jsonString);
        var payLoad = jsonObject["Payload"].Value;
        var json = JSON.Parse(payLoad)["json"].Value;
        var purchaseTime = JSON.Parse(json)["purchaseTime"].AsLong;
        var os = "ANDROID";
        var productId = JSON.Parse(json)["productId"].Value;
        var IAPId = UserDatabaseController.GetIAPType(productId);
        var transactionID = JSON.Parse(jsonString)["TransactionID"].Value;
        var state = JSON.Parse(json)["purchaseState"].AsInt;
        var purchaseToken = JSON.Parse(json)["purchaseToken"].Value;
        var signature = JSON.Parse(payLoad)["signature"].Value;

        return new IAPInformation(os, IAPId, transactionID, productId, state, purchaseTime, purchaseToken, signature, UserDatabaseController.GetUserID());
    }

    /// <summary>
    /// Builds purchase info from an iOS receipt, using only the first in_app entry. status comes
    /// from the outer object. Purchase token and signature are left empty.
    /// </summary>
    public static IAPInformation GetIAPIOSInfo(string jsonString)
    {
        if (jsonString.Equals(""))
            return null;

        var jsonObject = JSON.Parse(jsonString);
        var receipt = jsonObject["receipt"].Value;
        var purchaseTime = JSON.Parse(receipt)["receipt_creation_date_ms"].AsLong;
        var os = "IOS";
        var productId = JSON.Parse(receipt)["in_app"][0]["product_id"].Value;
        var IAPId = UserDatabaseController.GetIAPType(productId);
        var transactionID = JSON.Parse(receipt)["in_app"][0]["transaction_id"].Value;
        var state = JSON.Parse(jsonString)["status"].AsInt;
        var purchaseToken = "";
        var signature = "";

        return new IAPInformation(os, IAPId, transactionID, productId, state, purchaseTime, purchaseToken, signature, UserDatabaseController.GetUserID());
    }

    /// <summary>
    /// The methods below wrap ObscuredPrefs for a few fixed keys. Only SetOPTimeGetShop calls Save
    /// straight away.
    /// </summary>
    public static string GetObscuredPlayerPrefsDatabase()
    {
        return ObscuredPrefs.GetString(DATABASE);
    }

    public static void SetObscuredPlayerPrefsDatabase(string data)
    {
        ObscuredPrefs.SetString(DATABASE, data);
    }

    public static void DeleteObscuredPlayerPrefsDatabase()
    {
        ObscuredPrefs.DeleteKey(DATABASE);
    }

    public static string GetOPCurrentDatabase()
    {
        return ObscuredPrefs.GetString(CURRENT_DATABASE);
    }

    public static void SetOPCurrentDatabase(string data)
    {
        ObscuredPrefs.SetString(CURRENT_DATABASE, data);
    }

    public static void DeleteOPCurrentDatabase()
    {
        ObscuredPrefs.DeleteKey(CURRENT_DATABASE);
    }

    /// <summary>
    /// The key depends on the build branch through GetVersionBranch, so each branch keeps a
    /// separate saved value.
    /// </summary>
    public static string GetOPCurrentBranch()
    {
        return ObscuredPrefs.GetString(GetVersionBranch());
    }

    public static void SetOPCurrentBranch(string data)
    {
        ObscuredPrefs.SetString(GetVersionBranch(), data);
    }

    public static void DeleteOPCurrentBranch()
    {
        ObscuredPrefs.DeleteKey(GetVersionBranch());
    }

    public static string GetOpTimeGetShop()
    {
        return ObscuredPrefs.GetString(KeyTimeGetShop);
    }

    public static void SetOPTimeGetShop(string data)
    {
        ObscuredPrefs.SetString(KeyTimeGetShop, data);
        ObscuredPrefs.Save();
    }

    public static void DeleteOPTimeGetShop()
    {
        ObscuredPrefs.DeleteKey(KeyTimeGetShop);
    }
}
