/// <summary>
/// Chest kinds; the order indexes the chest sprite tables (Wood = 0 ... Legendary = 7).
/// </summary>
public enum KindOfChest
{
    Wood,
    Silver,
    Gold,
    Victory,
    Rare,
    Magic,
    SuperMagic,
    Legendary,
    FullSlot
}

/// <summary>
/// Where a chest is kept (Chest.chestLocation holds the name).
/// </summary>
public enum ACHIEVE_CHEST
{
    CHEST_SLOT,
    CHEST_CROWN
}

/// <summary>
/// Chest states (Chest.chestStatus holds the name).
/// </summary>
public enum CHEST_STATUS
{
    QUEUE,
    WAIT,
    OPEN
}

/// <summary>
/// Chest.chestStatus values, as constants for switch labels.
/// </summary>
public static class ChestStatus
{
    public const string QUEUE = "QUEUE";
    public const string WAIT = "WAIT";
    public const string OPEN = "OPEN";
}

/// <summary>
/// Chest.chestType values, as constants for switch labels.
/// </summary>
public static class ChestType
{
    public const string WOOD = "WOOD";
    public const string SILVER = "SILVER";
    public const string GOLD = "GOLD";
    public const string VICTORY = "VICTORY";
    public const string RARE = "RARE";
    public const string MAGIC = "MAGIC";
    public const string SUPER_MAGIC = "SUPER_MAGIC";
    public const string LEGENDARY = "LEGENDARY";
}
