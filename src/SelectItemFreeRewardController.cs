/*
 * Holds the display parts of a free-reward entry; a click only mutes the sound when the touch was
 * a drag and does nothing else.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectItemFreeRewardController : SelectItemController
{
    public TextMeshProUGUI text;
    public Image imageBoardItem;
    public Image imageButton;
    public TextMeshProUGUI name;
    public GameObject video;
    public TypeGetFreeReward type;

    public override void TaskOnClick()
    {
        if (this.SkipTaskOnClickMethod)
            return;
        if (this.CheckingTouch && this.TempGesture != null && ((double)Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).x - this.PositionOnTouch.x) > 1.0 || (double)Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).y - this.PositionOnTouch.y) > 1.0))
        {
            this.IsSkipPlaySound = true;
        }
    }
}
