/*
 * Summons units for an attacker: one immediately, at an offset from this object's local position,
 * then more on a timer while the object stays active and the game is unpaused.
 */
using MEC;
using UnityEngine;

public class AttackEnemy35Controller : AttackControllerCharacter
{
    public override void OnSummon(AiEnemyController aiEnemy)
    {
        if (StaticDatagame.IsPause)
        {
            return;
        }

        // No summon happens unless summon attacks are enabled and a SummonPosition transform is
        // assigned.
        if (!IsAttackBySummon || !SummonPosition)
        {
            return;
        }

        Vector3 posTemp = Vector3.zero;

        // Enemy side: x = (own x − summon x) × −1, so own 2 and summon 1.5 give −0.5; the other
        // side adds the offset, giving 3.5.
        if (aiEnemy.Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
        {
            posTemp = new Vector3((transform.localPosition.x - SummonPosition.localPosition.x) * -1, transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            posTemp = new Vector3(transform.localPosition.x + SummonPosition.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        }

        // The request carries the summoner's side, its level cast to int, and its GenID.
        GamePlayDataController.Instance.RequestSummonUnit(IdSummon, posTemp, aiEnemy.Character.Data.KindOfEnemy, (int)aiEnemy.Character.Data.EnemyLevel, aiEnemy.Character.GenID);

        // Example: numberSummon 3 with timeDelaySummon 2 runs the callback for 4 seconds, giving
        // two extra summons. A repeat is skipped while paused or once this object is gone or
        // inactive.
        Timing.CallPeriodically((numberSummon - 1) * timeDelaySummon, timeDelaySummon, () =>
        {
            if (this == null || !gameObject.activeInHierarchy || StaticDatagame.IsPause)
            {
                return;
            }

            GamePlayDataController.Instance.RequestSummonUnit(IdSummon, posTemp, aiEnemy.Character.Data.KindOfEnemy, (int)aiEnemy.Character.Data.EnemyLevel, aiEnemy.Character.GenID);
        });
    }
}
