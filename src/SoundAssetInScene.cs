using UnityEngine;

/// <summary>The sound clips a scene uses, on an object of that scene; SoundManager looks them up by
/// clip name.</summary>
public class SoundAssetInScene : MonoBehaviour
{
    public AudioClip[] SoundEffects;
    public AudioClip[] BackGroundMusics;
}
