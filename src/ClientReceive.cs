/*
 * Static handlers that turn GameSparks responses, script messages and real-time packets into
 * updates of the local user data, game state and UI. Request responses and script messages are
 * handled one per method: each parses the response's ScriptData JSON, writes the result into
 * UserDatabaseController, Config or DBManager, and then refreshes whichever UI controller instance
 * is present. Real-time battle packets go through packetReceived, which drains a shared queue and
 * dispatches on the op code. The packet handlers read fields by fixed 1-based positions, so sender
 * and receiver must agree on each layout. Config.userID is set on authentication, so
 * authentication must finish before connect and disconnect packets can be attributed to the right
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using MEC;
using GameSparks.RT;
using UnityEngine.SceneManagement;
using GameSparks.Core;
using UnityEngine.UI;
using System;
using TMPro;
using GameSparks.Api.Requests;
using SimpleJSON;
using SIS;
using Minevik.Popup;
using ELRERIA.Firebase;
using Random = UnityEngine.Random;

/// <summary>
/// Holds no instance state; everything shared lives in static fields and in the singletons it
/// calls.
/// </summary>
public class ClientReceive
{
    /// <summary>
    /// Shared buffer of real-time packets waiting to be dispatched. It is cleared when a match is
    /// found so that a new battle starts with an empty queue.
    /// </summary>
    public static Queue<RTPacket> QueuePacket = new Queue<RTPacket>();
    public static void RegisterResponse(RegistrationResponse response)
    {

    }
    /// <summary>
    /// Stores the user id before loading the user data, because later packet handlers compare
    /// incoming ids against Config.userID.
    /// </summary>
    public static void AuthenticationResponse(AuthenticationResponse response)
    {
        Config.userID = response.UserId;
        UserDatabaseController.ReceiveUserData(response.ScriptData.JSON);
        // ReceiveUserData must run first so that the emote deck check below sees the loaded data.
        // A null deck and an empty deck are both treated as a new account.
        if (UserDatabaseController.GetEmoteDeck() == null || UserDatabaseController.GetEmoteDeck().Count == 0)
        {
            // Sends the base deck to the server and also creates the local base entries, so server
            // and client start from the same emote set.
            ClientRequest.UpdateEmotionDeck(UserDatabaseController.CreateBaseEmoteDeck());
            UserDatabaseController.CreateBaseEmoteFound();
        }
    }

    private static bool isFirstRequestShop = true;

    #region MatchMaking
    public static void MatchMakingResponse(MatchmakingResponse response)
    {

    }

    /// <summary>
    /// Ignored unless the Menu scene is active and the arena UI is still searching, so a late
    /// message after the search was cancelled changes nothing.
    /// </summary>
    public static void MatchFoundMessageReceiver(MatchFoundMessage message)
    {
        if (SceneManager.GetActiveScene().name.Equals("Menu") && GuiMenuController.Instance.ArenaUI.isFindingMatch)
        {
            // Drops packets left over from any earlier session before the listener for this match
            // is created.
            QueuePacket.Clear();
            GameSparksManager.Instance.CreateRTListener(message);
            Config.CreateBattlePlayers(message);
            GuiMenuController.Instance.ArenaUI.ShowMatchFound(message);
        }
    }

    public static void MatchNotFoundMessageReceiver(MatchNotFoundMessage message)
    {
        // Float overload of Random.Range, so the not-found view is shown after a delay of anywhere
        // from 0 to 3 seconds.
        var numrandom = Random.Range(0f, 3f);
        try
        {
            Timing.CallDelayed(numrandom, () =>
            {
                GuiMenuController.Instance.ArenaUI.MatchNotFound(message);
            });
        }
        catch (Exception)
        {
            //protected false by GuiMenu destroy before call this function!
        }
    }
    #endregion
    #region battle
    public static void ChallengeStartedMessageReceiver(ChallengeStartedMessage message)
    {

    }

    public static void PlayUnitResponse(LogChallengeEventResponse response)
    {
    }

    public static void ChallengeWonMessageReceiver(ChallengeWonMessage message)
    {
    }

    public static void ChallengeLostMessageReceiver(ChallengeLostMessage message)
    {
    }

    public static void OnBattleResultMessageReceived(ScriptMessage_BattleResult scriptMessage)
    {
        // Passes the "message" field of the message JSON as the quit-battle key.
        StaticDatagame.SetKeyQuitBattle(JSON.Parse(scriptMessage.Data.JSON)["message"].Value);
    }

    public static void OnArenaChangeMessageReceived(ScriptMessage_ArenaChange scriptMessage)
    {
        Debug.Log(scriptMessage.Data.JSON);
        // The arena-change payload is handled by the same shop-bundle initializer as
        // GetShopResponse.
        UserDatabaseController.InitShopBundle(scriptMessage.Data.JSON);
    }
    public static void OnLevelUpMessageReceived(ScriptMessage_LevelUp scriptMessage)
    {
        Debug.Log(scriptMessage.Data.JSON);
        Config.isLevelUp = true;
    }
    public static void OnMaintainMessageReceived(ScriptMessage_MaintainNotice  scriptMessage)
    {
        // Replaces the whole RemoteConfig object before the maintenance check runs, so the check
        // reads the new values.
        Config.RemoteConfig = JsonUtility.FromJson<RemoteConfig>(scriptMessage.Data.JSON);
        LoadingController.Instance.CheckMaintain();
    }

    #endregion
    /// <summary>
    /// Entry point for real-time packets. The incoming packet is appended to the shared queue and
    /// the loop dispatches everything queued, oldest first, until the queue is empty.
    /// </summary>
    public static void packetReceived(RTPacket _packet)
    {
        QueuePacket.Enqueue(_packet);

        while (QueuePacket.Count > 0)
        {
            RTPacket packet = QueuePacket.Dequeue();
            // Negative op codes are error packets. They go to the error handler and are never
            // matched by the switch.
            if (packet.OpCode < 0)
            {
                ErrorResponse.packetReceivedError(packet);
                continue;
            }
            switch (packet.OpCode)
            {
                // Fields 1 to 7 are team, temp id, tower type, level, current health, owner user
                // id and time, passed on in that same order.
                case OpCodeReceive.TOWER_LEVEL:
                    int team = packet.Data.GetInt(1).Value;
                    int tempId = packet.Data.GetInt(2).Value;
                    string towerType = packet.Data.GetString(3);
                    int towerLevel = packet.Data.GetInt(4).Value;
                    int towerCurrentHealth = packet.Data.GetInt(5).Value;
                    string towerUserOwnerId = packet.Data.GetString(6);
                    double  time = packet.Data.GetDouble(7).Value ;
                    GamePlayDataController.Instance.ReceiveTowerLevel(team,
		             tempId,
		             towerType,
		             towerLevel,
		             towerCurrentHealth,
		             towerUserOwnerId,
                     time);
                    break;

                // The field order in the packet differs from the argument order of
                // ReceivePlayCard. For example, temp id is field 4 but the first argument, and
                // card name is field 1 but the fifth argument.
                case OpCodeReceive.PLAY_CARD:
                    string cardName = packet.Data.GetString(1); 
                    int level = packet.Data.GetInt(2).Value; 
                    int Pteam = packet.Data.GetInt(3).Value;
                    int tempID= packet.Data.GetInt(4).Value;
                    var Position = packet.Data.GetVector3(5).Value;
                    double timeSend = packet.Data.GetDouble(6).Value;
                    int isSync = packet.Data.GetInt(7).Value;
                    // Field 7 is an int flag: only 1 becomes true, and any other value becomes
                    // false.
                    GamePlayDataController.Instance.ReceivePlayCard(tempID,
                    Pteam,
                    Position,
                    level,
                    cardName,
                    timeSend,
                    isSync == 1 ? true : false
                    
                    );
                    break;

                // Position comes as a Vector3 in field 3, with a separate float in field 4 that is
                // passed as its own argument ahead of the card name.
                case OpCodeReceive.UNIT_ATTACK:
                    string Ucard = packet.Data.GetString(1);
                    int Ugenid1 = packet.Data.GetInt(2).Value;
                    Vector3 UPosition = packet.Data.GetVector3(3).Value;
                    float UPositionY = packet.Data.GetFloat(4).Value;
                    double UTime = packet.Data.GetDouble(5).Value;
                GamePlayDataController.Instance.UnitAttack(Ugenid1,
                      UPositionY,
					  Ucard,
					  UPosition,
                      UTime);
                    break;

                case OpCodeReceive.UNIT_DAMAGE:
                    int genID = packet.Data.GetInt(1).Value; 
                    int Damage = packet.Data.GetInt(2).Value; 
                    // Same int-to-bool rule as the sync flag: only 1 means true.
                    bool isProp = packet.Data.GetInt(3).Value == 1 ? true : false;
                    var Bposition = packet.Data.GetVector3(4).Value;
                    int IsAttack = packet.Data.GetInt(5).Value;
                    GamePlayDataController.Instance.UnitDamage(genID, Damage, isProp, Bposition, IsAttack);
                    break;
                case OpCodeReceive.SPAWN_SUMMON:
                    int sgentID = packet.Data.GetInt(1).Value; //cardID
                    int steam = packet.Data.GetInt(2).Value; //team
                    int Slevel = packet.Data.GetInt(3).Value; //Slevel
                    int sowner = packet.Data.GetInt(4).Value; //owner
                    var Sposition = packet.Data.GetVector3(5).Value;

                    string skey = packet.Data.GetString(6);
                    GamePlayDataController.Instance.SpawnSummon(sgentID, steam, Slevel, sowner, Sposition, skey);
                    break;
                // Both fields are raw strings. GetBotResultResponse feeds the same BattleResult
                // method from its own path.
                case OpCodeReceive.BATTLE_RESULT:
                    string code= packet.Data.GetString(1);
                    string rewardInfo = packet.Data.GetString(2);
                    GamePlayDataController.Instance.BattleResult(code, rewardInfo);
                    break;
                case OpCodeReceive.MESSAGE_REPLY:
                    int userchatID = packet.Data.GetInt(1).Value;
                    int ID = packet.Data.GetInt(2).Value;
                    string emoteemoteID = packet.Data.GetString(3);
                    GamePlayDataController.Instance.ReceiveMessage( userchatID,  ID,  emoteemoteID);
                    break;
                // Echoes the received timestamp back to the server unchanged.
                case OpCodeReceive.PING:
                    ClientRequest.SendPing(packet.Data.GetDouble(1).Value);
                    break;
                // Field 1 is taken as the server time and field 2 as the client time. Both go to
                // Config.GetTimeDelta.
                case OpCodeReceive.DELTA_TIME:
                    double Stime= packet.Data.GetDouble(1).Value;
                    double  Ctime= packet.Data.GetDouble(2).Value; 
                    Config.GetTimeDelta(Stime, Ctime);
                    break;
                case OpCodeReceive.PLAYER_CONNECTED:
                    // A packet naming any id other than our own is about the opponent. This relies
                    // on Config.userID having been set in AuthenticationResponse.
                    if (!packet.Data.GetString(1).Equals(Config.userID))
                    {
                        Config.enemyState = RTPLAYER_STATE.CONNECT;
                        Gamemanager.Instance.OpponentConnect();
                    }
                    else
                    {
                        Config.playerState = RTPLAYER_STATE.CONNECT;
                        CheckDeltaTime();
                      
                    }
                    break;
                // Same id test as for connect. Only the opponent's disconnect notifies
                // Gamemanager; our own only updates playerState.
                case OpCodeReceive.PLAYER_DISCONNECT:
                    if (!packet.Data.GetString(1).Equals(Config.userID))
                    {
                        Config.enemyState = RTPLAYER_STATE.DISCONNECT;
                        Gamemanager.Instance.OpponentDisconnect();
                    }
                    else
                    {
                        Config.playerState = RTPLAYER_STATE.DISCONNECT;
                    }
                    break;
				case OpCodeReceive.SYNC:
					// A value of 0 in field 2 skips the whole packet. Field 1 is not read here.
					if (packet.Data.GetInt(2).Value != 0)
					{
						// Fields 3 to 7 form a fixed header. The last of them, field 7, gives the
						// number of character records that follow.
						int gemLevel = packet.Data.GetInt(3).Value;
						int stockCardIndex = packet.Data.GetInt(4).Value;
						int listCardIndexLength = packet.Data.GetInt(5).Value;
						int towerLenghtPacket = packet.Data.GetInt(6).Value;
						int characterLengthPacket = packet.Data.GetInt(7).Value;

						List<CharacterReceive> listChararterRecieves = new List<CharacterReceive>();

						// Each character uses six consecutive fields in the order genID, id,
						// level, health, position, user id.
						for (int i = 0; i < characterLengthPacket; i++)
						{
							// Each record starts at field 8 plus six times its index. Record 0
							// covers fields 8 to 13, and record 1 starts at 14 and ends at 19.
							uint stating = 8 + ((uint)i * 6); //6 la count cua data

							CharacterReceive charRec = new CharacterReceive
							{
								genID = packet.Data.GetInt(stating).Value
							};

							stating++;
							charRec.id = packet.Data.GetInt(stating).Value;

							stating++;
							charRec.level = packet.Data.GetInt(stating).Value;

							stating++;
							charRec.currentHealth = packet.Data.GetInt(stating).Value;

							stating++;
							charRec.pos = packet.Data.GetVector3(stating).Value;

							stating++;
							charRec.userID = packet.Data.GetString(stating);

							listChararterRecieves.Add(charRec);
						}
						// Sync can arrive when no gameplay controller exists, for example outside
						// the battle scene. In that case the parsed list is discarded.
						if (GamePlayDataController.Instance != null)
						{
							GamePlayDataController.Instance.ReceiveServerSync(gemLevel, stockCardIndex, listCardIndexLength, towerLenghtPacket, listChararterRecieves);

						}
						
					}
					break; 
                // Accepted with no action, like any unlisted op code in the default branch.
                case OpCodeReceive.READY_GAME:
                    break;

                default:
                    break;
            }

        }
    }

    public static void CheckDeltaTime()
    {
        var epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0);
        var timenow = (System.DateTime.UtcNow - epochStart).TotalMilliseconds;
    }
    #region PlayerEvent

    public static void PlayerDisconnect(int id)
    {
    }

    public static void PlayerConnect(int id)
    {
    }

    /// <summary>
    /// Only a true value sets the connect flag. A false value leaves the flag as it was.
    /// </summary>
    public static void RTReady(bool isReady)
    {
        if (isReady)
        {
            GameSparksManager.Instance.isBattleConnect = true;
        }
    }

    #endregion

    /// <summary>
    /// Hands the downloadable's size and URL to the loading controller, which performs the
    /// download.
    /// </summary>
    public static void DownloadableResponse(GetDownloadableResponse response)
    {
        long getDownloadableSize = response.Size.Value ;
        string url = response.Url;
        LoadingController.Instance.DownloadData(getDownloadableSize,url);
    }
    
    /// <summary>
    /// Reads coin and gem through .Value, so both keys must be present in ScriptData. The values
    /// are stored through DBManager.SetFunds rather than UserDatabaseController.
    /// </summary>
    public static void IncreaseCurrencyResponse(LogEventResponse response)
    {
        GSData data = response.ScriptData;
        int coin = data.GetInt("coin").Value;
        int gem = data.GetInt("gem").Value;
         
        DBManager.SetFunds(StaticDatagame.KeyCoins, coin);
        DBManager.SetFunds(StaticDatagame.KeyGems, gem);
    }

    public static void UpdateDeckResponse(LogEventResponse response)
    {
        // The menu controller may not exist in the current scene. When it does, the pending-update
        // flag of the battle deck is cleared.
        if (GuiMenuController.Instance != null)
        {
            GuiMenuController.Instance.CardUI.BattleDeckController.IsUpdateBattleDeck = false;
        }
    }
    
    public static void GetChestCampaignResponse(LogEventResponse response)
    {
        // The response nests the chest twice: chestData is root["chest"] and carries coins and
        // exp, while chestPacket is root["chest"]["chest"] and holds the chest itself.
        JSONNode chestData = JSON.Parse(response.ScriptData.JSON)["chest"];
        JSONNode chestPacket = chestData["chest"];
       

        // The crown count comes from the level UI's reactive value, not from the response. The
        // same value feeds both the quest progress and SetAddedData below.
        UserDatabaseController.UpdateQuest(QUEST_TYPE.CROWN_COLLECTION, (int) GuiLevelController.Instance.PlayerUI.CrownRx.Value);

        // The zero arguments are passed as fixed values, so nothing is added for those two slots.
        UserDatabaseController.SetAddedData(
            chestData["coins"].AsInt
            , 0, 0,
            chestData["exp"].AsInt,
            (int)GuiLevelController.Instance.PlayerUI.CrownRx.Value
            , UserDatabaseController.GetChestFromJSON(chestPacket.ToString())
            );
        
        GuiLevelController.Instance.ShowWinPanel();
    }
    public static void GetListChest(LogEventResponse response)
    {
        string result = response.ScriptData.JSON;
        var datareceive = JSON.Parse(result)["chests"];
        // The chest list is captured now but applied 5 seconds later. Entries that fail to parse
        // come back as null and are skipped.
        Timing.CallDelayed(5f, () =>
        {
            for (int i = 0; i < datareceive.Count; i++)
            {
                var tochest = UserDatabaseController.GetChestFromJSON(datareceive[i].ToString());
                if (tochest != null)
                    UserDatabaseController.UpdateChest(tochest);
            }
            // The scene is checked when the delayed callback runs, so the chest panel is rebuilt
            // only if the Menu is active at that moment.
            if (SceneManager.GetActiveScene().name.Equals("Menu"))
            {
                ChestGroupUI.Instance.InitListChest();
            }
        });

    }

    public static void GetShopResponse(LogEventResponse response)
    {
        UserDatabaseController.InitShopBundle(response.ScriptData.JSON);
        LoadingController.Instance.ActiveLockScene(false);
        // The shop view is refreshed only when the menu controller exists and the shop is visible.
        // Otherwise only the stored bundle changes.
        if (GuiMenuController.Instance) 
            if (GuiMenuController.Instance.ShopUI.gameObject.activeSelf)
            {
                GuiMenuController.Instance.ShopUI.InitDataShop(true);
            }
    }

    /// <summary>
    /// Reuses BattleResult for bot matches: the "score" field stands in for the result code, and
    /// the whole ScriptData JSON is passed as the reward info.
    /// </summary>
    public static void GetBotResultResponse(LogEventResponse response) {
        var scriptData = response?.ScriptData;

        if (scriptData != null)
        {
            string score = JSON.Parse(scriptData.JSON)["score"].Value;
            GamePlayDataController.Instance.BattleResult(score, scriptData.JSON);
        }

    }

    /// <summary>
    /// Passes the boolean "result" field straight to the name-input view.
    /// </summary>
    public static void SetDisplayNameResponse(LogEventResponse response)
    {
        var result = JSON.Parse(response.ScriptData.JSON)["result"].AsBool;
        
        InputName.Instance.GetResult(result);
    }

    public static void Donothing(LogEventResponse response)
    {
        
    }
    
        
    /// <summary>
    /// The global and local rank handlers differ only in the JSON key they read. The DTO array is
    /// passed through JsonHelper.FixJson before it is deserialized.
    /// </summary>
    public static void GetListRankPlayerGlobal(LogEventResponse response)
    {
        PlayerRank[] listranks = JsonHelper.FromJson<PlayerRank>(JsonHelper.FixJson(JSON.Parse(response.ScriptData.JSON)["rankPlayerGlobal"]["rankPlayerDtos"].ToString()));
        // Hides the loading indicator and reloads the list only when a rank view exists.
        if (GuiMenuController.Instance.RankUI != null)  {
            GuiMenuController.Instance.RankUI.Sync.SetActive(false);
            GuiMenuController.Instance.RankUI.PlayerController.Reload(listranks);
        }
    }

    public static void GetListRankPlayerLocal(LogEventResponse response)
    {
        PlayerRank[] listranks = JsonHelper.FromJson<PlayerRank>(JsonHelper.FixJson(JSON.Parse(response.ScriptData.JSON)["rankPlayerLocal"]["rankPlayerDtos"].ToString()));
        if (GuiMenuController.Instance.RankUI != null)
        {
            GuiMenuController.Instance.RankUI.Sync.SetActive(false);
            GuiMenuController.Instance.RankUI.PlayerController.Reload(listranks);
        }
    }

    /// <summary>
    /// Deserializes the UserAsset and BattleDeck sub-objects separately with JsonUtility. Card
    /// count and user name are read directly from the root.
    /// </summary>
    public static void GetDataUser(LogEventResponse response)
    {
        string result = response.ScriptData.JSON;
        var assets = JsonUtility.FromJson<UserAssets>(JSON.Parse(result)["UserAsset"].ToString());
        var deck = JsonUtility.FromJson<Deck>(JSON.Parse(result)["BattleDeck"].ToString());
        int cardF = JSON.Parse(result)["CountCardFound"].AsInt;
        string userName = JSON.Parse(result)["UserName"].Value;
        // With no profile controller the call is skipped through the null-conditional. The 0, the
        // two empty strings and true are fixed arguments, not values from the response.
        GuiMenuController.Instance.InfomationUserController?.ShowProfileUser(
            currentArena: assets.currentArena,
            UserDatabaseController.GetCurrentArenaCodeName( assets.currentArena) + StaticDatagame.ProfileSufx,
            userName,
            assets.level,
            assets.trophies,
            assets.wins,
            cardF,
            assets.highestTrophies,
            0,
            deck.deck,"","", true);
    }


    /// <summary>
    /// Applies the server's card count, then refreshes every child of the popup canvas that carries
    /// PopupCardData. Children without that component are skipped.
    /// </summary>
    public static void UpdateCardResponse(LogEventResponse response)
    {
        LoadingController.Instance.ActiveLockScene(false);
        GSData data = response.ScriptData;
        int id = data.GetInt("id").Value;
        int number = data.GetInt("number").Value;

        UserDatabaseController.UpdateCard(id, number);

        if (Gamemanager.Instance.RootCanvasPopup.gameObject.activeSelf)
        {
            for (int i = 0; i < Gamemanager.Instance.RootCanvasPopup.childCount; i++)
            {
                Gamemanager.Instance.RootCanvasPopup.GetChild(i)?.GetComponent<PopupCardData>()?.UpdateInfomationCard(UserDatabaseController.GetCardNumber(id), UserDatabaseController.GetCardNumberUpgrade(id));
            }
        }
    }
    /// <summary>
    /// Currency is applied and saved before the card is touched. The final UpdatePrice call assumes
    /// the shop has an entry for this card id.
    /// </summary>
    public static void BuyCardResponse(LogEventResponse response)
    {
        LoadingController.Instance.ActiveLockScene(false);
        string data = response.ScriptData.JSON;

        int coin = JSON.Parse(data)["currency"]["coin"].AsInt;
        int gem = JSON.Parse(data)["currency"]["gem"].AsInt;

        UserDatabaseController.UpdateCurrency(CurrencyType.coin, coin);
        UserDatabaseController.UpdateCurrency(CurrencyType.gem, gem);

        int id = JSON.Parse(data)["card"]["id"].AsInt;
        int number = JSON.Parse(data)["card"]["number"].AsInt;

        DBManager.Save();

        // Must run before UpdateCard, because it measures the gain against the stored count. For
        // example, 5 stored and 8 from the server gives quest progress 3.
        int process = number - UserDatabaseController.GetCardNumber(id);

        UserDatabaseController.UpdateQuest(QUEST_TYPE.CARD_COLLECTION,process);

        UserDatabaseController.UpdateCard(id, number);
        // Looks up the bought card in the sorted shop by character id, to show its price and unit
        // next to the new count.
        ShopCard shopCard = UserDatabaseController.GetSortedShop().packCard.shopCards.Find(card => card.characterId == id);
        Singleton<PopupImagniationController>.Instance.UpdatePrice($"{shopCard.price} {shopCard.shopUnit}", number, UserDatabaseController.GetCardNumberUpgrade(id));
    }

    /// <summary>
    /// Applies and saves the balance before the purchase, then applies and saves the balance after
    /// it, so two saves happen in sequence.
    /// </summary>
    public static void BuyCoinResponse(LogEventResponse response)
    {
        LoadingController.Instance.ActiveLockScene(false);
        string data = response.ScriptData.JSON;

        int coin = JSON.Parse(data)["currencyBefore"]["coin"].AsInt;
        int gem = JSON.Parse(data)["currencyBefore"]["gem"].AsInt;

        UserDatabaseController.UpdateCurrency(CurrencyType.coin, coin);
        UserDatabaseController.UpdateCurrency(CurrencyType.gem, gem);

        DBManager.Save();
        
        coin = JSON.Parse(data)["currency"]["coin"].AsInt;
        gem = JSON.Parse(data)["currency"]["gem"].AsInt;

        UserDatabaseController.UpdateCurrency(CurrencyType.coin, coin);
        UserDatabaseController.UpdateCurrency(CurrencyType.gem, gem);

        DBManager.Save();
    }

    public static void BuyChestResponse(LogEventResponse response)
    {
        LoadingController.Instance.ActiveLockScene(false);
        string data = response.ScriptData.JSON;

        // Unlike BuyCoinResponse, which then saves the balance after the purchase, only the balance in
        // currencyBefore is saved here.
        int coin = JSON.Parse(data)["currencyBefore"]["coin"].AsInt;
        int gem = JSON.Parse(data)["currencyBefore"]["gem"].AsInt;

        UserDatabaseController.UpdateCurrency(CurrencyType.coin, coin);
        UserDatabaseController.UpdateCurrency(CurrencyType.gem, gem);

        DBManager.Save();

        // The opened chest is shown from "oldChest", and the shop slot is then replaced with
        // "newChest".
        Chest oldChest = UserDatabaseController.GetChestFromJSON(JSON.Parse(data)["oldChest"].ToString());

        ChestGroupUI.Instance.ShowOpenChest(oldChest);
        ChestGroupUI.Instance.OpenChest();

        UserDatabaseController.UpdateShopChest(UserDatabaseController.GetChestFromJSON(JSON.Parse(data)["newChest"].ToString()));

        // Rebuilds the shop only if it is visible, and resets its snap scroll after the rebuild.
        if (GuiMenuController.Instance.ShopUI.gameObject.activeSelf)
        {
            GuiMenuController.Instance.ShopUI.InitDataShop(false);
            GuiMenuController.Instance.ShopUI.DisposeSnapScroll();
        }
    }
    /// <summary>
    /// Updates currency first, then the card's count and level, and finally plays the upgrade
    /// animation on the card view.
    /// </summary>
    public static void UpgradeCardResponse(LogEventResponse response)
    {
        LoadingController.Instance.ActiveLockScene(false);
        string data = response.ScriptData.JSON;

        JSONNode jsonData = JSON.Parse(data);
        int coin = jsonData["currency"]["coin"].AsInt;
        int gem = jsonData["currency"]["gem"].AsInt;

        UserDatabaseController.UpdateCurrency(CurrencyType.coin, coin);
        UserDatabaseController.UpdateCurrency(CurrencyType.gem, gem);

        DBManager.Save();

        int id = jsonData["card"]["id"].AsInt;
        int level = jsonData["card"]["level"].AsInt;
        int number = jsonData["card"]["number"].AsInt;

        UserDatabaseController.UpgradeCard(id, number, level);

        GuiMenuController.Instance.ViewCardUI.UpgradeEnemy.DoUpgradeCard();
    }
    public static void UpdateChestStatusResponse(LogEventResponse response)
    {
        LoadingController.Instance.ActiveLockScene(false);
        string scriptData = response.ScriptData.JSON;

        string chest = JSON.Parse(scriptData)["chest"].ToString();
        string status = JSON.Parse(scriptData)["status"].Value;

        Chest tochest = UserDatabaseController.GetChestFromJSON(chest);
        // Crown chests also carry timer data. The crown count is reduced by 10 when data.chest has
        // two or more entries, and by 100 otherwise.
        if (tochest.chestLocation.Equals("CHEST_CROWN"))
        {
            int timeCrownDailyActive = JSON.Parse(scriptData)["data"]["timeCrownDailyActive"].AsInt;
            string timeCrownFinish = JSON.Parse(scriptData)["data"]["timeCrownFinish"].Value;

            UserDatabaseController.UpdateTimeCrown(timeCrownDailyActive);
            UserDatabaseController.UpdateTimeCrownFinish(timeCrownFinish);
            if (JSON.Parse(scriptData)["data"]["chest"].Count >= 2)
            {
                UserDatabaseController.AddedCrown(-10);
            }
            else
            {
                UserDatabaseController.AddedCrown(-100);
            }
        }
        // Only the exact status "OPEN" runs the open animation. Any other status just redraws the
        // chest in its slot.
        if (status.Equals("OPEN"))
        {
            tochest.chestStatus = status;
            ChestGroupUI.Instance.ShowOpenChest(tochest);
            ChestGroupUI.Instance.OpenChest();
        }
        else
        {
            ChestGroupUI.Instance.InitChest(tochest);
        }

    }

    public static void UpdateIAPResponse(LogEventResponse response)
    {

        LoadingController.Instance.ActiveLockScene(false);
        string data = response.ScriptData.JSON;

        int id = JSON.Parse(data)["id"].AsInt;
        string sku = JSON.Parse(data)["sku"].Value;

        // An id of 0 skips both the analytics event and the success view. The scene lock is
        // released either way.
        if (id != 0)
        {
            BeCastleAnalytics.LogIapReward(sku);
            GuiMenuController.Instance.ShopUI.ShowIAPSuccess(id, sku);
        }
    }

    /// <summary>
    /// Stores the quest list first. The quest view, if present, is re-initialized from the stored
    /// data.
    /// </summary>
    public static void ReceiveListQuestResponse(LogEventResponse response)
    {
        UserDatabaseController.SetListQuest(JSON.Parse(response.ScriptData.JSON)["quest"].ToString());
        if (QuestController.Instance != null)
        {
            QuestController.Instance.Init();
        }
    }

    /// <summary>
    /// Replaces the quest in storage and in the open quest view, then applies the currency returned
    /// by the server.
    /// </summary>
    public static void ReplaceQuestResponse(LogEventResponse response)
    {
        LoadingController.Instance.ActiveLockScene(false);
        string data = response.ScriptData.JSON;

        Quest newQuest = JsonUtility.FromJson<Quest>(JSON.Parse(data)["newQuest"].ToString());
        int id = JSON.Parse(data)["id"].AsInt;

        UserDatabaseController.ReplaceQuest(id, newQuest);
        if (QuestController.Instance != null)
        {
            QuestController.Instance.ReplaceQuest(id, newQuest);
        }

        int coin = JSON.Parse(data)["currency"]["coin"].AsInt;
        int gem = JSON.Parse(data)["currency"]["gem"].AsInt;

        UserDatabaseController.UpdateCurrency(CurrencyType.coin, coin);
        UserDatabaseController.UpdateCurrency(CurrencyType.gem, gem);

        DBManager.Save();
    }

    public static void UpdateQuestResponse(LogEventResponse response)
    {
        string data = response.ScriptData.JSON;
        // Stops when the "quest" field holds the text "null", which leaves the stored quest
        // unchanged.
        if (JSON.Parse(data)["quest"].Value == "null")
        {
            return;
        }
        Quest newQuest = JsonUtility.FromJson<Quest>(JSON.Parse(data)["quest"].ToString());

        int id = JSON.Parse(data)["id"].AsInt;

        // The old quest is read before the replacement, because the old one is what gets queued
        // for display.
        Quest oldQuest = UserDatabaseController.GetQuestById(id);
        UserDatabaseController.ReplaceQuest(id, newQuest);

        UserDatabaseController.GetQuestById(id);

        // In both branches the old quest is queued at most once per id. Only in the Menu scene is
        // the notification also shown right away.
        if (SceneManager.GetActiveScene().name.Equals("Menu"))
        {
            if (!Config.questNeedShowInfo.Exists(a => { return a.id == id; }))
            {
                Config.questNeedShowInfo.Add(oldQuest);
            }
            GuiMenuController.Instance.ShowQuestNotification();
        }
        else
        {
            if (!Config.questNeedShowInfo.Exists(a => { return a.id == id; }))
            {
                Config.questNeedShowInfo.Add(oldQuest);
            }
        }
    }

    /// <summary>
    /// Passes the raw JSON on to the quest view. If no quest view exists, only the scene lock is
    /// released.
    /// </summary>
    public static void QuestRewardResponse(LogEventResponse response)
    {
        LoadingController.Instance.ActiveLockScene(false);
        string data = response.ScriptData.JSON;

        if (QuestController.Instance != null)
        {
            QuestController.Instance.QuestReward(data);
        }
    }

    public static void GetFreeChestReward(GameSparks.Api.Responses.LogEventResponse response)
    {
        string data = (response.ScriptData).JSON;
        JSONNode chest = JSON.Parse(data)["chest"];
        Chest newchest = UserDatabaseController.GetChestFromJSON(chest.ToString());
        // The chest goes to whichever free-reward step is current. At any other step it is parsed
        // but not used.
        if (GuiMenuController.Instance.FreeUI.Step == StepFreeReward.FreeChestOne)
        {
            GuiMenuController.Instance.FreeUI.ReciveFirstChest(newchest);
        }
        else if (GuiMenuController.Instance.FreeUI.Step == StepFreeReward.FreeChestSecond)
        {
            GuiMenuController.Instance.FreeUI.ReciveSecondChest(newchest);
        }
    }
}
