/*
 * Runs one battle's actions (towers, card plays, summons, attacks, damage, chat and results) for
 * campaign, bot, tutorial and arena modes, choosing the path by Config.GameplayType. In campaign,
 * bot and tutorial the Request methods call this class's Receive, Unit and Spawn methods directly.
 * In arena they send ClientRequest messages instead of acting locally. Gamemanager.currentgenID
 * hands out gen IDs: plus 200 at tower setup and plus 100 per local card or summon. During an
 * arena battle a repeating CheckDeltaTime reports unit state and starts a CountPing latency
 * estimate that UpdatePing resets. ReceiveServerSync keeps a unit snapshot that ReSync applies a
 * quarter second later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using ELRERIA.Firebase;
using DG.Tweening;
using TMPro;
using GameSparks.RT;
using GameSparks.Api.Responses;
using UniRx.Async;
using MEC;

/// <summary>
/// This script will cover all data of Gameplay (same as Vcore)
/// </summary>

public class GamePlayDataController : MonoBehaviour
{
    /// <summary>
    /// Prefab for the no-connection overlay, created under the GUI canvas by CountPing when no
    /// NoWifi instance exists.
    /// </summary>
    public GameObject noWifi;
    /// <summary>
    /// Milliseconds. UpdatePing uses it as the ping limit for removing the overlay, and local modes
    /// pass it to ReceivePlayCard as a 0.5 second spawn delay.
    /// </summary>
    private const double DEFAULT_DELAY_TIME = 500;
    public bool isDisConnect;
    /// <summary>
    /// Estimated latency in milliseconds, built up by CountPing and cleared by UpdatePing.
    /// </summary>
    private float countPingTime;
    /// <summary>
    /// Seconds gathered from Time.deltaTime by CountPing; each full second that passes triggers one
    /// estimate update.
    /// </summary>
    private float countTime;
    /// <summary>
    /// Keeps CheckDeltaTime, which repeats every 0.5 s, from starting a second CountPing repeat
    /// before UpdatePing clears this flag.
    /// </summary>
    private bool isStartCountPing;
    #region Singleton

    /// <summary>
    /// Set in Awake, so when several instances exist the one that woke last is the one returned.
    /// </summary>
    protected static GamePlayDataController _instance = null;//Use for read
    public bool isBattleStart = false;
    /// <summary>
    /// Global access point used by the delayed callbacks and Request methods below to reach the
    /// receive side.
    /// </summary>
    public static GamePlayDataController Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Registers this component as the shared instance before any Start or Update code can call
    /// Instance.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Called repeatedly while an arena ping reply is pending. Each time more than a second has
    /// built up, it adds half of that time in milliseconds to the estimate, seeded once with
    /// Config.ping. For example, with Config.ping 80 and countTime 1.02, the estimate becomes 80 +
    /// 510 = 590 ms and 0.02 s carries over. It then shows the label, ensures the overlay exists
    /// and logs the value.
    /// </summary>
    void CountPing()
    {
        countTime += Time.deltaTime;
        if (countTime > 1f)
        {

            if (countPingTime == 0)
            {
                // Seeds the estimate with the last measured ping only on the first pass after
                // UpdatePing has zeroed it.
                countPingTime += Config.ping;
            }
            countPingTime += (countTime * 1000 / 2);
            // Subtracts one second instead of zeroing, so the leftover fraction counts toward the
            // next update.
            countTime--;
            Singleton<GuiLevelController>.Instance.pingLabel.text = countPingTime + " ms";
            if (!Singleton<NoWifi>.Instance)
            {
                GameObject nps = (GameObject)Instantiate(noWifi);
                nps.transform.parent = Singleton<GuiLevelController>.Instance.gameObject.transform;
                Config.UpdateCamera(nps.GetComponent<Canvas>());
            }
            // At 1500 ms or more the repeat stops and the no-internet popup opens; nothing
            // restarts it here until UpdatePing and CheckDeltaTime run again.
            if (countPingTime >= 1500f)
            {
                CancelInvoke("CountPing");
                Singleton<PopupImagniationController>.Instance.NoInternet();
            }
            BeCastleAnalytics.LogArenaBattleHighLatency(UserDatabaseController.GetCurrentArena().code, (int)countPingTime);

        }
    }

    /// <summary>
    /// Handles a fresh ping measurement. It stops the running estimate, clears both counters and
    /// the started flag so CheckDeltaTime can start a new estimate, and shows Config.ping on the
    /// label.
    /// </summary>
    public void UpdatePing()
    {
        CancelInvoke("CountPing");
        isStartCountPing = false;
        countTime = 0f;
        countPingTime = 0;
        // The overlay is removed only when the measured ping is under 500 ms; otherwise it stays
        // up while the label still shows the new value.
        if (Config.ping < DEFAULT_DELAY_TIME)
        {
            if (Singleton<NoWifi>.Instance)
            {
                Destroy(Singleton<NoWifi>.Instance.gameObject);
            }
        }
        Singleton<GuiLevelController>.Instance.pingLabel.text = Config.ping + " ms";
    }

    /// <summary>
    /// Input: none
    /// Output:  the level of the current gameplay user has saved
    /// </summary>
    public void RequestTowerLevel()
    {
        // The player's saved level chooses the tower data in arena mode and is passed as the
        // player's tower level in local modes.
        int playerLevel = UserDatabaseController.GetLevel();
        if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            // Starts the arena state reports every 0.5 s; BattleResult, CanRequestPing and
            // ResetGamePlayDataInGame cancel them.
            InvokeRepeating("CheckDeltaTime", 0f, 0.5f);
            // Tower health is looked up by the player level, so DataTowers must hold an entry for
            // every level a player can reach.
            int health = Singleton<Gamemanager>.Instance.DataTowers[playerLevel].health;
            Singleton<GuiLevelController>.Instance.WaitOpponent.WaitTime = 0;
            // Tells the server this player is ready with the tower's level and health; no tower is
            // built here in arena mode.
            ClientRequest.PlayerReady(playerLevel, health);
            Singleton<Gamemanager>.Instance.isBattleStart = false;
            // Watchdog: ReceiveTowerLevel sets Gamemanager.isBattleStart to true, so if it has not
            // run within 15 seconds of this call the battle is abandoned through QuitBattle.
            Timing.CallDelayed(15, () =>
            {
                if (!Singleton<Gamemanager>.Instance.isBattleStart)
                {
                    Instance.QuitBattle();
                }
            }, gameObject);
            return;
        }
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN)
        {
            // Reserves gen IDs for the two towers before any card is spawned; the towers
            // themselves get the fixed IDs 100 and 200 below.
            Singleton<Gamemanager>.Instance.currentgenID += 200;
            int id2 = Singleton<Gamemanager>.Instance.DataCampaign[StaticDatagame.LevelCampaignId].castleLevelId;
            Singleton<GuiLevelController>.Instance.WaitOpponent.WaitTime = 1.2f;
            // Acts as the server reply. The player tower gets ID 100 and the player's level, and
            // the opposing tower gets ID 200 and the campaign castle level. Because senderID1 is
            // this user, WaitCameraZoomDisplayTower puts level1 on the player's side.
            Instance.ReceiveTowerLevel(playerLevel, 100, Config.userID, id2, 200, "", 0);
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.BOT)
        {
            Singleton<Gamemanager>.Instance.currentgenID += 200;
            // In bot mode the opposing tower takes the current bot's level in place of a campaign
            // castle level.
            int id2 = Singleton<GuiLevelController>.Instance.CurrentBot.level;
            Singleton<GuiLevelController>.Instance.WaitOpponent.WaitTime = 1.2f;
            Instance.ReceiveTowerLevel(playerLevel, 100, Config.userID, id2, 200, "", 0);
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL)
        {
            // The tutorial reserves the same 200 gen IDs but builds no towers here; it only fades
            // the waiting panel and waits for the ready screen.
            Singleton<Gamemanager>.Instance.currentgenID += 200;
            Singleton<GuiLevelController>.Instance.WaitOpponent.WaitTime = 1f;
            Singleton<GuiLevelController>.Instance.WaitOpponent.FadeOut(Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.TimeFadeWaitOpponent);
            IEWaitDisplayReady();
        }
    }
    
    /// <summary>
    /// Repeats every 0.5 s during an arena battle, started by RequestTowerLevel. It sends a
    /// Unix-epoch time in milliseconds with this player's units and, when the opponent has dropped,
    /// the opponent's units too. It also starts the latency estimate that a later ping reply
    /// resets.
    /// </summary>
    public void CheckDeltaTime()
    {
        // A disconnected local player sends nothing and starts no estimate; the repeat itself
        // keeps running.
        if (Config.playerState == RTPLAYER_STATE.DISCONNECT)
        {
            return;
        }

        // Milliseconds since 1970-01-01 computed from UtcNow, so the value does not depend on the
        // device's time zone.
        double currentMilisecond = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;
        // The CountPing estimate is started once per outstanding reply, and UpdatePing cancels it
        // when the reply comes back.
        if (!isStartCountPing)
        {
            isStartCountPing = true;
            // Repeats once per current frame time, which makes CountPing's countTime track real
            // elapsed time closely.
            InvokeRepeating("CountPing", 0f, Time.deltaTime);
        }
        // Gathers the Character component of every unit on the player's side, in collection order.
        List<Character> list = new List<Character>();
        for (int a = 0; a < Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.PlayerPositionCollection.Count; a++)
        {
            list.Add(Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.PlayerPositionCollection[a].GetComponent<Character>());
        }
        // Left null unless the opponent is disconnected; then this client also reports the
        // opponent's units so the server still has their state.
        List<Character> list2 = null;
        if (Config.enemyState == RTPLAYER_STATE.DISCONNECT)
        {
            list2 = new List<Character>();
            for (int a = 0; a < Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection.Count; a++)
            {
                Character enemy = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection[a].GetComponent<Character>();
                list2.Add(enemy);
            }
        }
        ClientRequest.CheckDetaTime(currentMilisecond, list, list2);
    }

    /// <summary>
    /// Input:  id represents card id which player choose, pos contains x and y axis which player want to drop them here
    /// Output:
    ///  Unit is instance of every card id in map. It has important parameters such as: id, health, level, name, GenID, SenderID
    /// GenID: every card is instanced has its own GenID. If you want to get current GenID, you should plus 1. GenID: 1, you have to set
    /// currentGenID = 1, and so on. SenderID:  playerID or AI
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pos"></param>
    public void RequestSpawnCard(int id, int level, Vector3 pos, bool isSpell = false, bool isPlayer = true)
    {
        // The dropped position is kept before y and z are overwritten, because the line check
        // below compares against the point the player chose.
        Vector3 originalPosition = pos;
        Transform characterLinearePosition = null;
        Vector3 point = Vector3.zero;
        bool checkLinear = false;
        // Height comes from the card's own setting and depth from the third value of the player
        // start point, so only x of the drop point survives.
        pos.y = Singleton<GuiLevelController>.Instance.GetPositionY(id);
        pos.z = Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[2];

        // Analytics only: campaign logs every drop, while arena and bot log only the human
        // player's drops, not those of the AI.
        switch (Config.GameplayType)
        {
            case GAMEPLAY_TYPE.CAMPAIGN:
                BeCastleAnalytics.LogCampaignDragCard(StaticDatagame.LevelCampaignId, id, (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy);
                break;
            case GAMEPLAY_TYPE.ARENA:
            case GAMEPLAY_TYPE.BOT:
                if (isPlayer)
                {
                    BeCastleAnalytics.LogArenaBattleDragCard(UserDatabaseController.GetCurrentArena().code, id, (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy);
                }
                break;
            default:
                break;
        }

        // Campaign and bot resolve the card on this client, using local gen IDs and the fixed 500
        // ms delay.
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN || Config.GameplayType == GAMEPLAY_TYPE.BOT)
        {
            // Each card takes the next gen ID, 100 above the previous one, so unit IDs stay above
            // the tower IDs 100 and 200.
            Singleton<Gamemanager>.Instance.currentgenID += 100;

            // For a human drop, CalculatePlayerPosition gives the final spawn point and a
            // reference transform, and CheckLinearPosition decides from the original drop point
            // whether the unit spawns in line.
            if (isPlayer)
            {
                (point, characterLinearePosition) = Config.CalculatePlayerPosition(pos, isSpell);
                checkLinear = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.CheckLinearPosition(originalPosition, characterLinearePosition, KindOfEnemy.Player);
                Instance.ReceivePlayCard(level, id, point, Singleton<Gamemanager>.Instance.currentgenID, Config.userID, DEFAULT_DELAY_TIME, checkLinear );
            }
            else
            {
                (point, characterLinearePosition) = Config.CalculatePlayerPosition(pos, isSpell);
                checkLinear = true;
                // An empty sender ID makes ReceivePlayCard spawn the card for the enemy side; AI
                // cards always spawn in line.
                Instance.ReceivePlayCard(level, id, point, Singleton<Gamemanager>.Instance.currentgenID, "", DEFAULT_DELAY_TIME, checkLinear );
            }


        }
        else
        {
            // Arena sends the card to the server with its maximum health and attack count; nothing
            // spawns until a ReceivePlayCard call arrives with the server's gen ID.
            if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
            {
                (point, characterLinearePosition) = Config.CalculatePlayerPosition(pos, isSpell);
                checkLinear = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.CheckLinearPosition(originalPosition, characterLinearePosition, KindOfEnemy.Player);
                int health = (int)Singleton<Gamemanager>.Instance.GetCharacterData(id, level, MovingDirection.Left, KindOfEnemy.Player)
                    .MaxHealth;
                int numberAttack = Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam;
                // A card with NumberSpam 0 is still reported as one attack.
                if (numberAttack == 0)
                {
                    numberAttack = 1;
                }
                // Only the local player's cards are sent; in arena an AI drop computes values and
                // sends nothing.
                if (isPlayer)
                {
                    ClientRequest.PlayCard(id, level, health, point, numberAttack, Config.userID, checkLinear ? 1 : 0);
                }
            }
            else if (Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL)
            {
                // The tutorial spawns locally like campaign, but checkLinear stays false, so
                // tutorial cards never spawn in line.
                Singleton<Gamemanager>.Instance.currentgenID += 100;
                (point, characterLinearePosition) = Config.CalculatePlayerPosition(pos, isSpell);
                if (isPlayer)
                {
                    Instance.ReceivePlayCard(level, id, point, Singleton<Gamemanager>.Instance.currentgenID, Config.userID, DEFAULT_DELAY_TIME, checkLinear);
                    // Each player drop moves the tutorial forward: step 3 starts step 4, step 4
                    // starts step 5, and step 5 closes the current tutorial object. Only one
                    // branch runs per drop.
                    if (Singleton<TutorialController>.Instance.GetTutorialStep() == 3)
                    {
                        Singleton<TutorialController>.Instance.StartTutorialStep(4);
                    }
                    else if (Singleton<TutorialController>.Instance.GetTutorialStep() == 4)
                    {
                        Singleton<TutorialController>.Instance.StartTutorialStep(5);
                    }
                    else if (Singleton<TutorialController>.Instance.GetTutorialStep() == 5)
                    {
                        // At step 5 the input block is lifted and the current tutorial object is
                        // kept as the previous one before it is destroyed.
                        Singleton<TutorialController>.Instance.DeActiveBlock(0.06f);
                        Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                        Singleton<TutorialController>.Instance.DestroyCurrentTut(0f);
                    }
                }
                else
                {
                    Instance.ReceivePlayCard(level, id, point, Singleton<Gamemanager>.Instance.currentgenID, "", DEFAULT_DELAY_TIME, checkLinear );
                }

                // Runs after the steps above, so it checks the step that was just reached; drops
                // are logged up to step 6, including AI drops.
                if (Singleton<TutorialController>.Instance.GetTutorialStep() <= 6)
                {
                    BeCastleAnalytics.LogTutorialDragCard(id, (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy, UserDatabaseController.GetUserID());
                }
            }
        }
    }

    /// <summary>
    /// Summons are spawned locally in campaign, bot and tutorial. They are also spawned locally for
    /// enemy units once the opponent has dropped, which keeps the battle running on this client. In
    /// arena the player's summons go to the server instead. genId names the unit that caused the
    /// summon.
    /// </summary>
    public void RequestSummonUnit(int id, Vector3 spawnPosition, KindOfEnemy kindOfEnemy, int level, int genId)
    {
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN
            || Config.GameplayType == GAMEPLAY_TYPE.BOT
            || Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL
            || (Config.enemyState == RTPLAYER_STATE.DISCONNECT && kindOfEnemy == KindOfEnemy.Enemy)
            )
        {
            // The summoned unit takes a new local gen ID; the empty sender ID makes enemy summons
            // spawn on the enemy side.
            Singleton<Gamemanager>.Instance.currentgenID += 100;
            string userId = kindOfEnemy == KindOfEnemy.Player ? Config.userID : "";
            Instance.SpawnSummon(genId, Singleton<Gamemanager>.Instance.currentgenID, id, level, spawnPosition, userId);
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            // Arena sends the summon's maximum health with the request, looked up the same way as
            // in RequestSpawnCard.
            int health = (int)Singleton<Gamemanager>.Instance.GetCharacterData(id, level, MovingDirection.Left, KindOfEnemy.Player)
                .MaxHealth;
            if (kindOfEnemy == KindOfEnemy.Player)
            {
                ClientRequest.UnitSummon(genId, id, level, spawnPosition, health, Config.userID);
            }
            else if (Config.enemyState == RTPLAYER_STATE.DISCONNECT && kindOfEnemy == KindOfEnemy.Enemy)
            {
                // Picks whichever of the two battle players is not this user, so the request is
                // sent as coming from the opponent.
                var id2 = Config.RTBattlePlayers[0].ID == Config.userID ? Config.RTBattlePlayers[1].ID : Config.RTBattlePlayers[0].ID;
                ClientRequest.UnitSummon(genId, id, level, spawnPosition, health, id2);
            }

        }

    }

    /// <summary>
    /// Shows an attack. Local modes call UnitAttack directly, with an empty sender for AI units. In
    /// arena this client sends its own units' attacks while connected, and the opponent's attacks
    /// only when the opponent is disconnected.
    /// </summary>
    public void RequestCardAttack(Character character)
    {
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN
            || Config.GameplayType == GAMEPLAY_TYPE.BOT
            || Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL
            )
        {
            string userId = character.Data.KindOfEnemy == KindOfEnemy.Player ? Config.userID : "";
            Instance.UnitAttack(character.GenID, character.damageMutiple, userId, character.transform.position, 0d);
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            // A disconnected local player sends no attack for its own units.
            if (character.Data.KindOfEnemy == KindOfEnemy.Player)
            {
                if (Config.playerState == RTPLAYER_STATE.CONNECT)
                {
                    ClientRequest.UnitAttack(character.GenID, character.transform.position, character.damageMutiple, Config.userID);
                }

            }
            else if(Config.enemyState == RTPLAYER_STATE.DISCONNECT && character.Data.KindOfEnemy == KindOfEnemy.Enemy)
            {
                // Picks the opponent's ID from the two battle players, as in RequestSummonUnit.
                string userId = Config.RTBattlePlayers[0].ID == Config.userID ? Config.RTBattlePlayers[1].ID : Config.RTBattlePlayers[0].ID;
                ClientRequest.UnitAttack(character.GenID, character.transform.position, character.damageMutiple, userId);    
            }
        }
    }

    /// <summary>
    /// Applies or reports damage. Units already at zero health or below are ignored, so repeated
    /// hits on a dying unit send nothing. The resulting health is clamped at zero; for example, 30
    /// health hit for 50 reports 0.
    /// </summary>
    public void RequestHealthLost(int damage, Character character, bool IsPoison = false)
    {
        if ((int)character.GetComponent<Health>().CurrentHealth.Value <= 0)
        {
            return;
        }

        // Local modes apply the damage at once through UnitDamage with the clamped health.
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN
            || Config.GameplayType == GAMEPLAY_TYPE.BOT
            || Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL
            )
        {
            int currentHealth1 = (int)character.GetComponent<Health>().CurrentHealth.Value - damage;
            if (currentHealth1 < 0)
                currentHealth1 = 0;
            Instance.UnitDamage(character.GenID, damage, IsPoison, character.transform.position, currentHealth1);

        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            // In arena this client reports damage to enemy units, and to its own units only while
            // the opponent is disconnected; otherwise damage to its own units is not sent from
            // here.
            if (character.Data.KindOfEnemy == KindOfEnemy.Enemy || (Config.enemyState == RTPLAYER_STATE.DISCONNECT && character.Data.KindOfEnemy == KindOfEnemy.Player))
            {
                if (character.Data.KindOfEnemy == KindOfEnemy.Player)
                {
                    int currentHealth1 = (int)character.GetComponent<Health>().CurrentHealth.Value - damage;
                    if (currentHealth1 < 0)
                        currentHealth1 = 0;
                    // Damage to this player's own units is sent only while this player is
                    // connected, and it is sent under this user's ID.
                    if (Config.playerState == RTPLAYER_STATE.CONNECT)
                    {
                        ClientRequest.UnitDamage(character.GenID, damage, IsPoison, character.transform.position, Config.userID,
                        currentHealth1);
                    }
                }
                else
                {
                    // Damage to enemy units is sent under the opponent's ID.
                    var id2 = Config.RTBattlePlayers[0].ID == Config.userID ? Config.RTBattlePlayers[1].ID : Config.RTBattlePlayers[0].ID;
                    int currentHealth1 = (int)character.GetComponent<Health>().CurrentHealth.Value - damage;
                    if (currentHealth1 < 0)
                        currentHealth1 = 0;
                    ClientRequest.UnitDamage(character.GenID, damage, IsPoison, character.transform.position, id2,
                    currentHealth1);
                }
                
            }
        }
    }

    /// <summary>
    /// Input
    /// blueCrow: score of player
    /// redCrow: score of enemy
    /// Request to check the result of battle then update the score of player
    /// </summary>
    public void RequestBattleResult(int blueCrow, int redCrow)
    {
        // Campaign results are settled on this client. A win on the player's current map requests
        // a campaign chest from the server. Any other outcome records the player's crowns, sends
        // them to the server and opens the matching panel. Each outcome first logs a full snapshot
        // of the user's totals.
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN)
        {
            if (blueCrow > redCrow)
            {
                BeCastleAnalytics.LogCampaignBattleWin(StaticDatagame.LevelCampaignId, (int)UserDatabaseController.GetCoin(),
                    (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                    (int)UserDatabaseController.GetTrophy(),
                    UserDatabaseController.GetAllChestSlot().Length, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary),
                    UserDatabaseController.GetCurrentArena().code, Singleton<Gamemanager>.Instance.ConstantValue.time_battle - Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle,
                    UserDatabaseController.GetUserID(), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                    (int)UserDatabaseController.GetCrowns(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel(), blueCrow, redCrow);

                // A win on the map the player has reached goes to the chest request, and no win
                // panel is opened here on that path; replaying an earlier map only adds crowns.
                if (StaticDatagame.LevelCampaignId == UserDatabaseController.GetCurrentMap())
                {
                    ClientRequest.GetCampaignChest(StaticDatagame.LevelCampaignId, blueCrow);
                }
                else
                {
                    UserDatabaseController.SetAddedData(0, 0, 0, 0, blueCrow, null);
                    ClientRequest.IncreaseCrown(blueCrow);
                    Singleton<GuiLevelController>.Instance.ShowWinPanel();
                }
            }
            else if (blueCrow < redCrow)
            {
                BeCastleAnalytics.LogCampaignBattleLose(StaticDatagame.LevelCampaignId, (int)UserDatabaseController.GetCoin(),
                    (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                    (int)UserDatabaseController.GetTrophy(),
                    UserDatabaseController.GetAllChestSlot().Length, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary),
                    UserDatabaseController.GetCurrentArena().code, Singleton<Gamemanager>.Instance.ConstantValue.time_battle - Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle,
                    UserDatabaseController.GetUserID(), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                    (int)UserDatabaseController.GetCrowns(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel(), blueCrow, redCrow);
                // A loss still records and sends the crowns the player took.
                UserDatabaseController.SetAddedData(0, 0, 0, 0, blueCrow, null);

                    ClientRequest.IncreaseCrown(blueCrow);
                    Singleton<GuiLevelController>.Instance.ShowDefeatPanel();

            }
            else if (blueCrow == redCrow)
            {
                BeCastleAnalytics.LogCampaignBattleDraw(StaticDatagame.LevelCampaignId, (int)UserDatabaseController.GetCoin(),
                    (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                    (int)UserDatabaseController.GetTrophy(),
                    UserDatabaseController.GetAllChestSlot().Length, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary),
                    UserDatabaseController.GetCurrentArena().code, Singleton<Gamemanager>.Instance.ConstantValue.time_battle - Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle,
                    UserDatabaseController.GetUserID(), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                    (int)UserDatabaseController.GetCrowns(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel(), blueCrow, redCrow);
                UserDatabaseController.SetAddedData(0, 0, 0, 0, blueCrow, null);
                ClientRequest.IncreaseCrown(blueCrow);
                Singleton<GuiLevelController>.Instance.ShowDrawnPanel();
            }
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.BOT)
        {
            // Bot results go to the server as a percent-encoded "blue:red" score; the result
            // itself is handled elsewhere.
            ClientRequest.GetBotResult(blueCrow + "%3A" + redCrow, UserDatabaseController.GetUserID());
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL)
        {
            if (blueCrow > redCrow)
            {
                // A tutorial win gives a fixed 15 coins, the tutorial's experience reward and its
                // first battle chest, stored locally and sent to the server.
                Chest chestReward = Singleton<TutorialController>.Instance.SetChestRewardBattle1();
                int coinBonus = 15;
                int expBonus = Singleton<TutorialController>.Instance.GetExpRewardBattle();
                UserDatabaseController.SetAddedData(coinBonus, 0, 0, expBonus, 0, chestReward);
                ClientRequest.RequestTutorialData(coinBonus, expBonus, UserDatabaseController.GetLevel());
                Singleton<GuiLevelController>.Instance.ShowWinPanel();
            }
            else if (blueCrow < redCrow)
            {
                // A tutorial loss or draw records zero rewards so the result panels have data to
                // show.
                UserDatabaseController.SetAddedData(0, 0, 0, 0, 0, null);
                Singleton<GuiLevelController>.Instance.ShowDefeatPanel();
            }
            else if (blueCrow == redCrow)
            {
                UserDatabaseController.SetAddedData(0, 0, 0, 0, 0, null);
                Singleton<GuiLevelController>.Instance.ShowDrawnPanel();
            }
        }
    }
    /// <summary>
    /// Starts the AI's turn plan after the configured start delay. Campaign uses the map's stored
    /// turns; bot mode uses the bot's deck. Other modes start no plan here.
    /// </summary>
    public void StartGamePlan(int mapLevel)
    {
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN)
        {
            Timing.CallDelayed(Singleton<Gamemanager>.Instance.ConstantValue.time_delay_start_campaign, () =>
            {
                Singleton<Gamemanager>.Instance.StartGamePlan(Singleton<Gamemanager>.Instance.DataCampaign[mapLevel].mapLevelTurns.ToList());
            });
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.BOT)
        {
            Timing.CallDelayed(Singleton<Gamemanager>.Instance.ConstantValue.time_delay_start_campaign, () =>
            {
                // The bot deck text is parsed with SimpleJSON, reformatted by JsonHelper.FixJson
                // and then read as an array of SlotDeckBot slots.
                Singleton<Gamemanager>.Instance.StartGamePlan(JsonHelper.FromJson<SlotDeckBot>(JsonHelper.FixJson(SimpleJSON.JSON.Parse(Singleton<GuiLevelController>.Instance.CurrentBot.battleDeck).ToString())).ToList());
            });

        }
    }

    /// <summary>
    /// Campaign goes back to menu 1 and keeps its battle data. All other modes clear it first, go
    /// back to menu 2 and zero Config.TimeDelta.
    /// </summary>
    public void ReDirectAfterBattle()
    {
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN)
        {
            Singleton<GuiLevelController>.Instance.BackMenu(1);
        }
        else
        {
            Instance.ResetGamePlayDataInGame();
            Singleton<GuiLevelController>.Instance.BackMenu(2);
            Config.TimeDelta = 0;
        }
    }


    /// <summary>
    /// Ends the current battle session. In arena it also drops the real-time connection and stops
    /// both repeating reports. Every mode then sets GameplayType to NONE, so later Request calls
    /// match no branch and do nothing.
    /// </summary>
    public void ResetGamePlayDataInGame()
    {
        if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            GameSparksRTUnity.Instance.Disconnect();
            // With the session closed no ping comes back, so the reports and the wait for one stop.
            CanRequestPing();
            CancelInvoke("CountPing");
            Singleton<Gamemanager>.Instance.isBattleStart = false;
            Config.enemyState = RTPLAYER_STATE.DEFAULT;
            // Both connection states return to DEFAULT so the next arena battle starts from a
            // clean state.
            Config.playerState = RTPLAYER_STATE.DEFAULT;
        }
        Config.GameplayType = GAMEPLAY_TYPE.NONE;
    }

    /// <summary>
    /// In arena the chat goes to the server and is logged. In other modes it is shown at once as
    /// sent by this user, which puts the bubble on the player's tower.
    /// </summary>
    public void RequestMessage(int packID, int chatID)
    {
        if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            ClientRequest.Message(packID, chatID);
            BeCastleAnalytics.LogArenaBattleChat(UserDatabaseController.GetCurrentArena().code, chatID, Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle);
        }
        else
        {
            ReceiveMessage(packID, chatID, Config.userID);
        }
    }
    /// <summary>
    /// Abandons the battle. It clears any open popups, resets the session and shows a notice. Only
    /// when the notice is confirmed does it load the menu scene and tear the battle down, so the
    /// battle objects remain until then.
    /// </summary>
    public void QuitBattle()
    {
        UltiGenerics.RemoveChildOfTransform(Singleton<Gamemanager>.Instance.RootCanvasPopup);
        Instance.ResetGamePlayDataInGame();
        Singleton<PopupImagniationController>.Instance.ShowMessage("TxtArenaPlayerQuit", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
        {
            Config.LoadLevel(StaticDatagame.GetNameSceneMenu());
            UltiGenerics.RemoveChildOfTransform(Singleton<Gamemanager>.Instance.RootCanvasPopup);
            Singleton<PopupImagniationController>.Instance.HideRoot();
            Singleton<Gamemanager>.Instance.StopAllCoroutines();
            Timing.KillCoroutines(StaticDatagame.GetTagFloatingEnergybar());
            // All MEC coroutines are killed after the tagged ones, which also removes any delayed
            // calls still pending from this class.
            Timing.KillCoroutines();
            Singleton<Gamemanager>.Instance.DisposeBattle();
            Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.DisposeAllCard();
            Singleton<Gamemanager>.Instance.FrozenAllMap();
            Singleton<Gamemanager>.Instance.Clear();
        });
    }

    /// <summary>
    /// This function  is use for receive tower information (such as: class, filed_Id, userSkin...)
    /// and the check player status is whether AI or not. Last function will instantiate tower.
    /// </summary>
    /// <param name="level1"> player level</param>
    /// <param name="genID1"> the genID which represents the tower of player and AI</param>
    /// <param name="senderID1"> the id of player</param>
    /// <param name="level2">AI level</param>
    /// <param name="genID2"> (genID2 = genID1 + 1)</param>
    /// <param name="senderID2">from server</param>
    public void ReceiveTowerLevel(int level1, int genID1, string senderID1, int level2, int genID2, string senderID2, double timeStart)
    {
        // Marks the battle as started, which satisfies the 15 second watchdog set in
        // RequestTowerLevel. Towers appear after the server's start delay and once the camera has
        // begun zooming.
        Singleton<Gamemanager>.Instance.isBattleStart = true;
        float timeDelay = Config.GetTimeDelay(timeStart);
        if (Singleton<TutorialController>.Instance == null)
        {
            // The battle quest counts only outside the tutorial, where no TutorialController
            // exists.
            UserDatabaseController.UpdateQuest(QUEST_TYPE.LET_BATTLE, 1);
        }

        // After the delay the waiting panel fades, the ready display is queued, the opponent
        // counts as connected and the towers wait for the camera.
        Timing.CallDelayed(timeDelay, () =>
        {
            Singleton<GuiLevelController>.Instance.WaitOpponent.FadeOut(Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.TimeFadeWaitOpponent);
            IEWaitDisplayReady();
            Config.enemyState = RTPLAYER_STATE.CONNECT;
            WaitCameraZoomDisplayTower(level1, genID1, senderID1, level2, genID2);
        });
    }

    /// <summary>
    /// Polls once per Update until the camera zoom starts, then gives each tower its level and gen
    /// ID. The first set goes to whichever side sent it; for example, senderID1 equal to this user
    /// puts level1 and genID1 on the player's tower.
    /// </summary>
    async private void WaitCameraZoomDisplayTower(int level1, int genID1, string senderID1, int level2, int genID2)
    {
        await UniTask.WaitUntil(() => Singleton<GuiLevelController>.Instance.IsCameraZooming, PlayerLoopTiming.Update);
        if (senderID1 != Config.userID)
        {
            Singleton<GuiLevelController>.Instance.SetEnemyTowerLevel(level1, genID1);
            Singleton<GuiLevelController>.Instance.SetPlayerTowerLevel(level2, genID2);
        }
        else
        {
            Singleton<GuiLevelController>.Instance.SetPlayerTowerLevel(level1, genID1);
            Singleton<GuiLevelController>.Instance.SetEnemyTowerLevel(level2, genID2);
        }
    }

    /// <summary>
    /// Same side mapping as WaitCameraZoomDisplayTower, but applied at once with no delay and no
    /// wait for the camera.
    /// </summary>
    public void ReceiveTowerLevelTutorial(int level1, int genID1, string senderID1, int level2, int genID2)
    {
        Singleton<Gamemanager>.Instance.isBattleStart = true;
        Config.enemyState = RTPLAYER_STATE.CONNECT;
        if (senderID1 != Config.userID)
        {
            Singleton<GuiLevelController>.Instance.SetEnemyTowerLevel(level1, genID1);
            Singleton<GuiLevelController>.Instance.SetPlayerTowerLevel(level2, genID2);
        }
        else
        {
            Singleton<GuiLevelController>.Instance.SetPlayerTowerLevel(level1, genID1);
            Singleton<GuiLevelController>.Instance.SetEnemyTowerLevel(level2, genID2);
        }
    }

    /// <summary>
    /// Waits until the waiting panel is gone; a destroyed Unity object also compares equal to null.
    /// It then shows the ready banner, and for arena and bot it logs the battle start.
    /// </summary>
    async private void IEWaitDisplayReady()
    {
        await UniTask.WaitUntil(() => Singleton<GuiLevelController>.Instance.WaitOpponent == null, PlayerLoopTiming.Update);
        Singleton<GuiLevelController>.Instance.ReadyFight.SetActive(true);
        if(Config.GameplayType == GAMEPLAY_TYPE.ARENA || Config.GameplayType == GAMEPLAY_TYPE.BOT)
        {
            BeCastleAnalytics.SetScreenNameArena();
            BeCastleAnalytics.LogArenaBattleStart(UserDatabaseController.GetCurrentArena().code);
        }
    }
    /// <summary>
    /// From server response statement
    /// This function is used to spawn player's card in field.
    /// </summary>
    /// <param name="id">character id</param>
    /// <param name="pos">the position want instantiate character</param>
    /// <param name="genID">
    /// There is a global variable genID in database,
    /// this will count when server return status of instantiate character or summon
    /// For example:  currentGenID = 0
    /// All request to court need a GenID to know flow
    /// ReceivePlayCard(id, pos, SenderId, GenID+1)
    /// Card_1 = clone(id, userId, currentGenID = 1)
    /// ReceivePlayCard(id, pos, SenderId, GenID+1)
    /// Card_2 = clone(id, userId, currentGenID = 2)
    /// //Unit summon is used by the same rule
    /// </param>
    /// <param name="senderID"> the userId</param>
    public void ReceivePlayCard(int level, int id, Vector3 pos, int genID, string senderID, double time, bool isLinear)
    {
        // Arena uses Config.GetTimeDelay on the time value. Local modes treat it as milliseconds,
        // so the 500 ms default becomes a 0.5 s spawn delay.
        float timeDelay = Config.GetTimeDelay(time);
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN || Config.GameplayType == GAMEPLAY_TYPE.BOT || Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL)
        {
            timeDelay = (float)time / 1000f;
        }

        // Any sender other than this user, including the empty ID used for AI, spawns the unit on
        // the enemy side.
        if (senderID != Config.userID)
        {
            Singleton<Gamemanager>.Instance.SpawnEnemyUnit(level, id, pos, genID, timeDelay, isLinear);
        }
        else
        {
            Singleton<Gamemanager>.Instance.SpawnPlayerUnit(level, id, pos, genID, timeDelay, isLinear);
            // The dragged card's spawn controller is reset only after the player's own card has
            // spawned.
            Singleton<GuiLevelController>.Instance.CardToMove.GetComponent<SpawnEnemyController>().Reset();
            // Card quests count only outside the tutorial. Rarity counts only for common, rare and
            // epic. A cost of exactly 5 counts for both the cheap and the expensive quest; for
            // example, 3 counts only as cheap and 7 only as expensive.
            if (Singleton<TutorialController>.Instance == null)
            {
                IECharacterType type = Config.GetCharacterType(id);
                IECharacterCard card = Config.GetCharacterCard(id);
                int manaCost = Singleton<Gamemanager>.Instance.Enemydata[id].Mana;
                if (card == IECharacterCard.Common)
                {
                    UserDatabaseController.UpdateQuest(QUEST_TYPE.PLAY_COMMON, 1);
                }
                else if (card == IECharacterCard.Rare)
                {
                    UserDatabaseController.UpdateQuest(QUEST_TYPE.PLAY_RARE, 1);
                }
                else if (card == IECharacterCard.Epic)
                {
                    UserDatabaseController.UpdateQuest(QUEST_TYPE.PLAY_EPIC, 1);
                }

                if (manaCost <= 5)
                {
                    UserDatabaseController.UpdateQuest(QUEST_TYPE.PLAY_CHEAP, 1);
                }

                if (manaCost >= 5)
                {
                    UserDatabaseController.UpdateQuest(QUEST_TYPE.PLAY_EXPENSIVE, 1);
                }

                if (type == IECharacterType.Building)
                {
                    UserDatabaseController.UpdateQuest(QUEST_TYPE.PLAY_BUILDING, 1);
                }
                else if (type == IECharacterType.Spell)
                {
                    UserDatabaseController.UpdateQuest(QUEST_TYPE.PLAY_SPELLS, 1);
                }

                if (type == IECharacterType.Troop)
                {
                    UserDatabaseController.UpdateQuest(QUEST_TYPE.PLAY_TROOP, 1);
                }
            }
        }
    }

    /// <summary>
    /// This method is used for receive unit damage from sever
    /// For example:  i have 3 character clones, each on character has its genID
    /// sender_1 attack:  each cloned exsit 3 time this method is called,
    /// sender_2 attack:  each cloned exsit 3 time this method is called
    /// 
    /// there is 3 method called in our method
    /// 
    /// Input: 
    ///  unitID: the character can attack by them genID,
    ///  pos: the position 
    /// </summary>
    /// <param name="unitID">the genID of character}</param>
    /// <param name="pos"></param>
    public void UnitAttack(int unitID, float multiple, string senderID, Vector3 pos, double time)
    {
        // Shows an attack animation. Gen IDs of 200 or below are treated as towers, matching the
        // 100 and 200 given out at tower setup. A null sender ID would throw on Equals, so local
        // callers pass an empty string for AI.
        bool isMine = senderID.Equals(Config.userID);

        if (unitID <= 200)
        {
            if (isMine)
            {
                Singleton<GuiLevelController>.Instance.GetTower.ShowAttack();
            }
            else
            {
                Singleton<GuiLevelController>.Instance.GetTowerEnemy.ShowAttack();
            }
        }
        else
        {
            // Every unit on the sender's side with this gen ID plays the attack and stores the
            // damage multiplier; no match means nothing happens.
            List<Character> charcters = Singleton<GuiLevelController>.Instance.GetCharacterByGenID(unitID, isMine);
            if (charcters.Count > 0)
            {
                for (int i = 0; i < charcters.Count; i++)
                {
                    charcters[i].GetComponent<AiEnemyController>().AnimationAttack();
                    charcters[i].damageMutiple = multiple;
                }
            }
        }
    }
    /// <summary>
    /// Receive and show health of character
    /// </summary>
    /// <param name="targetID">genID</param>
    /// <param name="damage">damage which troops attack</param>
    /// <param name="senderID">who attack</param>
    /// <param name="pos"></param>
    /// <param name="lastHealth">health after turret was not hurt</param>
    /// 
    public void UnitDamage(int targetID, int damage, bool isPoison, Vector3 pos, int lastHealth)
    {
        // Applies damage to whichever tower owns targetID. Otherwise it searches units with
        // GetCharacterByGenID's default side first, then with true. Only the first match is hit;
        // with no match, nothing is applied.
        Health health = null;
        if (targetID == Singleton<GuiLevelController>.Instance.GetTower.Character.GenID)//for tower
        {
            health = Singleton<GuiLevelController>.Instance.GetTower.Health;
            health.DamageOnReceive(damage, lastHealth, isPoison);
        }
        else if (targetID == Singleton<GuiLevelController>.Instance.GetTowerEnemy.Character.GenID)
        {
            health = Singleton<GuiLevelController>.Instance.GetTowerEnemy.Health;
            health.DamageOnReceive(damage, lastHealth, isPoison);
        }
        else
        {
            List<Character> charcters = Singleton<GuiLevelController>.Instance.GetCharacterByGenID(targetID);
            if (charcters.Count == 0)
            {
                charcters = Singleton<GuiLevelController>.Instance.GetCharacterByGenID(targetID, true);
            }
            if (charcters.Count != 0)
            {
                health = charcters[0].GetComponent<Health>();
            }

            if (health != null)
            {
                health.DamageOnReceive(damage, lastHealth, isPoison);
            }
        }
    }

    public void UnitMove(int unitID, Vector3 pos)
    {
    }

    /// <summary>
    /// Check Result
    /// </summary>
    /// <param name="score"></param>
    /// <param name="battleResult"></param>
    public void BattleResult(string score, string battleResult)
    {
        // Draws come only as one of these fixed scores, percent-encoded or with a plain colon. The
        // first digit is the player's crowns; for example, "2%3A2" gives 2. A draw records the
        // crowns, resets the win streak and logs the result.
        if (score.Equals("1%3A1") || score.Equals("2%3A2") || score.Equals("0%3A0") || score.Equals("1:1") || score.Equals("2:2") || score.Equals("0:0"))
        {
            int numrOfCrown = int.Parse(score.Substring(0, 1));
            UserDatabaseController.UpdateQuest(QUEST_TYPE.CROWN_COLLECTION, numrOfCrown);
            UserDatabaseController.SetAddedData(0, 0, 0, 0, numrOfCrown, null);
            Singleton<GuiLevelController>.Instance.ShowDrawnPanel();
            StaticDatagame.SetCountBattleWinContinous(0);
            BeCastleAnalytics.LogArenaBattleDraw(UserDatabaseController.GetCurrentArena().code, (int)UserDatabaseController.GetCoin(),
                    (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                    (int)UserDatabaseController.GetTrophy(),
                    UserDatabaseController.GetAllChestSlot().Length, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic),
                    UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary),
                    UserDatabaseController.GetCurrentMap(), Singleton<Gamemanager>.Instance.ConstantValue.time_battle - Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle,
                    UserDatabaseController.GetUserID(), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                    (int)UserDatabaseController.GetCrowns(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel(), (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value, (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value);
        }
        else
        {
            // Win and loss data come from the JSON's result object, in the battleWin or battleLose
            // entry that carries this user's numeric ID. If neither entry carries that ID, no
            // panel opens.
            var parser = SimpleJSON.JSON.Parse(battleResult);
            var result = parser["result"];
           
                var battleWinJson = result["battleWin"];
                var battleLoseJson = result["battleLose"];
                var battleDrawJson = result["battleDraw"];

                if (battleWinJson != null || battleLoseJson != null)
                {
                    if (battleWinJson != null && battleWinJson["userId"].AsInt == UserDatabaseController.GetUserID())
                    {
                        int trophies = battleWinJson["trophies"].AsInt;
                        int crowns = battleWinJson["crowns"].AsInt;
                        int exp = battleWinJson["exp"].AsInt;
                        int coins = battleWinJson["coins"].AsInt;
                        int highestTrophies = battleWinJson["highestTrophies"].AsInt;
                        int threeCrownWins = battleWinJson["threeCrownWins"].AsInt;
                        int wins = battleWinJson["wins"].AsInt;

                        // Rewards come from the server's values, and the chest may be null;
                        // analytics then logs "null" as the chest name.
                        Chest chest = UserDatabaseController.GetChestFromJSON(battleWinJson["chest"].ToString());
                        UserDatabaseController.SetAddedData(coins, 0, trophies, exp, crowns, chest);
                        Singleton<GuiLevelController>.Instance.ShowWinPanel();
                        string chestName = chest != null ? chest.chestType : "null";
                        UserDatabaseController.UpdateWinCount();
                        UserDatabaseController.UpdateQuest(QUEST_TYPE.BATTLE_WINNER, 1);

                        UserDatabaseController.UpdateQuest(QUEST_TYPE.CROWN_COLLECTION, crowns);

                        BeCastleAnalytics.LogArenaBattleReward(UserDatabaseController.GetCurrentArena().code, chestName, coins, exp, trophies);

                    // The win streak grows only in the arena whose id is 2; losses and draws set
                    // it back to zero.
                    if (UserDatabaseController.GetCurrentArena().id == 2)
                    {
                        StaticDatagame.SetCountBattleWinContinous(StaticDatagame.GetCountBattleWinContinous() + 1);
                    }

                    BeCastleAnalytics.LogArenaBattleWin(UserDatabaseController.GetCurrentArena().code, (int)UserDatabaseController.GetCoin(),
                            (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                            (int)UserDatabaseController.GetTrophy(),
                            UserDatabaseController.GetAllChestSlot().Length, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common),
                            UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare),
                            UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic),
                            UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary),
                            UserDatabaseController.GetCurrentMap(), Singleton<Gamemanager>.Instance.ConstantValue.time_battle - Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle,
                            UserDatabaseController.GetUserID(), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                            (int)UserDatabaseController.GetCrowns(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel(), (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value, (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value);
                    }
                    if (battleLoseJson != null && battleLoseJson["userId"].AsInt == UserDatabaseController.GetUserID())
                    {
                        // The server's trophy value is recorded as a loss through the negative
                        // sign. Crowns come from the player's on-screen crown count, not from the
                        // JSON.
                        int removeTrophy = battleLoseJson["trophies"].AsInt;
                        int changeTrophy = battleLoseJson["trophies"].AsInt;

                        StaticDatagame.SetCountBattleWinContinous(0);

                        UserDatabaseController.UpdateQuest(QUEST_TYPE.CROWN_COLLECTION, (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value);

                        BeCastleAnalytics.LogArenaBattleRewardLose(UserDatabaseController.GetCurrentArena().code, removeTrophy);

                        UserDatabaseController.SetAddedData(0, 0, -removeTrophy, 0, (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value, null);
                        Singleton<GuiLevelController>.Instance.ShowDefeatPanel();
                        BeCastleAnalytics.LogArenaBattleLose(UserDatabaseController.GetCurrentArena().code, (int)UserDatabaseController.GetCoin(),
                           (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                           (int)UserDatabaseController.GetTrophy(),
                           UserDatabaseController.GetAllChestSlot().Length, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common),
                           UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare),
                           UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic),
                           UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary),
                           UserDatabaseController.GetCurrentMap(), Singleton<Gamemanager>.Instance.ConstantValue.time_battle - Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle,
                           UserDatabaseController.GetUserID(), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                           (int)UserDatabaseController.GetCrowns(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel(), (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value, (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value);


                    }
                }
        }
        // Runs on every outcome, stopping the 0.5 s state reports once a result has arrived.
        CancelInvoke("CheckDeltaTime");
    }

    /// <summary>
    /// Summons spawn with no delay, not in line and with the last flag set, on the sender's side.
    /// </summary>
    public void SpawnSummon(int summonGenID, int genID, int id, int level, Vector3 pos, string senderID)
    {
        if (senderID != Config.userID)
        {
            Singleton<Gamemanager>.Instance.SpawnEnemyUnit(level, id, pos, genID, 0, false, true);
        }
        else
        {
            Singleton<Gamemanager>.Instance.SpawnPlayerUnit(level, id, pos, genID, 0, false, true);
        }
    }

    /// <summary>
    /// This method is used when connection is interrupted
    /// from peer to peer (p2p) netwerking
    /// </summary>
    public void ReceiveServerSync(int genID1, int health1, int genID2, int health2, List<CharacterReceive> _characterReceives)
    {
        // Applies a server snapshot after a reconnect. Each tower's health is set only when it
        // differs. genID1 tells which health belongs to the player's tower: if it matches, health1
        // goes to the player and health2 to the enemy, otherwise the other way round. The unit
        // list is kept, and ReSync applies it 0.25 s later.
        if(Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            BeCastleAnalytics.LogArenaBattleReconnect(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), 0);
        }
        this.characterReceives = _characterReceives;
        if (Singleton<GuiLevelController>.Instance.GetTower.Character.GenID == genID1)
        {
            if (Singleton<GuiLevelController>.Instance.GetTower.Character.Data.CurrentHealth != health1)
            {
                Singleton<GuiLevelController>.Instance.GetTower.Health.CurrentHealth.Value = health1;
            }
            if (Singleton<GuiLevelController>.Instance.GetTowerEnemy.Character.Data.CurrentHealth != health2)
            {
                Singleton<GuiLevelController>.Instance.GetTowerEnemy.Health.CurrentHealth.Value = health2;
            }
        }
        else
        {
            if (Singleton<GuiLevelController>.Instance.GetTower.Character.Data.CurrentHealth != health2)
            {
                Singleton<GuiLevelController>.Instance.GetTower.Health.CurrentHealth.Value = health2;
            }
            if (Singleton<GuiLevelController>.Instance.GetTowerEnemy.Character.Data.CurrentHealth != health1)
            {
                Singleton<GuiLevelController>.Instance.GetTowerEnemy.Health.CurrentHealth.Value = health1;
            }
        }

        // The short delay gives the reconnect time to settle before units are matched against the
        // list.
        Timing.CallDelayed(0.25f, () =>
        {
            ReSync();
        });
    }

    /// <summary>
    /// Emote pack 0 also plays its sound through the player UI's tower bubble, whatever the sender;
    /// the bubble message then shows on this user's tower or the opponent's.
    /// </summary>
    public void ReceiveMessage(int packID, int emoID, string sendID)
    {
        if (packID == 0)
        {
            Singleton<GuiLevelController>.Instance.PlayerUI.AiTower.TowerBubleChat.PlaySoundEmote(emoID);
        }

        if (sendID.Equals(Config.userID))
        {
            Singleton<GuiLevelController>.Instance.GetTower.GetComponent<BubleChat>().ShowMessage(packID, emoID);
        }
        else
        {
            Singleton<GuiLevelController>.Instance.GetTowerEnemy.GetComponent<BubleChat>().ShowMessage(packID, emoID);
        }
    }
    /// <summary>
    /// Makes both sides match the stored snapshot in three passes. It spawns opponent units that
    /// are missing, corrects or kills this player's units, then corrects or kills the opponent's
    /// units. Any local unit with no matching snapshot entry is killed.
    /// </summary>
    public void ReSync()
    {
        bool check = false;

        for (int i = 0; i < characterReceives.Count; i++)
        {
            // Missing units are looked up only among enemy units; snapshot entries for this
            // player's units that are missing locally are not respawned.
            if (Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection.Find(a => a.GetComponent<Character>().GenID == characterReceives[i].genID) == null)
            {
                if (characterReceives[i].userID != Config.userID)
                {

                    Transform t = Singleton<Gamemanager>.Instance.SpawnEnemyUnit(characterReceives[i].level, characterReceives[i].id, characterReceives[i].pos, characterReceives[i].genID, 0.01f, false, true);
                    t.GetComponent<AiEnemyController>().Health.CurrentHealth.Value = characterReceives[i].currentHealth;
                    // The opponent's x is mirrored onto this client's side; for example, x = 3 in
                    // the snapshot places the unit at x = -3.
                    t.position = new Vector3(characterReceives[i].pos.x * -1, characterReceives[i].pos.y, characterReceives[i].pos.z);
                }
            }
        }

        // Walks from the end, so indices stay valid if a kill removes a unit from this collection.
        for (int i = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.PlayerPositionCollection.Count - 1; i >= 0; i--)
        {
            Transform tPlayer = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.PlayerPositionCollection[i];
            Character characPlayer = tPlayer.GetComponent<Character>();
            check = false;
            for (int j = 0; j < characterReceives.Count; j++)
            {
                if (characPlayer.GenID == characterReceives[j].genID && characterReceives[j].userID.Equals(Config.userID))
                {
                    check = true;
                    // With matching health, a unit moves only if it is more than 1 unit away on x.
                    // With different health, both position and health are overwritten from the
                    // snapshot.
                    if ((int)tPlayer.GetComponent<Health>().CurrentHealth.Value == characterReceives[j].currentHealth)

                    {
                        if (Mathf.Abs(tPlayer.position.x - characterReceives[j].pos.x) > 1)
                        {
                            tPlayer.position = new Vector3(characterReceives[j].pos.x, tPlayer.position.y, tPlayer.position.z);
                            tPlayer.GetComponent<Health>().CurrentHealth.Value = characterReceives[j].currentHealth;
                        }
                    }
                    else
                    {
                        tPlayer.position = new Vector3(characterReceives[j].pos.x, tPlayer.position.y, tPlayer.position.z);
                        tPlayer.GetComponent<Health>().CurrentHealth.Value = characterReceives[j].currentHealth;
                    }
                    break;
                }
            }

            if (!check)
            {
                tPlayer.GetComponent<Health>().InstantKill();
            }
        }

        for (int i = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection.Count - 1; i >= 0; i--)
        {
            Transform t = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection[i];
            Character charac = t.GetComponent<Character>();
            check = false;
            for (int j = 0; j < characterReceives.Count; j++)
            {
                if (charac.GenID == characterReceives[j].genID && !characterReceives[j].userID.Equals(Config.userID))
                {
                    check = true;
                    // Mirrors the stored entry's x in place before comparing, so the snapshot list
                    // itself now holds this client's coordinates.
                    characterReceives[j].pos.x *= -1;
                    if ((int)t.GetComponent<Health>().CurrentHealth.Value == characterReceives[j].currentHealth)
                    {
                        // Opponent units get a wider tolerance: with equal health, a local x of -1
                        // against -3 is left alone, while -9 against -3 is a gap of 6 and gets
                        // corrected.
                        if (Mathf.Abs(t.position.x - characterReceives[j].pos.x) > 5)
                        {
                            t.position = new Vector3(characterReceives[j].pos.x, t.position.y, t.position.z);
                            t.GetComponent<Health>().CurrentHealth.Value = characterReceives[j].currentHealth;
                        }
                    }
                    else
                    {
                        t.position = new Vector3(characterReceives[j].pos.x, t.position.y, t.position.z);
                        t.GetComponent<Health>().CurrentHealth.Value = characterReceives[j].currentHealth;
                    }
                    break;
                }
            }

            if (!check)
            {
                t.GetComponent<Health>().InstantKill();
            }
        }

    }
    /// <summary>
    /// Stops the repeating arena state reports; any CountPing estimate already running is not
    /// stopped here.
    /// </summary>
    public void CanRequestPing()
    {
        CancelInvoke("CheckDeltaTime");
    }
    /// <summary>
    /// Replays the gameplay and top-bar intro tweens by their DOTween IDs, including their delays,
    /// for campaign, arena and bot; the tutorial and other modes skip them.
    /// </summary>
    public void PrepareStartBattle()
    {
        switch (Config.GameplayType)
        {
            case GAMEPLAY_TYPE.CAMPAIGN:
            case GAMEPLAY_TYPE.ARENA:
            case GAMEPLAY_TYPE.BOT:
                DOTween.Restart("ShowGameplay", true);
                DOTween.Restart("ShowTop", true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Latest reconnect snapshot, replaced by each ReceiveServerSync call and read by ReSync.
    /// </summary>
    private List<CharacterReceive> characterReceives = new List<CharacterReceive>();
    private List<CharacterReceive> listCharacterDelay = new List<CharacterReceive>();
}
