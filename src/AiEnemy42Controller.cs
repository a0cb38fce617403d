/*
 * Drives a ranged enemy that first charges at a distant target with a skill animation and then
 * falls back to the inherited ranged-attack routine. MyUdate runs the charge branch while
 * isAttackSkill is false. In that branch RefreshTarget asks GetTargetActiveRange for one target
 * and stores it in MultipleTargets, and a found target starts the skill. Between OnStartSkill and
 * OnEndSkill, a MEC coroutine moves the unit at triple speed; OnDisable unsubscribes both handlers
 * from the character's skill events. OnEndSkill or CancleSkill restore speed, start the cooldown
 * and set isAttackSkill 0.2 s later.
 */
using MEC;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using System;
using UniRx;

public class AiEnemy42Controller : AiEnemyRangeController
{
    public GameObject BoxAttack;
    private IDisposable dispose;
    protected override void MyUdate()
    {
        if (StaticDatagame.IsPause || StateEquals(EnemyStates.CharacterConditions.Dead)
            || StateEquals(EnemyStates.CharacterConditions.Frozen))
        {
            return;
        }
        // While isAttackSkill is false the unit is in its charge phase, and isStillPlaySkill stops
        // the skill from being restarted on every frame once it is playing.
        if (!isAttackSkill)
        {
            if(!isStillPlaySkill)
            {
                RefreshTarget();
                if(MultipleTargets.Count > 0)
                {
                    BoxAttack.SetActive(true);
                    isStillPlaySkill = true;
                    AnimationCharacter.PlayAnimationWithName(AnimationCharacter.SkillName);
                }
                else
                {
                    // No target was found beyond the charge distance, so the unit keeps walking.
                    // If GetTargetActiveRange found one too close, it has already set both flags,
                    // so the next frame takes the normal-attack branch.
                    StartMove();
                    return;
                }
              
            }   
        }
        else
        {
            UpdateTarget();
            if (CheckDistanceSatisfy())
            {
                if (IsAvaiableAttack())
                {
                    // Normal attacks deal plain damage; OnEndSkill sets the multiplier to 2 for
                    // the single charge hit.
                    Character.damageMutiple = 1f;
                    AIAttack();
                }
                else
                {
                    if (!StateEquals(EnemyStates.CharacterConditions.Idle) && !StateEquals(EnemyStates.CharacterConditions.Attack))
                    {
                        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
                    }
                }
            }
            else
            {
                StartMove();
            }
        }

    }
    /// <summary>
    /// When no target is found, MultipleTargets is left as it was. A found target replaces the
    /// whole list with that single entry.
    /// </summary>
    private Transform RefreshTarget()
    {
        var target = GetTargetActiveRange(Character.Data.CharacterTargetAttacks, Character.Data.KindOfEnemy, Gamemanager.Instance.ConstantValue.range_condition);
        if(target != null)
        {
            MultipleTargets.Clear();
            MultipleTargets.Add(target);
        }    
        return target;
    }
    public override void OnStartSkill()
    {
        IsFirstAttack = true;
        movingControllerCharacter.CoefficientMoveSpeed = 3f;
        // Runs every frame for the length of the skill animation and moves the unit each time. A
        // destroyed first target triggers a fresh search, and an empty list cancels the skill.
        // Exceptions are caught inside the callback, so they do not escape the coroutine.
        handle=  Timing.CallContinuously(transform, AnimationCharacter.GetDurationAnimation(AnimationCharacter.SkillName), (m) =>
        {
            movingControllerCharacter.OnMove(this);
            try
            {
                if (MultipleTargets.Count > 0)
                {
                    if (MultipleTargets[0] == null)
                    {
                        RefreshTarget();
                    }
                }
                else if(MultipleTargets.Count == 0)
                {
                    CancleSkill();
                    dispose.Dispose();
                }
            }
            catch (Exception)
            {

            }
        }, gameObject);
        IsCanAttack = false;
    }
    public override void OnEndSkill()
    {
        BoxAttack.SetActive(false);
        IsDoingSkill = true;
        // The charge hit deals double damage; MyUdate puts the multiplier back to 1 before later
        // normal attacks.
        Character.damageMutiple = 2f;
        OnDamage();
        movingControllerCharacter.CoefficientMoveSpeed = 1f;
        StartScheduleCooldownTimeAttack((int)Character.Data.CountDown);
        // Back to Idle; 0.2 s later isAttackSkill is set so that MyUdate switches to normal
        // attacks.
        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        Timing.CallDelayed(0.2f, () =>
        {
            isAttackSkill = true;
        }, gameObject);
        Timing.KillCoroutines(handle);
    }
    /// <summary>
    /// Same wind-down as OnEndSkill, but without the hit, and with the multiplier set to 1.
    /// </summary>
    public void CancleSkill()
    {
        BoxAttack.SetActive(false);
        IsDoingSkill = true;
        Character.damageMutiple = 1f;
        movingControllerCharacter.CoefficientMoveSpeed = 1f;
        StartScheduleCooldownTimeAttack((int)Character.Data.CountDown);
        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        Timing.CallDelayed(0.2f, () =>
        {
            isAttackSkill = true;
        }, gameObject);
        Timing.KillCoroutines(handle);
    }
    protected override void OnDisable()
    {
        if(movingControllerCharacter!= null)
        {
            movingControllerCharacter.CoefficientMoveSpeed = 1f;
        }    
        base.OnDisable();
        if (CharacterEventHandler?.ActionStartSkill != null)
            CharacterEventHandler.ActionStartSkill -= OnStartSkill;
        if (CharacterEventHandler?.ActionEndSkill != null)
            CharacterEventHandler.ActionEndSkill -= OnEndSkill;
    }
    /// <summary>
    /// Returns the nearest target inside range_condition but farther than twice RangeAttack.
    /// Example, Player side at x = 0 with range_condition 10 and RangeAttack 1.5: a unit at x = 5
    /// is kept and one at x = 12 is ignored. One at x = 2 makes the method set isStillPlaySkill and
    /// isAttackSkill and return null, so the charge is skipped.
    /// </summary>
    public override Transform GetTargetActiveRange(IECharacterLand[] characterTargetAttacks, KindOfEnemy kindOfEnemy,float range_condition)
    {
        List<Transform> range = new List<Transform>();
        // Player units scan enemy positions toward +x, and Enemy units scan player positions
        // toward -x. Any other kind collects nothing and gets null.
        if(kindOfEnemy != KindOfEnemy.Enemy)
        {
            if (kindOfEnemy == KindOfEnemy.Player)
            {
                foreach (var c in characterTargetAttacks)
                {
                    foreach (var item in Gamemanager.Instance.EnemyDataPosition[c])
                    {
                        if (item.position.x <= (transform.position.x + range_condition))
                        {
                            if (item.position.x >= (transform.position.x + Character.Data.RangeAttack*2))
                            {
                                range.Add(item);
                            }
                            else
                            {
                                // One target within twice the attack range aborts the whole
                                // search, even if valid candidates were already collected.
                                range.Clear();
                                isStillPlaySkill = true;
                                isAttackSkill = true;
                                return null;
                            }                           
                        }
                    }
                }
            }
           

        }else
        {
            foreach (var c in characterTargetAttacks)
            {
                foreach (var item in Gamemanager.Instance.PlayerDataPosition[c])
                {
                    if (item.position.x >= (transform.position.x - range_condition))
                    {
                        if (item.position.x <= (transform.position.x - Character.Data.RangeAttack*2))
                        {
                            range.Add(item);
                        }else
                        {
                            range.Clear();
                            isStillPlaySkill = true;
                            isAttackSkill = true;
                            return null;
                        }    
                    }
                }
            }
        }
        // Sorted by x and then GenID, so a Player takes the lowest x and an Enemy takes the
        // highest.
        range = range.Select(thing => thing).OrderBy(
           x => x.position.x).ThenBy(y => y.GetComponent<Character>().GenID).ToList();
        if (range.Count == 0)
        {
            return null;
        }
        if (KindOfEnemy.Player == kindOfEnemy)
        {
            return range.First();
        }
        else
        {
            return range.Last();
        }

    }
}
