/*
 * Spawns summoned units next to the caster: one at once, then more on a MEC periodic timer. All of
 * them share the same position and the caster's side, level and GenID.
 */
using UnityEngine;
using MEC;
public class AttackEnemy42Controller : AttackControllerCharacter
{
    public override void OnSummon(AiEnemyController aiEnemy)
    {
        if (StaticDatagame.IsPause || !IsAttackBySummon || !SummonPosition)
        {
            return;
        }
        var posTemp = Vector3.zero;
        // For an Enemy, x becomes SummonPosition x minus own x. Example: own x 10 and offset 2
        // give -8 for an Enemy and 12 for a Player.
        if (aiEnemy.Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
        {
            posTemp = new Vector3((transform.localPosition.x - SummonPosition.localPosition.x)*-1, transform.localPosition.y, transform.localPosition.z);

        }
        else
        {
            posTemp = new Vector3(transform.localPosition.x + SummonPosition.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        }
        GamePlayDataController.Instance.RequestSummonUnit(IdSummon, posTemp, aiEnemy.Character.Data.KindOfEnemy, (int)aiEnemy.Character.Data.EnemyLevel, aiEnemy.Character.GenID);
        Timing.CallPeriodically((numberSummon - 1) * timeDelaySummon, timeDelaySummon, () => {
            GamePlayDataController.Instance.RequestSummonUnit(IdSummon, posTemp, aiEnemy.Character.Data.KindOfEnemy, (int)aiEnemy.Character.Data.EnemyLevel, aiEnemy.Character.GenID);
        });

    }
}
