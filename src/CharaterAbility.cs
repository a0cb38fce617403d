/*
 * Plays one ability sound effect at a time: a flag blocks new plays until the completion callback
 * given to the SoundManager singleton clears it.
 */
using UnityEngine;
using ELRERIA;

public class CharaterAbility : MonoBehaviour
{
    public AudioSEStruct Audio;
    protected bool isPlaySoundEffect;

    public virtual void PlayAbilitySfx()
    {
        if (!isPlaySoundEffect)
        {
            isPlaySoundEffect = true;
            Singleton<SoundManager>.Instance.PlaySoundEffect(Audio.Name, Audio.Volume, Audio.TimeDelay, null, null, () =>
            {
                isPlaySoundEffect = false;
            }, null, null);
        }
    }
}
