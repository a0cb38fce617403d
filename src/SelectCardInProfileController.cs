/*
 * In the profile screen, a tap on a viewable card switches the info screen to card view, opens the
 * card, hides the profile and hooks the card view's close button to return to the profile. Drags
 * only mute the click, and other taps do nothing.
 */
using System;

public class SelectCardInProfileController : SelectCardController
{
    public override void TaskOnClick()
    {
        if (this.SkipTaskOnClickMethod)
            return;
        if (this.CheckingTouch && this.TempGesture != null && ((double)Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).x - this.PositionOnTouch.x) > 1.0 || (double)Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).y - this.PositionOnTouch.y) > 1.0))
            this.IsSkipPlaySound = true;
        else if (this.SkipSelect)
        {
            Singleton<GuiMenuController>.Instance.InfomationUserController.ToViewCard();
            this.CardButton.TaskOnClickView();
            Singleton<GuiMenuController>.Instance.ViewUserUI.gameObject.SetActive(false);
            // A delegate built from the same method and instance compares equal, so
            // RemoveSetUpExit(ExitViewCardFromProfile) can later unhook this handler.
            this.SetUpExit(new Action(this.ExitViewCardFromProfile));
        }
    }

    public void ExitViewCardFromProfile()
    {
        Singleton<GuiMenuController>.Instance.InfomationUserController.ToHome();
        Singleton<GuiMenuController>.Instance.ViewUserUI.ShowPopupAka();
    }

    public void SetUpExit(Action action) => Singleton<GuiMenuController>.Instance.ViewCardUI.XButton.TaskClick += action;

    public void RemoveSetUpExit(Action action) => Singleton<GuiMenuController>.Instance.ViewCardUI.XButton.TaskClick -= action;
}
