/*
 * Handles a tap on the arena menu button. It first runs a chain of early-exit guards, then logs
 * the match start, may ask the player to confirm through a popup, and finally switches the menu to
 * the arena tab via StartFind. Each popup's OK callback calls StartFind and hides the popup
 * canvas, while cancel only hides it.
 */
using System;
using UnityEngine;
using ELRERIA;

public class ArenaButton : SelectItemController
{
    public override void TaskOnClick()
    {
        // The tap is ignored when clicks are suppressed or the arena tab is already current, so
        // tapping the open tab again does nothing.
        if (SkipTaskOnClickMethod || GuiMenuController.Instance.CurrentIndex == IEButtonMenu.ARENA)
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
            // A touch that ends more than 1 world unit from where it started, on either axis,
            // counts as a drag rather than a tap. It suppresses the click sound and exits.
            if (Math.Abs(TempGesture.GetTouchToWorldPoint(100f).x - PositionOnTouch.x) > 1f ||
                Math.Abs(TempGesture.GetTouchToWorldPoint(100f).y - PositionOnTouch.y) > 1f)
            {
                IsSkipPlaySound = true;
                return;
            }
        }

        // This is logged before the confirmation popups, so it is sent even if the player then
        // cancels.
        ELRERIA.Firebase.BeCastleAnalytics.LogArenaMatchStart(UserDatabaseController.GetCurrentArena().code, (int)UserDatabaseController.GetTrophy());
        if (UserDatabaseController.GetTrophy() >= Config.MAX_TROPHY)
        {
            PopupImagniationController.Instance.ShowMessage("trophy_limit_reached","trophy_limit_description",
                StaticDatagame.KeyLanguageOk, StaticDatagame.KeyLanguageButtonCancel,
                Gamemanager.Instance.RootCanvasPopup,

                () =>
                {
                    StartFind();
                    Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
                }, () =>
                {
                    Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
                });
            return;
        }
        if (UserDatabaseController.IsFullChest() && PlayerPrefs.GetInt("show_warning_arena") == 0)
        {
            // The flag is saved before the popup appears, so this warning shows once per device
            // whichever button is chosen.
            PlayerPrefs.SetInt("show_warning_arena", 1);
            PlayerPrefs.Save();
            PopupImagniationController.Instance.ShowMessage("chest_slot_full", "CantGetNewChestWarning",
                StaticDatagame.KeyLanguageOk, StaticDatagame.KeyLanguageButtonCancel,
                Gamemanager.Instance.RootCanvasPopup,
                () => // ok
                {
                    StartFind();
                    Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
                }
                , () => // cancel
                {
                    Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
                }
            );
            return;
        }
        StartFind();
    }

    void StartFind()
    {
        GuiMenuController.Instance.CurrentIndex = IEButtonMenu.ARENA;
        GuiMenuController.Instance.ArenaUI.ShowPopupAka();
    }
}
