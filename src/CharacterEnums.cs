/// <summary>
/// Character classification read from the static game data (Enemydata, via the UltiGenerics
/// parsers). IECharacterCard's order indexes the card-border and colour tables.
/// </summary>
public enum IECharacterLand
{
    Ground,
    Fly,
    Building,
    Melee,
    Spell
}

public enum IECharacterCard
{
    Common,
    Rare,
    Epic,
    Legendary
}

public enum IECharacterType
{
    Troop,
    Building,
    Spell
}

public enum IECharacterSubType
{
    None,
    Tank,
    Range,
    Fight
}
