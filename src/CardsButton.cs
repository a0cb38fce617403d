/*
 * Opens the cards tab when its menu button is tapped. It uses the same tab, maintenance and drag
 * guards as the arena button, then hides the home and main board and refreshes the card and emote
 * views.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ELRERIA;

public class CardsButton : SelectItemController
{
    private PointNotificationData notification;

    public PointNotificationData Notification
    {
        get { return notification; }
        set { notification = value; }
    }

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod || GuiMenuController.Instance.CurrentIndex == IEButtonMenu.CARDS)
        {
            return;
        }
        if (LoadingController.Instance.IsMaintain())
        {
            LoadingController.Instance.CheckMaintain();
            return;
        }
        if (CheckingTouch && TempGesture != null)
        {
            if (Math.Abs(TempGesture.GetTouchToWorldPoint(100f).x - PositionOnTouch.x) > 1f ||
                Math.Abs(TempGesture.GetTouchToWorldPoint(100f).y - PositionOnTouch.y) > 1f)
            {
                IsSkipPlaySound = true;
                return;
            }
        }
        // Base handling runs only after every guard has passed, so suppressed or dragged taps skip
        // it.
        base.TaskOnClick();
        GuiMenuController.Instance.CurrentIndex = IEButtonMenu.CARDS;
        GuiMenuController.Instance.CardUI.ShowPopupAka();
        GuiMenuController.Instance.CardUI.UpdateCard();
        GuiMenuController.Instance.EmoteUI.UpdateEmote();
        GuiMenuController.Instance.Home.SetActive(false);
        GuiMenuController.Instance.MainBoard.gameObject.SetActive(false);
        GuiMenuController.Instance.InfomationUserController.ToViewCard();
        // While a tutorial is running, this jumps to step 11 and returns, so the open-cards event
        // is logged only outside the tutorial.
        if (TutorialController.Instance != null)
        {
            TutorialController.Instance.StartTutorialStep(11, false);
            return;
        }
        ELRERIA.Firebase.BeCastleAnalytics.LogOpenCards(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID());
    }
}
