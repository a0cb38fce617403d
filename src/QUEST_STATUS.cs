/// <summary>
/// Quest states (Quest.questStatus holds the name).
/// </summary>
public enum QUEST_STATUS
{
    COMPLETE
}
