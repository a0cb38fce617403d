using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

/// <summary>
/// Charging fighter. Its skill dashes at a target found beyond twice RangeAttack, then deals one
/// hit at double damage.
/// </summary>
public class AiEnemy18Controller : AiEnemyRangeController
{
    public GameObject BoxAttack;
    
    System.IDisposable dispose;
    protected override void MyUdate() {
        if (StaticDatagame.IsPause|| StateEquals(EnemyStates.CharacterConditions.Dead) ||
            StateEquals(EnemyStates.CharacterConditions.Frozen))
            return;

        if (!isAttackSkill)
        {
            if (!isStillPlaySkill)
            {
                RefreshTarget();

                // The attack box is turned on before the skill animation plays, so it is live for
                // the whole charge.
                if (MultipleTargets.Count > 0)
                {
                    // Enable the boxing attack's trigger
                    BoxAttack.SetActive(true);
                    
                    isStillPlaySkill = true;
                    AnimationCharacter.PlayAnimationWithName(AnimationCharacter.SkillName);

     
                    
                }
                else
                {
                    StartMove();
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
                   // Normal attacks reset the damage multiplier that the charge hit set to 2.
                   this.Character.damageMutiple = 1;
                    AIAttack();
                }
                else
                {
                    if (!StateEquals(EnemyStates.CharacterConditions.Idle))
                    {
                        if (!StateEquals(EnemyStates.CharacterConditions.Attack))
                        {
                            ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
                        }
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
    /// Stores the found target as the only entry in MultipleTargets. A null result leaves the old
    /// list unchanged.
    /// </summary>
    private Transform RefreshTarget()
    {
        Transform target = GetTargetActiveRange(Character.Data.CharacterTargetAttacks, Character.Data.KindOfEnemy,
            Singleton<Gamemanager>.Instance.ConstantValue.range_condition);

        if (target != null)
        {
            MultipleTargets.Clear();
            MultipleTargets.Add(target);
        }

        return target;
    }

    /// <summary>
    /// For the length of the skill animation, the unit moves every frame at three times its speed
    /// toward the target.
    /// </summary>
    public override void OnStartSkill()
    {
        
        IsFirstAttack = true; // Bật lên để xử lý logic lúc chạy vào skill thì sẽ lao tới target gần nhất
        movingControllerCharacter.CoefficientMoveSpeed = 3f;
        handle = Timing.CallContinuously(transform, AnimationCharacter.GetDurationAnimation(AnimationCharacter.SkillName),
         (Transform self) =>
        {
                movingControllerCharacter.OnMove(this);
                try
                {
                    if (MultipleTargets.Count > 0)
                    {
                        // A target destroyed during the charge is replaced by a new scan. An empty
                        // list ends the skill early through CancleSkill.
                        if (MultipleTargets[0] == null)
                        {
                            RefreshTarget();
                        }
                    }
                    else
                    {
                        if (MultipleTargets.Count == 0)
                        {
                            CancleSkill();
                            dispose.Dispose();
                        }
                    }
                }
                catch (System.Exception)
                {
                }
           
        },
            gameObject, null);
        IsCanAttack = false; // Cant attack again
    }

    /// <summary>
    /// Deals the charge hit at double damage and sets the multiplier before OnDamage so that hit
    /// uses it. Normal attacks begin after 0.2 seconds.
    /// </summary>
    public override void OnEndSkill()
    {
        BoxAttack.SetActive(false);
        IsDoingSkill = true;
        this.Character.damageMutiple = 2;
        OnDamage();
        
        movingControllerCharacter.CoefficientMoveSpeed = 1f;
        StartScheduleCooldownTimeAttack((int)Character.Data.CountDown);
        
        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        Timing.CallDelayed(0.2f,() => { 
            isAttackSkill = true;
        },gameObject);
        
        

      Timing.KillCoroutines(handle);
    }

    /// <summary>
    /// Same cleanup as OnEndSkill, but no hit is dealt and the multiplier returns to 1.
    /// </summary>
    public void CancleSkill()
    {
        BoxAttack.SetActive(false);
        IsDoingSkill = true;
        this.Character.damageMutiple = 1;
        movingControllerCharacter.CoefficientMoveSpeed = 1f;
        StartScheduleCooldownTimeAttack((int)Character.Data.CountDown);
        
        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        Timing.CallDelayed(0.2f,() => { 
            isAttackSkill = true;
        },gameObject);
        
        

        Timing.KillCoroutines(handle);
    }
    
    protected override void OnDisable()
    {
        
        if (movingControllerCharacter != null)
        {
            movingControllerCharacter.CoefficientMoveSpeed = 1.0f;
        }
        
        base.OnDisable();
        
        if (CharacterEventHandler?.ActionStartSkill != null) CharacterEventHandler.ActionStartSkill -= OnStartSkill;
        if (CharacterEventHandler?.ActionEndSkill != null) CharacterEventHandler.ActionEndSkill -= OnEndSkill;
    }
    
    /// <summary>
    /// Enemy scanning for player to attack.
    /// </summary>
    /// <param name="characterTargetAttacks">Land to find</param>
    /// <param name="kindOfEnemy">Enemy's Type</param>
    /// <param name="range_condition">Range to find</param>
    /// <returns></returns>
    public override Transform GetTargetActiveRange
    (
        // Land to find
        IECharacterLand[] characterTargetAttacks,

        // Enemy's Type
        KindOfEnemy kindOfEnemy,
        
        // Range to find
        float range_condition
    )
    {
        // To store all admitted enemies
        List<Transform> targetTransforms = new List<Transform>();

        // Only foes beyond twice RangeAttack count as charge targets. Example: RangeAttack 2 at x
        // 10 means an Enemy looks between x 10 − range_condition and x 6.
        if (kindOfEnemy == KindOfEnemy.Enemy)
        {
            foreach (var lands in characterTargetAttacks)
            {
                // Travel through every transform of the enemies in the current land
                foreach (var element in Singleton<Gamemanager>.Instance.PlayerDataPosition[lands])
                {
                    // If the transform is within the range to find and
                    // if this enemy has a distance with me that is greater than "range for attack"
                    // Or if the distance is double that,
                    // Then i cannot start attack this time, only at the next cycle
                    // Because i cannot have an attack range that is double the usual range to get more targets
                    // So i only choose a transform that is within the range to find and not being admitted to attack (attack not double)
                    
                    if (element.position.x >= transform.position.x - range_condition)
                    {
                        if (element.position.x <= transform.position.x - Character.Data.RangeAttack * 2)
                        {
                            targetTransforms.Add(element);
                        }
                        else
                        {
                            // Unlike the base scan, a foe that is too close ends the search at
                            // once with null and switches to normal attack.
                            targetTransforms.Clear();
                            isStillPlaySkill = true;
                            isAttackSkill    = true;
                            return null;
                        }
                    }
                }
            }
        }
        else
        {
            if (kindOfEnemy == KindOfEnemy.Player)
            {
                foreach (var lands in characterTargetAttacks)
                {
                    // Travel through every transform of the enemies in the current land
                    foreach (var element in Singleton<Gamemanager>.Instance.EnemyDataPosition[lands])
                    {
                        // If the transform is within the range to find and
                        // if this enemy has a distance with me that is greater than "range for attack"
                        // Or if the distance is double that,
                        // Then i cannot start attack this time, only at the next cycle
                        // Because i cannot have an attack range that is double the usual range to get more targets
                        // So i only choose a transform that is within the range to find and not being admitted to attack (attack not double)
                        
                        if (element.position.x <= transform.position.x + range_condition)
                        {
                            if (element.position.x >= transform.position.x + Character.Data.RangeAttack * 2)
                            {
                                targetTransforms.Add(element);
                            }
                            else
                            {
                                targetTransforms.Clear();
                                isStillPlaySkill = true;
                                isAttackSkill    = true;
                                return null;
                            }
                        }
                    }
                }
            }
        }

        targetTransforms = (from thing in targetTransforms
            orderby thing.position.x, thing.GetComponent<Character>().GenID
            select thing).ToList();

        if (targetTransforms.Count == 0)
            return null;
        if (KindOfEnemy.Player == kindOfEnemy)
            return targetTransforms.First();
        else
        {
            return targetTransforms.Last();
        }
    }
}
