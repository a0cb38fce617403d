using System;

/// <summary>
/// An owned card: character id, card level and number of copies held.
/// </summary>
[Serializable]
public class CharacterFound
{
    public int id;
    public int level;
    public int number;

    public CharacterFound()
    {
    }

    public CharacterFound(int id, int level, int number)
    {
        this.id = id;
        this.level = level;
        this.number = number;
    }
}
