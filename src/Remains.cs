using System;

/// <summary>
/// How many more times the shop item with this id can be bought.
/// </summary>
[Serializable]
public class Remains
{
    public int id;
    public int remains;
}
