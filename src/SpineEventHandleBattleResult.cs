/*
 * Passes Spine animation events from a skeleton to a plain Action. An event named NextStep invokes
 * ActionNextStep, and other event names are ignored.
 */
using Spine.Unity;
using System;
using UnityEngine;


public class SpineEventHandleBattleResult : MonoBehaviour
{
    public SkeletonAnimation SpineSkeletonAnimation;

    public Action ActionNextStep;

    public void OnEnable()
    {
        SpineSkeletonAnimation.AnimationState.Event += HandleEvent;
    }

    void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        string eventName = e.Data.Name;

        switch (eventName)
        {
            case "NextStep":
                ActionNextStep?.Invoke();
                break;
        }

    }

    private void OnDisable()
    {
        // Removing the handler here stops a disabled object from still invoking ActionNextStep.
        SpineSkeletonAnimation.AnimationState.Event -= HandleEvent;
    }
}
