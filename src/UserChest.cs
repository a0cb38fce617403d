using System.Collections.Generic;

/// <summary>
/// The player's chests: four slots (null when empty) and the crown chests.
/// </summary>
public class UserChest
{
    public Chest[] chestSlots = new Chest[4];
    public List<Chest> victoryChest = new List<Chest>();
}
