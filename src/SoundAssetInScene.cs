using UnityEngine;

/// <summary>The sound clips a scene uses; SoundManager looks them up by clip name.</summary>
public class SoundAssetInScene : ScriptableObject
{
    public AudioClip[] SoundEffects;
    public AudioClip[] BackGroundMusics;
}
