/// <summary>
/// Rewards of the last battle, applied when the menu opens.
/// </summary>
public class AddedData
{
    public Chest addedChest;
    public int addedCoins;
    public int addedGems;
    public int addedEXP;
    public int addedCrowns;
    public int addedTrophies;
}
