/// <summary>
/// Button display states: normal, or showing a notification.
/// </summary>
public enum ButtonState
{
    Normal,
    ShowNotify,
}
