/*
 * Turns this enemy's Spine animation events into the handler's actions by matching the event name.
 * It also keeps the footstep flag on Moving in step with the animation. Each action is invoked
 * with ?., so one with no subscribers is skipped, and an event name that matches no case does
 * nothing.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

    public class SpineEventHandlerEnemy10 : SpineEventHandler
    {
        public MovingControllerCharacter Moving;

        protected override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            // Matching uses the event data's name and is case-sensitive.
            var eventName = e.data.name;
            switch (eventName)
            {
                case "InitTarget":
                    ActionInitTarget?.Invoke();
                    break;
                case "StartAttack":
                    ActionStartAttack?.Invoke();
                    break;
                case "Damage":
                    // Footsteps are switched off on a hit before the damage action runs. Moving is
                    // optional, so every access to it is null-checked.
                    if (Moving != null)
                    {
                        Moving.FootStep = false;
                    }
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

                // Start1 and Start2 turn footsteps on, and Stop1 and Stop2 turn them off; these
                // four events raise no action.
                case "Start1":
                    if (Moving != null)
                    {
                        Moving.FootStep = true;
                    }
                    break;
                case "Start2":
                    if (Moving != null)
                    {
                        Moving.FootStep = true;
                    }
                    break;
                case "Stop1":
                    if (Moving != null)
                    {
                        Moving.FootStep = false;
                    }
                    break;
                case "Stop2":
                    if (Moving != null)
                    {
                        Moving.FootStep = false;
                    }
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
                // StartSummon raises nothing; ActionSummon comes from Summon and ActionEndSummon
                // from EndSummon.
                case "StartSummon":

                    break;
                case "EndSummon":
                    ActionEndSummon?.Invoke();
                    break;
            }
        }
    }
