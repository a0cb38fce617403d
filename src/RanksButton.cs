/// <summary>
/// Opens the rank panel on a tap that is neither suppressed nor a drag of more than one unit, with
/// no check of the current menu index. The panel is instantiated under CanvasRank once and reused.
/// </summary>
public class RanksButton : SelectItemController
{
    public RankController RankPrefab;
    public UnityEngine.Transform CanvasRank;

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod)
            return;

        if (CheckingTouch && TempGesture != null && (System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).x - PositionOnTouch.x) > 1 || System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).y - PositionOnTouch.y) > 1))
        {
            IsSkipPlaySound = true;
            return;
        }

        if (Singleton<GuiMenuController>.Instance.RankUI == null)
        {
            Singleton<GuiMenuController>.Instance.RankUI = UnityEngine.Object.Instantiate(RankPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
            Singleton<GuiMenuController>.Instance.RankUI.transform.SetParent(CanvasRank, false);
        }

        // The rank screen name is logged on every accepted tap, before the view is refreshed with
        // SetupView.
        ELRERIA.Firebase.BeCastleAnalytics.SetScreenNameRank();

        Singleton<GuiMenuController>.Instance.RankUI.SetupView();
        Singleton<GuiMenuController>.Instance.RankUI.gameObject.SetActive(true);
    }
}
