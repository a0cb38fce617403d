/*
 * Opens the quest panel when this menu button is tapped, and swaps the button sprite to flag new
 * quests. A tap is ignored when clicks are suppressed, when QUEST is already the current menu
 * index, or when the touch drifted more than one unit; in that last case IsSkipPlaySound is set.
 * The panel is built from QuestPrefab once and kept on GuiMenuController, then re-initialised and
 * shown on every accepted tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestButton : SelectItemController
{
    public QuestController QuestPrefab;
    public Transform CanvasQuest;

    //New quest
    public Sprite Normal;
    public Sprite HaveQuest;

    PointNotificationData notification;
    public PointNotificationData Notification { get => notification; set => notification = value; }

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod)
            return;

        if (Singleton<GuiMenuController>.Instance.CurrentIndex == IEButtonMenu.QUEST)
            return;

        // Each axis is checked on its own: a touch starting at x 0.5 and now at 1.7 differs by
        // 1.2, which exceeds 1, so the tap counts as a drag.
        if (CheckingTouch && TempGesture != null && (System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).x - PositionOnTouch.x) > 1 || System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).y - PositionOnTouch.y) > 1))
        {
            IsSkipPlaySound = true;
            return;
        }

        if (Singleton<GuiMenuController>.Instance.QuestUI == null)
        {
            // Created only the first time; parenting with worldPositionStays false keeps the
            // prefab's local layout inside CanvasQuest.
            Singleton<GuiMenuController>.Instance.QuestUI = Instantiate(QuestPrefab, Vector3.zero, Quaternion.identity);
            Singleton<GuiMenuController>.Instance.QuestUI.transform.SetParent(CanvasQuest, false);
        }

        Singleton<GuiMenuController>.Instance.QuestUI.Init();
        Singleton<GuiMenuController>.Instance.QuestUI.gameObject.SetActive(true);
    }

    public void ChangeState(ButtonState state)
    {
        switch (state)
        {
            case ButtonState.Normal:
                GetComponent<Image>().sprite = Normal;
                break;
            case ButtonState.ShowNotify:
                GetComponent<Image>().sprite = HaveQuest;
                break;
            // Any other state leaves the current sprite unchanged.
            default:
                break;
        }
    }
}
