/// <summary>
/// Side of a unit. The value is used as an x sign: player units sit on the left (+1), enemy units
/// on the right (-1).
/// </summary>
public enum KindOfEnemy
{
    Player = 1,
    Enemy = -1
}

/// <summary>
/// Walking direction, used as an x sign: Left is the player's side and walks towards +x.
/// </summary>
public enum MovingDirection
{
    Left = 1,
    Right = -1
}

public enum GAMEPLAY_TYPE
{
    NONE,
    CAMPAIGN,
    ARENA,
    BOT,
    TUTORIAL
}

public enum RTPLAYER_STATE
{
    DEFAULT,
    CONNECT,
    DISCONNECT
}

public enum StateResultBattle
{
    Win,
    Lose,
    Draw
}

/// <summary>
/// Message names (ToString) sent through MessageDispatcher between units.
/// </summary>
public enum EventID
{
    OnDamage,
    OnFrozen,
    OnHealing,
    OnBerserk,
    OnCreateEmote
}

/// <summary>
/// Characters that reset in their own way when taken back from the pool; the values are character
/// ids.
/// </summary>
public enum TypeEnemy
{
    EnemyExplosion = 19,
    EnemyBossClone = 39
}

/// <summary>
/// Emote groups of the tower; the value is sent as the first number of OnCreateEmote.
/// </summary>
public enum TypeEmote
{
    Normal = 0,
    Victory = 1
}

/// <summary>
/// Highest emote id a tower picks from (ids start at 1) for each emote group.
/// </summary>
public enum LocationEmote
{
    GotHurt = 4,
    AreaGameCardPicked = 4
}
