using ELRERIA;
using Minevik;
using UnityEngine;

/// <summary>
/// The music and sound-effect switches of the settings and pause panels. A tap flips the saved
/// setting; the "off" marks show what is switched off.
/// </summary>
public class SoundSetting : MonoBehaviour
{
    [SerializeField]
    private BaseButton bgmButton;
    [SerializeField]
    private GameObject bgmOff;
    [SerializeField]
    private BaseButton soundEffectButton;
    [SerializeField]
    private GameObject soundEffectOff;

    private void Awake()
    {
        bgmButton.TaskClick += ToggleBGM;
        soundEffectButton.TaskClick += ToggleSoundEffect;
    }

    public void RefreshBGM()
    {
        bgmOff.SetActive(!Singleton<SoundManager>.Instance.SoundData.IsBgMusic);
    }

    public void RefreshSoundEffect()
    {
        soundEffectOff.SetActive(!Singleton<SoundManager>.Instance.SoundData.IsSoundEffect);
    }

    private void ToggleBGM()
    {
        var soundManager = Singleton<SoundManager>.Instance;
        soundManager.SoundData.IsBgMusic = !soundManager.SoundData.IsBgMusic;
        if (soundManager.SoundData.IsBgMusic)
        {
            soundManager.ResumeBGM();
        }
        else
        {
            soundManager.PauseBGM();
        }
        RefreshBGM();
    }

    private void ToggleSoundEffect()
    {
        var soundData = Singleton<SoundManager>.Instance.SoundData;
        soundData.IsSoundEffect = !soundData.IsSoundEffect;
        RefreshSoundEffect();
    }
}
