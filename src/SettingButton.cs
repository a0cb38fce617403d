/// <summary>
/// Opens the settings popup, ignoring taps while clicks are suppressed, while SETTING is already
/// the current menu index, or when the touch moved more than one unit.
/// </summary>
public class SettingButton : SelectItemController
{
    public SettingController SettingPrefab;
    public UnityEngine.Transform CanvasSetting;

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod)
            return;

        if (Singleton<GuiMenuController>.Instance.CurrentIndex == IEButtonMenu.SETTING)
            return;

        if (CheckingTouch && TempGesture != null && (System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).x - PositionOnTouch.x) > 1 || System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).y - PositionOnTouch.y) > 1))
        {
            IsSkipPlaySound = true;
            return;
        }

        ELRERIA.Firebase.BeCastleAnalytics.LogOpenSetting(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID());

        // Set before the popup is shown, so any further tap returns at the index check above until
        // CurrentIndex is changed again.
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.SETTING;
        if (Singleton<GuiMenuController>.Instance.SettingUI == null)
        {
            Singleton<GuiMenuController>.Instance.SettingUI = UnityEngine.Object.Instantiate(SettingPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
            Singleton<GuiMenuController>.Instance.SettingUI.transform.SetParent(CanvasSetting, false);
        }

        Singleton<GuiMenuController>.Instance.SettingUI.ShowPopupAka();
    }
}
