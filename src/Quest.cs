using System;

/// <summary>
/// A quest as the server sends it; questName is a QUEST_TYPE name, questStatus a QUEST_STATUS name.
/// </summary>
[Serializable]
public class Quest
{
    public int id;
    public string questType;
    public string questName;
    public int currentNumbers;
    public int maxNumbers;
    public string questStatus;
}
