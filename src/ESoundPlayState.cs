/// <summary>
/// Sound playback states: stopped, playing, paused or awaiting.
/// </summary>
public enum ESoundPlayState
{
    Stop,
    Playing,
    Pause,
    Await,
}
