/*
 * Tapping shows the coming-soon popup. A suppressed click exits first, and a touch that travels
 * beyond 1 world unit on x or y is a drag that only silences the click sound.
 */
using System;
using UnityEngine;

public class GroundSaleButton : SelectItemController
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
