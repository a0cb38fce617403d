using System;

/// <summary>
/// "userAssets" of the login payload. currentArena is the 0-based arena index, chestSlotIndex the
/// four slot digits packed into one number.
/// </summary>
[Serializable]
public class UserAssets
{
    public long coins;
    public long gem;
    public long crowns;
    public long trophies;
    public long highestTrophies;
    public long exp;
    public int level;
    public int mapLevel;
    public int currentArena;
    public int chestSlotIndex;
    public long timeCrownDailyActive;
    public string timeCrownFinish;
    public string userSegment;
    public string country;
    public long wins;
    public long loses;
    public long draws;
    public long threeCrownWins;
}
