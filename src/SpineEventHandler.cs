/*
 * Turns named Spine animation events into C# callbacks. It subscribes to the skeleton's
 * AnimationState while enabled and unsubscribes on disable. HandleEvent matches the event name and
 * invokes the matching action if anything is attached. Other components hook these actions to
 * react to points in an animation, such as attack start, damage frames, summons and death.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineEventHandler : MonoBehaviour
{
    public SkeletonAnimation SpineSkeletonAnimation;

    /// <summary>
    /// Each action fires from the animation event of the same name, without its Action prefix;
    /// Summon fires from "Summon", not "StartSummon".
    /// </summary>
    public System.Action ActionStartAttack;
    public System.Action ActionDamage;
    public System.Action ActionSummon;
    public System.Action ActionBullet;
    public System.Action ActionEndAttack;
    public System.Action ActionStartMove;
    public System.Action ActionEndMove;
    public System.Action ActionStartDead;
    public System.Action ActionEndDead;
    public System.Action ActionStartSkill;
    public System.Action ActionEndSkill;
    public System.Action ActionEndSummon;
    public System.Action ActionInitTarget;

    /// <summary>
    /// Paired with OnDisable so the handler is attached only while enabled and is not added twice
    /// across enable cycles.
    /// </summary>
    protected void OnEnable()
    {
        SpineSkeletonAnimation.AnimationState.Event += HandleEvent;
    }

    protected virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        string eventName = e.data.name;
        switch (eventName)
        {
            case "StartAttack":
                ActionStartAttack?.Invoke();
                break;
            case "Damage":
                ActionDamage?.Invoke();
                break;
            case "Bullet":
                ActionBullet?.Invoke();
                break;
            case "Summon":
                ActionSummon?.Invoke();
                break;
            case "EndAttack":
                ActionEndAttack?.Invoke();
                break;
            case "StartMove":
                ActionStartMove?.Invoke();
                break;
            case "EndMove":
                ActionEndMove?.Invoke();
                break;
            case "StartDead":
                ActionStartDead?.Invoke();
                break;
            case "EndDead":
                ActionEndDead?.Invoke();
                break;
            case "StartSkill":
                ActionStartSkill?.Invoke();
                break;
            case "EndSkill":
                ActionEndSkill?.Invoke();
                break;
            // StartSummon is recognized but does nothing; names not listed are ignored.
            case "StartSummon":
                break;
            case "EndSummon":
                ActionEndSummon?.Invoke();
                break;
            case "InitTarget":
                ActionInitTarget?.Invoke();
                break;
        }
    }

    protected void OnDisable()
    {
        SpineSkeletonAnimation.AnimationState.Event -= HandleEvent;
    }
}
