/// <summary>
/// Parameter keys for background music: intro sound, volume, delay, loop, fades and main-track
/// callbacks.
/// </summary>
public enum EHashParamBGM
{
    IntroSoundName,
    Volume,
    Delay,
    IsLoop,

    FadeInTime,
    FadeOutTime,

    OnMainStart,
    OnMainComplete,
}
