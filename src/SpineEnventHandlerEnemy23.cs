/*
 * Forwards Spine animation events to the assigned lightning attack: "StartLighting" begins it for
 * this object's AiEnemyController with argument 1, and "EndLighting" ends it; other events go only
 * to the base handler.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class SpineEnventHandlerEnemy23 : SpineEventHandler
{
    public AttackEnemy23Controller attackEnemy23;

    protected override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        base.HandleEvent(trackEntry, e);

        switch (e.Data.Name)
        {
            case "StartLighting":
                attackEnemy23?.OnStartLightning(GetComponent<AiEnemyController>(), 1);
                break;

            case "EndLighting":
                attackEnemy23?.OnEndLightning();
                break;

            default:
                break;
        }
    }
}
