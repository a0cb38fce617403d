/*
 * Runs a unit whose first move is a dash skill and who afterwards makes ordinary ranged attacks.
 * Until isAttackSkill is set, each update searches up to three times range_condition and plays the
 * skill animation once the target is in reach; OnStartSkill takes the unit off its side's
 * ground-position list and drives it at boosted speed until it loses the target or gets within
 * RangeAttack, and OnEndSkill restores speed and list membership. Normal then switches the unit to
 * the regular attack loop.
 */
using MEC;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AiEnemy21Controller : AiEnemyRangeController
{
    /// <summary>
    /// Value given to CoefficientMoveSpeed during the dash; OnEndSkill sets it back to 1.
    /// </summary>
    [SerializeField]
    private float ExtraBootSpeed = 7f;

    protected override void MyUdate()
    {
        if (StaticDatagame.IsPause || StateEquals(EnemyStates.CharacterConditions.Dead) || StateEquals(EnemyStates.CharacterConditions.Frozen))
        {
            return;
        }

        if (!isAttackSkill)
        {
            target = GetTargetActiveRange(Character.Data.CharacterTargetAttacks, Character.Data.KindOfEnemy, Singleton<Gamemanager>.Instance.ConstantValue.range_condition * 3);
            // isStillPlaySkill latches so the skill animation starts only once; clearing
            // IsDoingSkill lets the next OnStartSkill run its body.
            if (!isStillPlaySkill && CheckDistanceActiveRange())
            {
                isStillPlaySkill = true;
                IsDoingSkill = false;
                AnimationCharacter.PlayAnimationWithName(AnimationCharacter.SkillName);
            }
        }
        else
        {
            UpdateTarget();
            // Normal loop: attack when in range and ready, otherwise go idle unless already idle
            // or attacking; when out of range, move toward the target.
            if (CheckDistanceSatisfy())
            {
                if (IsAvaiableAttack())
                {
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

    #region Test

    /// <summary>
    /// Keeps opposing units on the given land types whose x is at least own x minus range (Enemy
    /// side) or at most own x plus range (Player side).
    /// </summary>
    public override Transform GetTargetActiveRange(IECharacterLand[] characterTargetAttacks, KindOfEnemy kindOfEnemy, float range_condition)
    {
        var targets = new List<Transform>();
        if (kindOfEnemy == KindOfEnemy.Enemy)
        {
            foreach (var iECharacter in characterTargetAttacks)
            {
                foreach (var characterObject in Singleton<Gamemanager>.Instance.PlayerDataPosition[iECharacter])
                {
                    if (characterObject.position.x >= transform.position.x - range_condition)
                    {
                        targets.Add(characterObject);
                    }
                }
            }
        }
        else
        {
            if (kindOfEnemy == KindOfEnemy.Player)
            {
                foreach (var iECharacter in characterTargetAttacks)
                {
                    foreach (var characterObject in Singleton<Gamemanager>.Instance.EnemyDataPosition[iECharacter])
                    {
                        if (characterObject.position.x <= transform.position.x + range_condition)
                        {
                            targets.Add(characterObject);
                        }
                    }
                }
            }
        }

        targets = targets.Select(thing => thing).OrderBy(x => x.position.x)
                    .ThenBy(y => y.GetComponent<Character>().GenID).ToList();

        if (targets.Count == 0)
        {
            return null;
        }
        else
        {
            // With several candidates the extreme one is dropped: on the Player side, x 1, 4, 7
            // drops 7 and returns 4; on the Enemy side the same set drops 1 and returns 4. A
            // single candidate is returned as is.
            if (KindOfEnemy.Player == kindOfEnemy)
            {
                if (targets.Count > 1)
                {
                    targets.RemoveAt(targets.Count - 1);
                }

                return targets.Last();
            }

            if (targets.Count > 1)
            {
                targets.RemoveAt(0);
            }

            return targets.First();
        }
    }


    public override void OnStartSkill()
    {
        if (!IsDoingSkill)
        {
            if (Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
            {
                // While dashing, the unit is absent from the lists that target searches read, so
                // other units cannot pick it until OnEndSkill adds it back.
                Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground].Remove(transform);
            }
            else
            {
                Singleton<Gamemanager>.Instance.PlayerDataPosition[IECharacterLand.Ground].Remove(transform);
            }

            IsDoingSkill = true;
            movingControllerCharacter.CoefficientMoveSpeed = ExtraBootSpeed;
            // Moves the unit each frame for at most three skill-animation lengths.
            handle = Timing.CallContinuously(transform, AnimationCharacter.GetDurationAnimation(AnimationCharacter.SkillName) * 3f, m =>
            {
                movingControllerCharacter.OnMove(this);

                if(target == null || UltiGenerics.Distance(transform.position, target.position) <= Character.Data.RangeAttack)
                {
                    OnEndSkill();
                }
            });
            IsCanAttack = false;
        }
    }

    public override void OnEndSkill()
    {
        movingControllerCharacter.CoefficientMoveSpeed = 1f;

        UpdateTarget();

        // Stops the per-frame move, which may itself be the caller of OnEndSkill.
        Timing.KillCoroutines(handle);

        AnimationCharacter.PlayAnimationWithName("Move2", false);

        if (Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
        {
            Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground].Add(transform);
        }
        else
        {
            Singleton<Gamemanager>.Instance.PlayerDataPosition[IECharacterLand.Ground].Add(transform);
        }
    }

    public void Normal()
    {
        // The cooldown starts from CountDown cast to int, so 2.7 becomes 2.
        StartScheduleCooldownTimeAttack((int)Character.Data.CountDown);
        isAttackSkill = true;
        IsFirstAttack = true;

        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
    }

    #endregion

}
