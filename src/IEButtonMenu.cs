/// <summary>
/// Menu button identifiers numbered 0 to 9, with HOME set to 100.
/// </summary>
public enum IEButtonMenu
{
    SHOP,
    CARDS,
    ARENA,
    CAMPAIGN,
    SETTING,
    CLAN,
    QUEST,
    FREEREWARD,
    PREBATTLE,
    SELECTMAP,
    HOME = 100
}
