/// <summary>
/// Real-time op codes of the packets the battle server sends; they follow PacketType (the same
/// numbers the client sends: 1 ready, 2 card, 3 attack, 4 damage, 5 summon, 8 message, 9 ping,
/// 10 time sync).
/// </summary>
public static class OpCodeReceive
{
    public const int READY_GAME = 1;
    public const int PLAY_CARD = 2;
    public const int UNIT_ATTACK = 3;
    public const int UNIT_DAMAGE = 4;
    public const int SPAWN_SUMMON = 5;
    public const int BATTLE_RESULT = 7;
    public const int MESSAGE_REPLY = 8;
    public const int PING = 9;
    public const int DELTA_TIME = 10;
    public const int PLAYER_CONNECTED = 11;
    public const int PLAYER_DISCONNECT = 12;
    public const int TOWER_LEVEL = 14;
    public const int SYNC = 15;
}
