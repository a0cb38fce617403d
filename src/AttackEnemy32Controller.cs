/*
 * Fires a delayed thunder strike at one target. OnBullet checks that the attacker can act, picks
 * the leftmost target for Player-kind attackers or the rightmost otherwise, and passes that
 * position to DoCreateBullet. After DelayThunder seconds, CreateBullet spawns the strike there
 * with a TimeLifeThunder lifetime.
 */
using com.ootii.Messages;
using MEC;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AttackEnemy32Controller : AttackControllerCharacter
{
    public float DelayThunder;
    public float TimeLifeThunder;
    public override void OnBullet(AiEnemyController aiEnemy)
    {
        if (StaticDatagame.IsPause || !this.IsAttackByBullet || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead) || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Frozen)) return;
        if(aiEnemy.MultipleTargets.Count == 0)
        {
            // With no targets left, the attacker returns to moving instead of firing.
            aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Moving);
            return;
        }
        try
        {
            var selectedObjects = new List<Transform>();
            selectedObjects = aiEnemy.MultipleTargets.Select(thing => thing).OrderBy(x => x.position.x).ThenBy(y => y.GetComponent<Character>().GenID).ToList();
            if (selectedObjects.Count == 0) return;
            // The position is copied here, so the strike lands where the target stood when it was
            // chosen, even if it moves during the delay.
            Vector3 VT3 = Vector3.zero;
            if (KindOfEnemy.Player == aiEnemy.Character.Data.KindOfEnemy)
            {
                VT3 = selectedObjects.First().position;
            }
            else
            {
                VT3 = selectedObjects.Last().position;
            }
            DoCreateBullet(aiEnemy, VT3, DelayThunder);
        }
        catch (Exception)
        {

        }

    }

    void DoCreateBullet(AiEnemyController aiEnemy, Vector3 position, float time)
    {
        // The delayed call is bound to this gameObject and rechecks the target list, so no strike
        // spawns if every target is gone by then.
        Timing.CallDelayed(DelayThunder, () =>
        {
            if (aiEnemy.MultipleTargets.Count == 0)
            {
                return;
            }
            CreateBullet(position, aiEnemy, TimeLifeThunder);
        }, gameObject);

    }

    void CreateBullet(Vector3 position, AiEnemyController aiEnemy, float time)
    {
        //Create Bullet
        GameObject bullet = Instantiate(this.Bullet);
        bullet.transform.localPosition = position;
        BulletController bulletController = bullet.GetComponent<BulletController>();
        bulletController.time = TimeLifeThunder;
        bulletController.Init(aiEnemy);
        // The hit box stays active for 1.15 seconds after spawning, after which its BoxCollider2D
        // is turned off for the rest of the lifetime.
        Timing.CallDelayed(1.15f, () =>
        {
            bulletController.GetComponent<BoxCollider2D>().enabled = false;
        });
    }
}
