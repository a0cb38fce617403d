/*
 * Runs a unit that dashes toward a stop point short of its first target and then fights with
 * ordinary attacks. Before isAttackSkill is set, each update searches within
 * range_condition_invisible, stores the find as the only entry of MultipleTargets and computes
 * tempX; OnStartSkill takes the unit off its side's ground list and moves it with
 * CoefficientMoveSpeed 2 until it crosses tempX, and OnEndSkill undoes both and hands control to
 * CheckingNormalAttack.
 */
using MEC;
using UnityEngine;

public class AiEnemy33Controller : AiEnemyRangeController
{
    /// <summary>
    /// Dash stop x, written in MyUdate and read by the dash callback.
    /// </summary>
    private float tempX;

    public float Distance = 6f;

    protected override void MyUdate()
    {
        if (StaticDatagame.IsPause || StateEquals(EnemyStates.CharacterConditions.Dead) || StateEquals(EnemyStates.CharacterConditions.Frozen))
        {
            return;
        }

        if (!isAttackSkill)
        {
            if (!isStillPlaySkill)
            {
                var targetTemp = GetTargetActiveRange(Character.Data.CharacterTargetAttacks, Character.Data.KindOfEnemy, Singleton<Gamemanager>.Instance.ConstantValue.range_condition_invisible);
                if (targetTemp != null)
                {
                    switch (Character.Data.KindOfEnemy)
                    {
                        case KindOfEnemy.Enemy:
                            // Enemy side: Distance short of the target, but no lower than the
                            // player start point plus RangeAttack; target 3, Distance 6, start 0
                            // and range 2 give max(-3, 2) = 2.
                            tempX = Mathf.Max(targetTemp.position.x - Distance, Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0] + Character.Data.RangeAttack);
                            break;
                        case KindOfEnemy.Player:
                            // The Player side mirrors it: target 10, Distance 6, enemy start 14
                            // and range 2 give min(16, 12) = 12.
                            tempX = Mathf.Min(targetTemp.position.x + Distance, Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0] - Character.Data.RangeAttack);
                            break;
                        default:
                            break;
                    }

                    MultipleTargets.Clear();
                    MultipleTargets.Add(targetTemp);
                }

                // The skill starts whenever MultipleTargets is non-empty, including entries kept
                // from before; with none, the unit walks on.
                if (MultipleTargets.Count > 0)
                {
                    isStillPlaySkill = true;
                    IsDoingSkill = false;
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
            CheckingNormalAttack();
        }

    }

    private void CheckingNormalAttack()
    {
        UpdateTarget();
        if (CheckDistanceSatisfy())
        {
            if (IsAvaiableAttack())
            {
                // Each normal attack resets the damage multiplier to 1.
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

    public override void OnStartSkill()
    {
        if (!IsDoingSkill)
        {
            IsDoingSkill = true;

            if (Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
            {
                Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground].Remove(transform);
            }
            else
            {
                Singleton<Gamemanager>.Instance.PlayerDataPosition[IECharacterLand.Ground].Remove(transform);
            }

            IsFirstAttack = true;
            movingControllerCharacter.CoefficientMoveSpeed = 2f;
            // An exception while scheduling is swallowed, and IsCanAttack is still cleared below.
            try
            {
                // Runs for at most one skill-animation length, tied to this transform and
                // gameObject, and ends early once x reaches tempX.
                handle = Timing.CallContinuously(transform, AnimationCharacter.GetDurationAnimation(AnimationCharacter.SkillName), m =>
                {
                    movingControllerCharacter.OnMove(this);

                    switch (Character.Data.KindOfEnemy)
                    {
                        case KindOfEnemy.Enemy:
                            if (transform.position.x <= tempX)
                            {
                                OnEndSkill();
                            }
                            break;
                        case KindOfEnemy.Player:
                            if (transform.position.x >= tempX)
                            {
                                OnEndSkill();
                            }
                            break;
                        default:
                            break;
                    }
                }, gameObject);
            }
            catch (System.Exception)
            {

            }

            IsCanAttack = false;
        }
    }

    public override void OnEndSkill()
    {
        // Setting isAttackSkill routes MyUdate to CheckingNormalAttack from now on, and the direct
        // call lets the unit act in this same frame.
        IsDoingSkill = true;
        movingControllerCharacter.CoefficientMoveSpeed = 1f;
        isAttackSkill = true;
        IsCanAttack = true;
        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        CheckingNormalAttack();

        if (Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
        {
            Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground].Add(transform);
        }
        else
        {
            Singleton<Gamemanager>.Instance.PlayerDataPosition[IECharacterLand.Ground].Add(transform);
        }
        // The coroutine is killed last, so when OnEndSkill is called from inside the dash
        // callback, every step above has already run.
        Timing.KillCoroutines(handle);
    }

}
