/*
 * Drives a clock animation attached to an enemy. Its events start the clock, end it, or destroy
 * the object. Ending the clock stops the follow subscription and releases the parent enemy, or its
 * whole summon group, into battle. It also removes the enemy from the GUI waiting list.
 */
using UniRx;
using UnityEngine;

public class SpineEventHandlerDeployClock : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation SpineSkeletonAnimation;
    public System.Action ActionStartClock;
    public System.Action ActionEndClock;

    private bool isAlreadySetup;
    /// <summary>
    /// Subscription that EndClock disposes before anything else.
    /// </summary>
    public System.IDisposable FollowDispose;

    private void OnEnable()
    {
        SpineSkeletonAnimation.AnimationState.Event += HandleEvent;
    }

    private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        string eventName = e.data.name;
        switch (eventName)
        {
            case "StartClock":
                ActionStartClock?.Invoke();
                break;
            case "EndClock":
                // EndClock is public, so it can also be called from other code; isAlreadySetup
                // makes later calls do nothing.
                EndClock();
                break;
            case "CloseClock":
                Destroy(gameObject);
                break;
        }
    }

    public void EndClock()
    {
        if (isAlreadySetup)
        {
            return;
        }

        FollowDispose?.Dispose();
        ActionEndClock?.Invoke();
        // The enemy is read from the parent transform, so this object must be a child of an
        // AiEnemyController.
        AiEnemyController aiEnemy = transform.parent.GetComponent<AiEnemyController>();

        // With NumberSpam above 1, the group ID is GenID rounded down to a multiple of 100, e.g.
        // 1234 → 1200; ToArray copies the group before iterating.
        if (Singleton<Gamemanager>.Instance.Enemydata[(int)aiEnemy.Character.Data.IdEnemy].NumberSpam > 1)
        {
            foreach (var aiEnemyCharacters in Singleton<GuiLevelController>.Instance
                         .GetGroupSummonCharacterByGenID(
                             aiEnemy.Character.GenID - aiEnemy.Character.GenID % 100,
                             aiEnemy.transform.parent)
                         .ToArray())
            {
                Singleton<Gamemanager>.Instance.AcceptBattle(aiEnemyCharacters);
            }
        }
        else
        {
            Singleton<Gamemanager>.Instance.AcceptBattle(aiEnemy);
        }

        Singleton<GuiLevelController>.Instance.WaitCharacter.Remove(aiEnemy.transform);
        isAlreadySetup = true;
    }

    private void OnDisable()
    {
        SpineSkeletonAnimation.AnimationState.Event -= HandleEvent;
    }
}
