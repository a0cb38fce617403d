/*
 * An enemy that closes in to melee distance and, when its attack animation plays, runs its death
 * routine with a wider hit window. Start saves the configured RangeAttack and shrinks it to 1 so
 * the approach goes all the way in. AnimationDeath restores the saved range and sets
 * isFetchTarget. That flag switches GetMultipleTargets from the base search to a window of
 * RangeAttack/2 on each side of this unit.
 */
using System.Collections.Generic;
using UnityEngine;

public class AiEnemy19Controller : AiEnemyController
{
    private bool  isFetchTarget;
    private float defaultRangeAttack;

    public override void Start()
    {
        base.Start();
        isFetchTarget = false;
        // The default is captured only while it is still zero. If Start runs again on the same
        // Data after RangeAttack was set to 1, the saved default is not replaced by 1.
        if (defaultRangeAttack == 0)
        {
            defaultRangeAttack = Character.Data.RangeAttack;
        }
        Character.Data.RangeAttack = 1;
    }

    public override void AnimationAttack()
    {
        if (StaticDatagame.IsPause|| StateEquals(EnemyStates.CharacterConditions.Frozen))
            return;
        // The base attack is not run; the attack animation leads straight into the death routine,
        // except while paused or frozen.
        AnimationDeath();
    }

    public override void AnimationDeath()
    {
        
        // Both are set before UpdateTarget, so any target search it makes sees the restored range
        // and the fetch mode.
        isFetchTarget          = true;
        Character.Data.RangeAttack = defaultRangeAttack;
        UpdateTarget();
        attackControllerCharacter.SideEffect.SetActive(false);
        base.AnimationDeath();
    }

    protected override void GetMultipleTargets(IECharacterLand[] characterTargetAttacks, ref List<Transform> targets, KindOfEnemy kindOfEnemy)
    {
        
        if (isFetchTarget)
        {
            if (kindOfEnemy == KindOfEnemy.Enemy)
            {
                FindingTargetEnemyFetch(ref targets, characterTargetAttacks);
            }
            else
            {
                if (kindOfEnemy == KindOfEnemy.Player)
                {
                    FindingTargetPlayerFetch(ref targets, characterTargetAttacks);
                }
            }
        }
        else
        {
            base.GetMultipleTargets(characterTargetAttacks, ref targets, kindOfEnemy);
        }
    }

    private void FindingTargetEnemyFetch(ref List<Transform> targets, IECharacterLand[] characterTargetAttacks)
    {
        targets.Clear();
        foreach (var lands in characterTargetAttacks)
        {
            foreach (Transform element in Singleton<Gamemanager>.Instance.PlayerDataPosition[lands])
            {
                // Keeps opponents whose x lies within RangeAttack/2 on either side of this unit,
                // both ends included. With RangeAttack 4 at x 10, opponents from x 8 to x 12 are
                // kept.
                if (element.position.x >= transform.position.x - Character.Data.RangeAttack/2)
                {
                    if (element.position.x <= transform.position.x + Character.Data.RangeAttack/2)
                    {
                        targets.Add(element);
                    }
                }
            }
        }
    }

    private void FindingTargetPlayerFetch(ref List<Transform> targets, IECharacterLand[] characterTargetAttacks)
    {
        targets.Clear();
        //Check Player and Enemy
        foreach (var lands in characterTargetAttacks)
        {
            foreach (Transform element in Singleton<Gamemanager>.Instance.EnemyDataPosition[lands])
            {
                if (element.position.x <= transform.position.x + Character.Data.RangeAttack/2)
                {
                    if (element.position.x >= transform.position.x - Character.Data.RangeAttack/2)
                    {
                        targets.Add(element);
                    }
                }    
            }
        }
    }
}
