/// <summary>
/// Tutorial steps referred to by name; the value is the step number.
/// </summary>
public enum IETutorialStep
{
    /// <summary>Leave the card view and go back to play.</summary>
    BACK_PLAY = 13
}
