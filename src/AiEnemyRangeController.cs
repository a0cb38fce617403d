/*
 * Drives a ranged enemy in two phases from a per-frame update that starts when deployment ends.
 * While isAttackSkill is false, it looks for an opponent between its attack range and a wider find
 * range, plays the skill animation once one is found, and otherwise keeps walking. The Spine skill
 * events then call OnStartSkill, which after a short delay aims MultipleTargets and the optional
 * skill effect at that target, and OnEndSkill, which sets isAttackSkill. From then on, each tick
 * runs the ordinary attack loop.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using MEC;
using NaughtyAttributes;
using UnityEngine;
using Spine.Unity;
using UnityEngine.Scripting;

public class AiEnemyRangeController : AiEnemyController
{
    public Transform       target;
    /// <summary>
    /// False during the opening skill phase and true once the unit has switched to ordinary
    /// attacks. It is set by OnEndSkill, or by the target search when an opponent is already too
    /// close.
    /// </summary>
    protected bool         isAttackSkill;
    /// <summary>
    /// Set once the skill animation has been started or skipped, so MyUdate does not start it again
    /// while the phase lasts.
    /// </summary>
    protected bool         isStillPlaySkill;
    private   bool         isDoingSkill;
    /// <summary>
    /// Handle of the delayed skill setup; OnEndSkill kills it so the setup cannot fire after the
    /// skill has ended.
    /// </summary>
    protected CoroutineHandle handle;

    public bool IsDoingSkill
    {
        get { return isDoingSkill; }
        set { isDoingSkill = value; }
    }

    [BoxGroup("Skill Effect")]
    public bool HasSkillEffect;

    [BoxGroup("Skill Effect")]
    [ShowIf("HasSkillEffect")]
    public SkeletonAnimation SkillSkeleton;
    
    public override void Start()
    {
        // Skipped once IsInit is true, so the listeners and event subscriptions are not added a
        // second time.
        if (!IsInit)
        {
            Initial();
            gameObject.AddMessageListener(EventID.OnDamage.ToString(), this.OnDamage);
            gameObject.AddMessageListener(EventID.OnFrozen.ToString(), this.OnFrozen);
            gameObject.AddMessageListener(EventID.OnHealing.ToString(), this.OnHealing);
            gameObject.AddMessageListener(EventID.OnBerserk.ToString(), this.OnBerserk);

            CharacterEventHandler.ActionStartAttack += OnStartAttack;
            CharacterEventHandler.ActionEndAttack   += OnEndAttack;
            CharacterEventHandler.ActionDamage      += OnDamage;

            CharacterEventHandler.ActionStartDead += OnStartDead;
            CharacterEventHandler.ActionEndDead   += OnEndDead;
            CharacterEventHandler.ActionBullet    += OnBullet;

            CharacterEventHandler.ActionStartSkill += OnStartSkill;
            CharacterEventHandler.ActionEndSkill   += OnEndSkill;

            CharacterEventHandler.ActionEndSummon += OnEndSummon;
            CharacterEventHandler.ActionSummon    += OnSummon;

            CharacterEventHandler.ActionStartMove += OnStartMove;

            isAttackSkill = false;
        }
    }

    public override void OnEndDeploy()
    {
        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        // MyUdate starts ticking only after deployment, and the coroutine stops with the game
        // object.
        handleUpdate =Timing.RunCoroutine(UltiGenerics._EmulateUpdate(MyUdate, this).CancelWith(gameObject));
    }

    protected override void MyUdate()
    {
        if (StaticDatagame.IsPause|| StateEquals(EnemyStates.CharacterConditions.Dead) ||
            StateEquals(EnemyStates.CharacterConditions.Frozen))
            return;
        if (!isAttackSkill)
        {
            // The target is rechecked every tick in this phase. The search itself may set both
            // phase flags when an opponent is already inside RangeAttack, which skips the skill.
            target = GetTargetActiveRange(Character.Data.CharacterTargetAttacks, Character.Data.KindOfEnemy,
                Singleton<Gamemanager>.Instance.ConstantValue.range_condition);

            if (!isStillPlaySkill)
            {
                if (CheckDistanceActiveRange())
                {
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
            // In the attack phase, the unit attacks when in range and off cooldown. Otherwise it
            // drops to Idle unless it is already Idle or in Attack, so a running attack is left
            // alone. When out of range, it keeps moving.
            if (CheckDistanceSatisfy())
            {
                if (IsAvaiableAttack())
                {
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

    public virtual void OnStartSkill()
    {
        if (!IsDoingSkill)
        {
            IsDoingSkill =  true;
            // The setup waits 0.89 s after the StartSkill event, while the cooldown below starts
            // at once.
            handle = Timing.CallDelayed(
                0.89f,
                () =>
                {
                    MultipleTargets.Clear();
                    // The target used is whichever the last search found when the delay ends, not
                    // when the skill started.
                    MultipleTargets.Add(target);
                    try
                    {

                        if (HasSkillEffect && SkillSkeleton != null && target !=null)
                        {
                            SkillSkeleton.Initialize(true);
                            // The effect is placed at the target's x, keeping its own y and this
                            // unit's z.
                            SkillSkeleton.transform.position = new Vector3(target.position.x,SkillSkeleton.transform.position.y, transform.position.z);
                            SkillSkeleton.gameObject.SetActive(true);
                            SkillSkeleton.AnimationName = "Skill";
                        }
                    }
                    catch (System.Exception)
                    {
                        
                    }
                    
                    Timing.KillCoroutines(handle);
                }, gameObject);
            
            IsCanAttack = false; // Cant attack again
            // The cooldown is counted from the start of the skill, so the first ordinary attack
            // waits for CountDown.
            StartScheduleCooldownTimeAttack((int)Character.Data.CountDown);
        }
    }

    public virtual void OnEndSkill()
    {
        if(HasSkillEffect && SkillSkeleton != null)
            SkillSkeleton.gameObject.SetActive(false);
        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        MultipleTargets.Clear();
        // Switches MyUdate to the attack phase. Killing the handle cancels the delayed setup if
        // the skill ends within 0.89 s.
        isAttackSkill = true;
        Timing.KillCoroutines(handle);
    }

    public virtual void StartMove()
    {
        // Only Moving and Idle lead to movement; in any other state, such as Attack, the unit
        // stays where it is this tick.
        if (StateEquals(EnemyStates.CharacterConditions.Moving))
        {
            Move(this);
        }
        else
        {
            if (StateEquals(EnemyStates.CharacterConditions.Idle))
            {
                ChangeStateCharacter(EnemyStates.CharacterConditions.Moving);
            }
        }
    }


    /// <summary>
    /// Check if return target is not null
    /// </summary>
    /// <returns></returns>
    public virtual bool CheckDistanceActiveRange()
    {
        return target!=null;
    }

    /// <summary>
    /// Enemy scanning for player to attack.
    /// </summary>
    /// <param name="characterTargetAttacks">Land to find</param>
    /// <param name="kindOfEnemy">Enemy's Type</param>
    /// <param name="range_condition">Range to find</param>
    /// <returns></returns>
    public virtual Transform GetTargetActiveRange
    (
        // Land to find
        IECharacterLand[] characterTargetAttacks,

        // Enemy's Type
        KindOfEnemy kindOfEnemy,
        
        // Range to find
        float range_condition)
    {
        List<Transform> targetTransforms = new List<Transform>();

        // Enemy-side units scan player positions to their left (smaller x), and player-side units
        // scan enemy positions to their right.
        if (kindOfEnemy == KindOfEnemy.Enemy)
        {
            foreach (var lands in characterTargetAttacks)
            {
                foreach (var element in Singleton<Gamemanager>.Instance.PlayerDataPosition[lands])
                {
                    // An opponent inside range_condition counts only if it is at least RangeAttack
                    // away. At x 10 with range_condition 8 and RangeAttack 3, x 4 is kept, while x
                    // 8 clears the list and sets both flags. The loop goes on, so later opponents
                    // can still be added.
                    if (element.position.x >= transform.position.x - range_condition)
                    {
                        if (element.position.x <= transform.position.x - Character.Data.RangeAttack)
                        {
                            targetTransforms.Add(element);
                        }
                        else
                        {
                            targetTransforms.Clear();
                            isStillPlaySkill = true;
                            isAttackSkill    = true;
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
                    foreach (var element in Singleton<Gamemanager>.Instance.EnemyDataPosition[lands])
                    {
                        if (element.position.x <= transform.position.x + range_condition)
                        {
                            // Mirrors the left-hand check: an opponent is kept when its x lies
                            // between self + RangeAttack and self + range_condition.
                            if (element.position.x >= transform.position.x + Character.Data.RangeAttack)
                            {
                                targetTransforms.Add(element);
                            }
                            else
                            {
                                targetTransforms.Clear();
                                isStillPlaySkill = true;
                                isAttackSkill    = true;
                            }
                        }
                    }
                }
            }
        }

        // Sorted by x, then by GenID, so every listed transform needs a Character component. The
        // Player side takes the smallest x and the Enemy side the largest, in both cases the
        // candidate nearest this unit.
        targetTransforms = (from thing in targetTransforms
            orderby thing.position.x, thing.GetComponent<Character>().GenID
            select thing).ToList();

        // Also null for any other kind, since nothing is collected then.
        if (targetTransforms.Count == 0)
            return null;
        if (KindOfEnemy.Player == kindOfEnemy)
            return targetTransforms.First();
        else
        {
            return targetTransforms.Last();
        }
    }

    protected override void OnDisable()
    {
        // Reset so a re-enabled unit starts again in the skill phase with the skill not yet
        // played. The speed coefficient also goes back to 1, and the skill handlers are
        // unsubscribed.
        isAttackSkill    = false;
        isStillPlaySkill = false;
        IsDoingSkill     = false;
        if (movingControllerCharacter != null)
        {
            movingControllerCharacter.CoefficientMoveSpeed = 1.0f;
        }
        base.OnDisable();
        if (CharacterEventHandler?.ActionStartSkill != null) CharacterEventHandler.ActionStartSkill -= OnStartSkill;
        if (CharacterEventHandler?.ActionEndSkill != null) CharacterEventHandler.ActionEndSkill -= OnEndSkill;
    }
}
