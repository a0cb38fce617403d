/*
 * Shows the coming-soon popup when tapped, after the shared guards: suppressed clicks are ignored,
 * and a touch that drifted over 1 world unit marks the sound skipped and exits.
 */
using System;

public class ClanButton : SelectItemController
{
    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod)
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
        PopupImagniationController.Instance.CommingSoon();
    }
}
