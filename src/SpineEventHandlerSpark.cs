/*
 * Plays a spark animation, then on its "EndSpark" event switches the skeleton to a looping Idle
 * animation.
 */
using UnityEngine;

public class SpineEventHandlerSpark : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation SpineSkeletonAnimation;

    private void OnEnable()
    {
        SpineSkeletonAnimation.AnimationState.Event += HandleEvent;
    }

    private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        string eventName = e.data.name;
        switch (eventName)
        {
            case "EndSpark":
                // Loop is set before the name so the Idle animation assigned next plays looping.
                SpineSkeletonAnimation.loop = true;
                SpineSkeletonAnimation.AnimationName = "Idle";
                break;
        }
    }

    private void OnDisable()
    {
        SpineSkeletonAnimation.AnimationState.Event -= HandleEvent;
    }
}
