/// <summary>
/// Ordered tutorial stages numbered 0 to 17, running from loading gameplay to ending the tutorial.
/// </summary>
public enum TutorialStep
{
    LoadGameplay = 0,
    DisplayNpcIntroduce = 1,
    DisplayTextIntroduce = 2,
    DragCard1 = 3,
    DragCard2 = 4,
    DragCard3 = 5,
    WinBattle = 6,
    UnlockChest = 7,
    UnlockChestOk = 8,
    OpenChest = 9,
    OpenCards = 10,
    SelectCard = 11,
    UpgradeCard = 12,
    CloseUpgradeCard = 13,
    CloseCards = 14,
    EnterName = 15,
    EndTutorial = 16,

    /// <summary>
    /// Gogo comes after EndTutorial, with the value 17.
    /// </summary>
    Gogo = 17,
}
