using System;

/// <summary>
/// One castle level of the static data ("castle.level_data.level_N").
/// </summary>
[Serializable]
public class TowerData
{
    public int health;
    public int damage;
    public int expUpgrade;
}
