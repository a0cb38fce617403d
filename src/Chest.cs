using System;
using System.Collections.Generic;

/// <summary>
/// A chest as the server sends it. chestStatus is a ChestStatus value, chestType a ChestType
/// value, chestLocation an ACHIEVE_CHEST name, arena the arena code, timeOpen the time the unlock
/// started.
/// </summary>
[Serializable]
public class Chest
{
    public int id;
    public int userId;
    public string chestStatus;
    public string arena;
    public int coins;
    public int gems;
    public List<CardInChest> cards = new List<CardInChest>();
    public string timeOpen;
    public int order;
    public string chestLocation;
    public string chestType;
    public string createdAt;
    public string updatedAt;
}
