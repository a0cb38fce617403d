/*
 * Invokes OpenEvent on a click unless clicks are skipped or the touch has moved away from where it
 * started.
 */
using System;

public class AddButtonInInformaiton : SelectItemController
{
    public Action OpenEvent;

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod)
        {
            return;
        }

        if (CheckingTouch && TempGesture != null)
        {
            // Each axis is checked on its own, so a shift of 1.5 on x alone counts as a drag
            // rather than a tap.
            if (Math.Abs(TempGesture.GetTouchToWorldPoint(100f).x - PositionOnTouch.x) > 1f ||
                Math.Abs(TempGesture.GetTouchToWorldPoint(100f).y - PositionOnTouch.y) > 1f)
            {
                IsSkipPlaySound = true;
                return;
            }
        }

        OpenEvent?.Invoke();
    }
}
