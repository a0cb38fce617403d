using System;

/// <summary>
/// One level of a character from the static data ("character.level-data.character_N.level_M");
/// properties are the spell values, null for non-spells.
/// </summary>
[Serializable]
public class EnemyDataFollowLevel
{
    public int characterId;
    public int health;
    public int damage;
    public int coinUpgrade;
    public int cardUpgrade;
    public SpellDataElement[] properties;
}
