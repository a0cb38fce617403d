/*
 * Enemy AI that uses a second way of choosing targets while its attack animation plays.
 * AnimationAttack turns fetch mode on and the end-of-attack event turns it off, and each change is
 * followed by UpdateTarget. While fetch mode is on, GetMultipleTargets collects every position
 * listed for the given lands whose x lies within RangeAttack of this enemy. Otherwise it uses the
 * inherited selection. Start subscribes the handlers, and OnDisable removes the two that only this
 * class adds.
 */
using System.Collections.Generic;
using UnityEngine;

public class AiEnemy9Controller : AiEnemyController
{
    /// <summary>
    /// True only between AnimationAttack and the next end-of-attack event; Start resets it to
    /// false.
    /// </summary>
    private bool isFetchTarget;

    public override void Start()
    {
        // Subscriptions run only while IsInit is false, so a repeated Start does not add the
        // handlers twice.
        if (!IsInit)
        {
            Initial();

            com.ootii.Messages.MessageDispatcher.AddListener(gameObject, EventID.OnDamage.ToString(), OnDamage);
            com.ootii.Messages.MessageDispatcher.AddListener(gameObject, EventID.OnFrozen.ToString(), OnFrozen);
            com.ootii.Messages.MessageDispatcher.AddListener(gameObject, EventID.OnHealing.ToString(), OnHealing);
            com.ootii.Messages.MessageDispatcher.AddListener(gameObject, EventID.OnBerserk.ToString(), OnBerserk);

            CharacterEventHandler.ActionStartAttack += OnStartAttack;
            CharacterEventHandler.ActionEndAttack += OnEndAttack;
            // A second end-of-attack handler runs beside the shared OnEndAttack to leave fetch
            // mode.
            CharacterEventHandler.ActionEndAttack += OnEndAttackEnemy9;
            CharacterEventHandler.ActionDamage += OnDamage;
            CharacterEventHandler.ActionStartDead += OnStartDead;
            CharacterEventHandler.ActionEndDead += OnEndDead;
            CharacterEventHandler.ActionBullet += OnBullet;
            CharacterEventHandler.ActionSummon += OnSummon;
            CharacterEventHandler.ActionEndSummon += OnEndSummon;
            CharacterEventHandler.ActionInitTarget += UpdateTarget;
            CharacterEventHandler.ActionStartMove += OnStartMove;
        }
        isFetchTarget = false;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The base cleanup runs first; each removal is skipped when the handler object or that
        // delegate is null.
        if (CharacterEventHandler?.ActionEndAttack != null)
        {
            CharacterEventHandler.ActionEndAttack -= OnEndAttackEnemy9;
        }

        if (CharacterEventHandler?.ActionInitTarget != null)
        {
            CharacterEventHandler.ActionInitTarget -= UpdateTarget;
        }
    }

    public override void AnimationAttack()
    {
        base.AnimationAttack();
        // The flag is set before UpdateTarget so any target lookup made there uses fetch mode.
        isFetchTarget = true;
        UpdateTarget();
    }

    private void OnEndAttackEnemy9()
    {
        isFetchTarget = false;
        UpdateTarget();
    }

    protected override void GetMultipleTargets(IECharacterLand[] characterTargetAttacks, ref List<Transform> targets,
        KindOfEnemy kindOfEnemy)
    {
        // Only the Player and Enemy kinds are handled in fetch mode; any other kind leaves targets
        // unchanged.
        if (isFetchTarget)
        {
            switch (kindOfEnemy)
            {
                case KindOfEnemy.Player:
                    FindingTargetPlayerFetch(ref targets, characterTargetAttacks);
                    break;
                case KindOfEnemy.Enemy:
                    FindingTargetEnemyFetch(ref targets, characterTargetAttacks);
                    break;
            }
        }
        else
        {
            base.GetMultipleTargets(characterTargetAttacks, ref targets, kindOfEnemy);
        }
    }

    /// <summary>
    /// Rebuilds targets from scratch from PlayerDataPosition for each land; only x is tested,
    /// inclusive on both ends, so with this enemy at x = 5 and RangeAttack 3, targets at x = 2
    /// through 8 are kept.
    /// </summary>
    private void FindingTargetEnemyFetch(ref List<Transform> targets, IECharacterLand[] characterTargetAttacks)
    {
        targets.Clear();
        foreach (var characterTargetAttack in characterTargetAttacks)
        {
            foreach (var target in Singleton<Gamemanager>.Instance.PlayerDataPosition[characterTargetAttack])
            {
                if (target.position.x >= transform.position.x - Character.Data.RangeAttack &&
                    target.position.x <= transform.position.x + Character.Data.RangeAttack)
                {
                    targets.Add(target);
                }
            }
        }
    }

    /// <summary>
    /// Same inclusive x window as the other fetch method, but it reads EnemyDataPosition.
    /// </summary>
    private void FindingTargetPlayerFetch(ref List<Transform> targets, IECharacterLand[] characterTargetAttacks)
    {
        targets.Clear();
        foreach (var characterTargetAttack in characterTargetAttacks)
        {
            foreach (var target in Singleton<Gamemanager>.Instance.EnemyDataPosition[characterTargetAttack])
            {
                if (target.position.x <= transform.position.x + Character.Data.RangeAttack &&
                    target.position.x >= transform.position.x - Character.Data.RangeAttack)
                {
                    targets.Add(target);
                }
            }
        }
    }
}
