/*
 * Lets the Spine skill animation end the dash: "EndVisiable" calls Normal on this object's
 * AiEnemy21Controller, switching it to normal attacks, while "StartVisiable" does nothing.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class SpineEventHandlerEnemy21 : SpineEventHandler
{
    protected override void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        base.HandleEvent(trackEntry, e);

        switch (e.Data.Name)
        {
            case "StartVisiable":
                break;

            case "EndVisiable":
                GetComponent<AiEnemy21Controller>().Normal();
                break;
        
            default:
                break;
        }
    }
}
