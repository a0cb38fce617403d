using System;
using ELRERIA;
using ELRERIA.Firebase;
using Minevik;
using UnityEngine;

/// <summary>
/// The music and sound-effect switches of the settings and pause panels. A tap flips the saved
/// setting; the "off" marks show what is switched off. Each switch is logged: as a campaign event
/// in a battle's pause panel, as a setting event in the menu.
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
            // Music was off when the scene started, so nothing was paused: the scene's music starts now.
            if (!soundManager.IsPlayingBgm)
            {
                soundManager.PlayBackgroundMusic(soundManager.RandomBGM(), Singleton<Gamemanager>.Instance.ConstantValue.volume_bgm);
            }
        }
        else
        {
            soundManager.PauseBGM();
        }
        RefreshBGM();
        LogSwitch(soundManager.SoundData.IsBgMusic, BeCastleAnalytics.LogCampaignMusicOn, BeCastleAnalytics.LogCampaignMusicOff,
            BeCastleAnalytics.LogSettingMusicOn, BeCastleAnalytics.LogSettingMusicOff);
    }

    private void ToggleSoundEffect()
    {
        var soundData = Singleton<SoundManager>.Instance.SoundData;
        soundData.IsSoundEffect = !soundData.IsSoundEffect;
        RefreshSoundEffect();
        LogSwitch(soundData.IsSoundEffect, BeCastleAnalytics.LogCampaignSoundEffectOn, BeCastleAnalytics.LogCampaignSoundEffectOff,
            BeCastleAnalytics.LogSettingSfxOn, BeCastleAnalytics.LogSettingSfxOff);
    }

    private static void LogSwitch(bool isOn, Action<string, int> campaignOn, Action<string, int> campaignOff,
        Action<string, int> settingOn, Action<string, int> settingOff)
    {
        var log = Singleton<GuiLevelController>.Instance != null ? (isOn ? campaignOn : campaignOff) : (isOn ? settingOn : settingOff);
        log(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID());
    }
}
