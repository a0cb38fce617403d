/// <summary>
/// Quest categories numbered implicitly from zero, so inserting a member shifts every later value.
/// </summary>
public enum QUEST_TYPE
{
    BATTLE_WINNER,
    LET_BATTLE,
    OPEN_CHESTS,
    PLAY_SPELLS,
    PLAY_BUILDING,
    PLAY_TROOP,
    PLAY_COMMON,
    PLAY_RARE,
    PLAY_EPIC,
    PLAY_EXPENSIVE,
    PLAY_CHEAP,
    CARD_COLLECTION,
    CROWN_COLLECTION,

}
