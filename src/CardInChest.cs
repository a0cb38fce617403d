using System;

/// <summary>
/// Cards of one character in a chest; type is the card rarity name (e.g. "RARE") when known.
/// </summary>
[Serializable]
public class CardInChest
{
    public int id;
    public int number;
    public string type;

    public CardInChest()
    {
    }

    public CardInChest(int id, int number, string type)
    {
        this.id = id;
        this.number = number;
        this.type = type;
    }
}
