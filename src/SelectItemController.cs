/*
 * Base button that tells taps from drags. Touch start records a world point, and later checks
 * compare the current gesture point against it. Movement over one unit on either axis counts as a
 * drag, which sets IsSkipPlaySound.
 */
using Minevik;
using HedgehogTeam.EasyTouch;
using System;
using UnityEngine;

public class SelectItemController : BaseButton
{
    public bool SkipSelect;
    public bool CheckingTouch;
    public bool FollowSnap;
    [HideInInspector]
    public bool SkipTaskOnClickMethod;
    protected Vector3 PositionOnTouch = (Vector3)Vector2.zero;

    public override void On_TouchStart(Gesture gesture)
    {
        // Only touches that start on this element over the GUI are recorded.
        if (!gesture.isOverGui || !(gesture.pickedUIElement == this.gameObject))
            return;
        this.TempGesture = gesture;
        this.PositionOnTouch = gesture.GetTouchToWorldPoint(100f);
    }

    public override void On_TouchUp(Gesture gesture)
    {
        if (gesture.pickedUIElement == this.gameObject)
            this.TempGesture = gesture;
        base.On_TouchUp(gesture);
        // Reset after the base release handling so a drag mutes only this one release.
        this.IsSkipPlaySound = false;
    }

    public override void TaskOnClick()
    {
        if (this.SkipTaskOnClickMethod || !this.CheckingTouch || this.TempGesture == null || Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).x - this.PositionOnTouch.x) <= 1.0 && Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).y - this.PositionOnTouch.y) <= 1.0)
            return;
        this.IsSkipPlaySound = true;
    }

    /// <summary>
    /// Returns true for a tap, or when checking is off; returns false and mutes the click for a
    /// drag.
    /// </summary>
    public virtual bool DoChecking()
    {
        if (!this.CheckingTouch || this.TempGesture == null || Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).x - this.PositionOnTouch.x) <= 1.0 && Math.Abs(this.TempGesture.GetTouchToWorldPoint(100f).y - this.PositionOnTouch.y) <= 1.0)
            return true;
        this.IsSkipPlaySound = true;
        return false;
    }
}
