/*
 * Opens the free reward panel when its menu button is tapped, after the usual tab and drag guards
 * and a check that the reward is still claimable. The panel is created from freePrefabs on first
 * use and reused afterwards. ChangeState swaps the button sprite to flag waiting rewards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA;
using Random = UnityEngine.Random;

public class FreeButton : SelectItemController
{
    public FreeController freePrefabs;
    public Transform canvasFree;
    private PointNotificationData notification;

    public PointNotificationData Notification
    {
        get { return notification; }
        set { notification = value; }
    }

    public Sprite Normal;
    public Sprite HaveQuest;

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod || GuiMenuController.Instance.CurrentIndex == IEButtonMenu.FREEREWARD)
        {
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

        int countFreeReward = UserDatabaseController.GetStateFreeReward();
        long timeFreeReward = UserDatabaseController.GetTimeRemainChestFreeReward();
        // This is milliseconds since the Unix epoch. Subtracting the stored time and dividing by
        // 1000 gives the seconds elapsed; for example, a stored time 3,600,000 ms ago gives 3600
        // s.
        double totalmilliSecondsCurrent = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;
        double timesCountDown = (totalmilliSecondsCurrent - timeFreeReward) / 1000;
        // The panel is blocked only when the state count exceeds 3 and less than 4 hours (14400 s)
        // have passed. If either condition fails, the panel opens.
        if (countFreeReward > 3 && timesCountDown < 4 * 3600)
        {
            GuiMenuController.Instance.ShowNotifyText("free_reward_collected");
            return;
        }
        if (GuiMenuController.Instance.FreeUI == null)
        {
            GuiMenuController.Instance.FreeUI =
                Instantiate(freePrefabs, Vector3.zero, Quaternion.identity) as FreeController;
            // worldPositionStays false keeps the prefab's local layout under the canvas.
            GuiMenuController.Instance.FreeUI.transform.SetParent(canvasFree, false);
        }
        ELRERIA.Firebase.BeCastleAnalytics.LogRewardOpen(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID());
        GuiMenuController.Instance.FreeUI.gameObject.SetActive(true);
        GuiMenuController.Instance.FreeUI.Initialize();
    }

    public void ChangeState(ButtonState state)
    {
        // Any other state leaves the sprite unchanged.
        switch (state)
        {
            case ButtonState.Normal:
                GetComponent<Image>().sprite = Normal;
                break;
            case ButtonState.ShowNotify:
                GetComponent<Image>().sprite = HaveQuest;
                break;
        }
    }
}
