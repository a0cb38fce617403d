using System;

/// <summary>
/// One card of a bot's deck (RoboData.battleDeck); point is the bot's current score for playing it
/// and numberInQueue how many turns it has waited.
/// </summary>
[Serializable]
public class SlotDeckBot
{
    public int characterId;
    public int characterLevel;
    public float point;
    public int numberInQueue;
}
