/*
 * Fires a volley of rising bullets from the unit, then after delayDamage drops three bullets from
 * above the chosen target. The chosen target is the nearest one by x for the unit's side. Only the
 * middle falling bullet deals damage, and every bullet is a BulletEnemy41Controller set up by
 * CreateBullet.
 */
using MEC;
using System;
using System.Linq;
using UnityEngine;

public class OrangeDragonAttackControllerCharacter : AttackControllerCharacter
{
    public float delayDamage = 1f;
    public override void OnBullet(AiEnemyController aiEnemy)
    {
        if (StaticDatagame.IsPause || !IsAttackByBullet || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead) 
            || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Frozen))
        {
            return;
        }
        if (aiEnemy.MultipleTargets.Count == 0)
        {
            aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Moving);
            return;
        }
        try
        {
            CreateBullet(BulletPosition.position, aiEnemy, Vector3.up, 0.6f, 150f, false);
            // Repeats the rising bullet every 0.2 s over a 0.4 s window after the first one.
            Timing.CallPeriodically(0.4f, 0.2f, () => {
                CreateBullet(BulletPosition.position, aiEnemy, Vector3.up, 0.6f, 150f, false);
            });
            // Sorted by x and then GenID; a Player takes the lowest x and any other side the
            // highest.
            var cacheTargetSort = aiEnemy.MultipleTargets.Select(thing => thing).OrderBy(
           x => x.position.x).ThenBy(y => y.GetComponent<Character>().GenID).ToList();
            if (cacheTargetSort.Count == 0)
            {
                return;
            }
            Transform target = null;
            Vector3 position = Vector3.zero;
            if (aiEnemy.Character.Data.KindOfEnemy == KindOfEnemy.Player)
            {
                target = cacheTargetSort.FirstOrDefault();
            }
            else
            {
                target = cacheTargetSort.LastOrDefault();
            }
            // The aim point is 30 units above the target, with x shifted by minus the integer
            // value of Direction. A target standing exactly at a tower's x is aimed 0.5 units
            // inside that tower instead.
            position = target.position + new Vector3(-1 * (int)aiEnemy.Character.Data.Direction, 30f, 0f);
            if (target.position.x == Gamemanager.Instance.ConstantValue.enemy_tower_position[0])
            {
                position = new Vector3(Gamemanager.Instance.ConstantValue.enemy_tower_position[0] + 0.5f, position.y, position.z);
            }else if(target.position.x == Gamemanager.Instance.ConstantValue.player_tower_position[0])
            {
                position = new Vector3(Gamemanager.Instance.ConstantValue.player_tower_position[0] - 0.5f, position.y, position.z);
            }
            // The two side bullets, 0.3 units either side, fly at 250 with damage turned off; only
            // the centre one at 270 can hurt.
            DoCreateBullet(aiEnemy, position + new Vector3(-0.3f,0,0), delayDamage,250f, true);
            DoCreateBullet(aiEnemy, position, delayDamage,270f, false);
            DoCreateBullet(aiEnemy, position + new Vector3(0.3f, 0, 0), delayDamage,250f, true);
        }
        catch(Exception)
        {

        }
      

    }
    private void DoCreateBullet(AiEnemyController aiEnemy,Vector3 position,float time,float velocity,bool isTurnOffDamage)
    {
        // Waits delayDamage and skips the drop if the target list has emptied by then.
        Timing.CallDelayed(delayDamage,()=> {
            if (aiEnemy.MultipleTargets.Count == 0)
            {
                return;
            }
            CreateBullet(position, aiEnemy, Vector3.down, 1f, velocity, isTurnOffDamage);
        }, gameObject);
    }    
    /// <summary>
    /// The bullet is positioned before Init, and ForceBullet comes last with the given direction
    /// and speed.
    /// </summary>
    private void CreateBullet(Vector3 position, AiEnemyController aiEnemy, Vector3 direction,float time,float velocity,bool isTurnOffDamage)
    {
        var bullet = Instantiate(Bullet);
        bullet.transform.localPosition = position;
        var bullet_controller = bullet.GetComponent<BulletEnemy41Controller>();
        bullet_controller.TurnOffDamage = isTurnOffDamage;
        bullet_controller.time = time;
        bullet_controller.Init(aiEnemy);
        bullet_controller.ForceBullet(direction, velocity);
    }
}
