/// <summary>
/// The player's profile as UserDatabaseController keeps it: the parts of the login payload plus
/// the slot map of the chests and the rewards of the last battle.
/// </summary>
public class UserDatabase
{
    public User User = new User();
    public UserAssets UserAssets;
    public UserDeck UserDeck;
    public UserChest UserChest = new UserChest();
    public UserShop UserShop;
    public UserQuest UserQuest;
    public FreeReward FreeReward;
    public AddedData Added;
    /// <summary>For each of the four chest slots, the 1-based position of its chest in the server list; 0 when empty.</summary>
    public int[] ChestSlotIndex = new int[4];
    public string currentVersion;
}
