/*
 * Settings popup. It refreshes the music and effect settings and wires the language button to the
 * language picker. The Facebook, achievement and credit buttons show a coming-soon message. The
 * exit handler is added on enable and removed on disable, so reopening never stacks it, and hiding
 * resets the menu indices to home.
 */
using Minevik;
using Facebook.Unity;
using FeatureFB;
using MEC;
using System.Collections.Generic;
using UnityEngine;

public class SettingController : PopupDataBase
{
    public SoundSetting SoundSetting;
    public BaseButton LanguageButton;
    public BaseButton FacebookButton;
    public BaseButton GoogleButton;
    public BaseButton CreditButton;
    public BaseButton AchievementButton;
    public GameObject LogoutFacebook;
    public GameObject LogoutGoogle;
    public LanguageTextMeshProUGUIManager TextButtonFacebook;
    public LanguageTextMeshProUGUIManager TextButtonGoogle;
    public BaseButton Exit;

    private void OnEnable() => this.Exit.TaskClick += new System.Action(this.HidePopup);

    private void Start()
    {
        this.SoundSetting.RefreshBGM();
        this.SoundSetting.RefreshSoundEffect();
        if ((Object)this.LanguageButton != (Object)null)
            this.LanguageButton.TaskClick += (System.Action)(() => Singleton<PopupImagniationController>.Instance.ShowSelectLanguage(Singleton<Gamemanager>.Instance.RootCanvasPopup, (System.Action)(() => Singleton<PopupImagniationController>.Instance.HideRoot())));
        if ((Object)this.FacebookButton != (Object)null)
            this.FacebookButton.TaskClick += (System.Action)(() => Singleton<PopupImagniationController>.Instance.CommingSoon());
        if ((Object)this.GoogleButton != (Object)null)
            this.ChangeStateGoogle();
        if ((Object)this.AchievementButton != (Object)null)
            this.AchievementButton.TaskClick += (System.Action)(() => Singleton<PopupImagniationController>.Instance.CommingSoon());
        if ((Object)this.CreditButton == (Object)null)
            return;
        // Start runs once per object, so these handlers are added only once.
        this.CreditButton.TaskClick += (System.Action)(() => Singleton<PopupImagniationController>.Instance.CommingSoon());
    }

    public void LoginFacebook() => FBManager.Instance.Login((System.Action)(() => this.OnLoginComplete()), (System.Action)(() => this.OnLoginFail()));

    public void OnLoginComplete()
    {
    }

    public void OnLoginFail()
    {
    }

    public void LogOut()
    {
    }

    public void LogOutGoogle()
    {
    }

    /// <summary>
    /// Polls every 0.2 s of real time while Facebook reports a login, each time starting a fresh
    /// coroutine; the chain ends once it reports logged out.
    /// </summary>
    private IEnumerator<float> CheckLogOutSuccesfull()
    {
        if (FB.IsLoggedIn)
        {
            yield return Timing.WaitForSeconds(0.2f);
            Timing.RunCoroutine(this.CheckLogOutSuccesfull(), Segment.RealtimeUpdate);
        }
    }

    public void ChangeStateFb()
    {
    }

    public void ChangeStateGoogle()
    {
    }

    public override void HidePopup()
    {
        // Both indices go to HOME so the menu treats home as current after closing.
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.HOME;
        Singleton<GuiMenuController>.Instance.PreviousIndex = IEButtonMenu.HOME;
        this.gameObject.SetActive(false);
    }

    public override void ShowPopupAka()
    {
        base.ShowPopupAka();
        this.gameObject.SetActive(true);
    }

    private void OnDisable() => this.Exit.TaskClick -= new System.Action(this.HidePopup);
}
