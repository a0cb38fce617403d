/*
 * Connects the game to GameSparks. Start hooks the SDK's match, challenge and script messages to
 * ClientReceive handlers and subscribes to availability changes. The first time the service
 * becomes available, the player is authenticated. A later loss of availability outside the
 * Gameplay scene shows a no-internet popup. When a match is found, CreateRTListener opens a
 * real-time session whose packets carry the opcodes defined in PacketType.
 */
using UnityEngine;
using GameSparks.Core;
using GameSparks.RT;
using System;
using GameSparks.Api.Messages;
using ELRERIA.Firebase;
using UnityEngine.SceneManagement;

public class GameSparksManager : Singleton<GameSparksManager>
{
    private bool isFirstInit = true;
    public bool isBattleConnect;
    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        BeCastleAnalytics.LogConnectServer();
        MatchFoundMessage.Listener += ClientReceive.MatchFoundMessageReceiver;
        MatchNotFoundMessage.Listener += ClientReceive.MatchNotFoundMessageReceiver;
        ChallengeStartedMessage.Listener += ClientReceive.ChallengeStartedMessageReceiver;
        ChallengeWonMessage.Listener += ClientReceive.ChallengeWonMessageReceiver;
        ChallengeLostMessage.Listener += ClientReceive.ChallengeLostMessageReceiver;
        ScriptMessage_BattleResult.Listener += ClientReceive.OnBattleResultMessageReceived;
        ScriptMessage_LevelUp.Listener += ClientReceive.OnLevelUpMessageReceived;
        ScriptMessage_ArenaChange.Listener += ClientReceive.OnArenaChangeMessageReceived;
        ScriptMessage_MaintainNotice.Listener += ClientReceive.OnMaintainMessageReceived;
        GS.GameSparksAvailable += HandleGameSparksAvailable;
        // Lets the application keep running while it is not focused.
        Application.runInBackground = true;
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Clears isBattleConnect, then configures the real-time session with four callbacks that
    /// forward connect, disconnect, ready and packet events to ClientReceive. Configure must come
    /// before Connect, because Connect uses that setup.
    /// </summary>
    public void CreateRTListener(MatchFoundMessage response)
    {
        isBattleConnect = false;
        var rt = GameSparksRTUnity.Instance.Configure(response,
            (peerId) => { ClientReceive.PlayerConnect(peerId); }, //onPlayerConnect
            (peerId) => { ClientReceive.PlayerDisconnect(peerId); }, //onPlayerDisconnect
            (ready) => { ClientReceive.RTReady(ready); }, //onReady
            (packet) => { ClientReceive.packetReceived(packet); }); //onPacket
        GameSparksRTUnity.Instance.Connect();
    }

    /// <summary>
    /// Config.GameSparkAvailable is updated on every event. Authentication runs only on the first
    /// available event, because isFirstInit is then cleared and later available events do nothing
    /// more. When the service is lost during the Gameplay scene, only the flag changes.
    /// </summary>
    private void HandleGameSparksAvailable(bool available)
    {
        Config.GameSparkAvailable = available;
        if (isFirstInit && Config.GameSparkAvailable)
        {
            BeCastleAnalytics.LogConnectServerSuccess();
            Singleton<LoadingController>.Instance.GameSparksAuth();
            isFirstInit = false;
        }
        else if (!Config.GameSparkAvailable)
        {
            if (!SceneManager.GetActiveScene().name.Equals("Gameplay"))
            {
                BeCastleAnalytics.LogConnectServerFail();
                Singleton<PopupImagniationController>.Instance.NoInternet();
            }
        }
    }
}

/// <summary>
/// Integer opcodes identifying real-time packet types. ErrorResponse.packetReceivedError switches
/// on SPAWN_CARD and CARD_ATTACK.
/// </summary>
public class PacketType
{
    public const int BATTLE_READY = 1;
    public const int SPAWN_CARD = 2;
    public const int CARD_ATTACK = 3;
    public const int CARD_DAMAGE = 4;
    public const int CARD_SUMMON = 5;
    public const int CARD_SKILL = 6;
    public const int MATCH_END = 7;
    public const int MESSAGE = 8;
    public const int SERVER_PING = 9;
    public const int CLIENT_PING = 10;
    public const int PLAYER_CONNECT = 11;
    public const int PLAYER_DISCONNECT = 12;
    public const int PLAYER_RECONNECT = 13;
    public const int SYNC = 15;
}
