/*
 * Listens to its skeleton's animation events while enabled and clears the animation name when a
 * "Hide" event arrives.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineEventHandlerHide : MonoBehaviour
{
    public SkeletonAnimation SpineSkeletonAnimation;

    protected void OnEnable()
    {
        SpineSkeletonAnimation.AnimationState.Event += HandleEvent;
    }

    /// <summary>
    /// Virtual so a subclass can handle more event names.
    /// </summary>
    protected virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        string eventName = e.data.name;
        switch (eventName)
        {
            case "Hide":
                SpineSkeletonAnimation.AnimationName = null; 
                break;
        }
    }

    protected void OnDisable()
    {
        SpineSkeletonAnimation.AnimationState.Event -= HandleEvent;
    }
}
