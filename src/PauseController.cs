/*
 * Wires the pause panel: on start it refreshes the music and sound-effect settings, then sends the
 * quit, continue and replay buttons to the level GUI singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseController : MonoBehaviour
{
    [SerializeField]
    private SoundSetting SoundSetting;
    [SerializeField]
    private Minevik.BaseButton btnQuitOk;
    [SerializeField]
    private Minevik.BaseButton btnContinue;
    [SerializeField]
    private Minevik.BaseButton btnReplay;


    void Start()
    {
        SoundSetting.RefreshBGM();
        SoundSetting.RefreshSoundEffect();
        // Each handler only forwards to GuiLevelController, and this class keeps no state of its
        // own.
        btnQuitOk.TaskClick += () =>
        {
            Singleton<GuiLevelController>.Instance.QuitOK();
            
        };
        
        btnContinue.TaskClick += () =>
        {
            Singleton<GuiLevelController>.Instance.HidePausePanel();
        };

        btnReplay.TaskClick += () =>
        {
            Singleton<GuiLevelController>.Instance.ReplayGamePlay();
        };
    }
}
