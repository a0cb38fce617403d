using System.Collections.Generic;

/// <summary>
/// The player's quests: chest quests (questType "CHEST") and the others.
/// </summary>
public class UserQuest
{
    public List<Quest> QuestChest = new List<Quest>();
    public List<Quest> Quests = new List<Quest>();
}
