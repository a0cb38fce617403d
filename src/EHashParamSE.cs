/// <summary>
/// Parameter keys for sound effect playback: volume, pitch, looping, fades, 3D positioning and
/// distance, and start and complete callbacks.
/// </summary>
public enum EHashParamSE
{
    Volume,
    Delay,
    Pitch,
    IsLoopInfinity,
    LoopCount,
    FadeInTime,
    FadeOutTime,
    Is3dSound,

    SoundPosition,
    ChaseObject,
    MinDistance,
    MaxDistance,

    OnStartBefore,
    OnStart,
    OnComplete,
    OnCompleteAfter
}
