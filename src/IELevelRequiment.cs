/// <summary>
/// Level requirements starting at 1, so Level13 equals 13.
/// </summary>
public enum IELevelRequiment
{
    Level1 = 1,
    Level2,
    Level3,
    Level4,
    Level5,
    Level6,
    Level7,
    Level8,
    Level9,
    Level10,
    Level11,
    Level12,
    Level13,
}
