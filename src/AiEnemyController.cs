/*
 * Runs an enemy unit's AI each tick and passes its animation and message events on to the attack
 * and death controllers. Start initializes the unit once, registers message listeners on the game
 * object and subscribes handlers to CharacterEventHandler's actions, and OnDisable removes them
 * again. The MyUdate loop only begins in OnEndDeploy, which runs it as a MEC coroutine tied to the
 * game object. Each tick refreshes MultipleTargets and then does one of three things: it requests
 * an attack, it waits out a finished attack in Idle, or it moves toward targets in Moving. State
 * is kept in the base class's state conditions together with the IsCanAttack flag.
 */
using UnityEngine;
using MEC;
using com.ootii.Messages;

public class AiEnemyController : EnemyBaseController
{
    /// <summary>
    /// Handle of the MyUdate coroutine started in OnEndDeploy.
    /// </summary>
    public CoroutineHandle handleUpdate;
    /// <summary>
    /// Initial and every subscription run only when IsInit is false. Each registration made here
    /// has a matching removal in OnDisable.
    /// </summary>
    public virtual void Start()
    {
        if (!IsInit)
        {
            Initial();

            MessageDispatcher.AddListener(gameObject, EventID.OnDamage.ToString(), OnDamage);
            MessageDispatcher.AddListener(gameObject, EventID.OnFrozen.ToString(), OnFrozen);
            MessageDispatcher.AddListener(gameObject, EventID.OnHealing.ToString(), OnHealing);
            MessageDispatcher.AddListener(gameObject, EventID.OnBerserk.ToString(), OnBerserk);
            CharacterEventHandler.ActionStartAttack += OnStartAttack;
            CharacterEventHandler.ActionEndAttack += OnEndAttack;
            CharacterEventHandler.ActionDamage += OnDamage;
            CharacterEventHandler.ActionStartDead += OnStartDead;
            CharacterEventHandler.ActionEndDead += OnEndDead;
            CharacterEventHandler.ActionBullet += OnBullet;
            CharacterEventHandler.ActionSummon += OnSummon;
            CharacterEventHandler.ActionEndSummon += OnEndSummon;
            CharacterEventHandler.ActionStartMove += OnStartMove;
        }
    }

    /// <summary>
    /// The list is cleared first, so it only ever holds this call's result. If nothing is found,
    /// MyUdate takes the movement branch. The character data decides whether one target or several
    /// are collected, of which target kinds and against which side.
    /// </summary>
    protected virtual void UpdateTarget()
    {
        MultipleTargets.Clear();

        if (!this.Character.Data.IsAttackMultiTarget)
        {
            GetTarget(this.Character.Data.CharacterTargetAttacks, ref MultipleTargets, this.Character.Data.KindOfEnemy);
        }
        else
        {
            GetMultipleTargets(this.Character.Data.CharacterTargetAttacks, ref MultipleTargets, this.Character.Data.KindOfEnemy);
        }
    }

    protected virtual void MyUdate()
    {

        // A paused, dead or frozen unit skips the whole tick, so its target list is not refreshed
        // either.
        if (StaticDatagame.IsPause || StateEquals(EnemyStates.CharacterConditions.Dead) ||
                StateEquals(EnemyStates.CharacterConditions.Frozen))
            return;

        UpdateTarget();

        // Having any target counts as being in range here. Any range filtering must therefore
        // happen while targets are collected.
        if (CheckDistanceSatisfy())
        {
            if (IsAvaiableAttack())
            {
                AIAttack();
            }
            else
            {
                // This ends an attack that has just finished, if any, and keeps the unit standing
                // while it waits for the next attack.
                StartCheckCooldown();
                
                // An Attack state is left alone so an attack already under way keeps its state.
                // Other states, for example Moving, drop to Idle.
                if (!StateEquals(EnemyStates.CharacterConditions.Attack) && !StateEquals(EnemyStates.CharacterConditions.Idle))
                {
                    ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
                }

            }
        }
        else
        {
            // Passing false makes a just-finished attack go on to Moving rather than Idle.
            StartCheckCooldown(false);

            // Moving calls Move on every tick. Idle switches to Moving and moves once in the
            // change callback. Any other state, such as Attack, does nothing until a later tick.
            if (StateEquals(EnemyStates.CharacterConditions.Moving))
                Move(this);
            else if (StateEquals(EnemyStates.CharacterConditions.Idle))
                ChangeStateCharacter(EnemyStates.CharacterConditions.Moving, () =>
                {
                    Move(this);
                });

        }
    }

    /// <summary>
    /// Acts only once per finished attack: no cooldown has been scheduled yet, the attack flag is
    /// cleared and the previous state was Attack. It then closes the attack and chooses Idle or
    /// Moving based on hasTargetNear.
    /// </summary>
    private void StartCheckCooldown(bool hasTargetNear = true)
    {
        if (!attackControllerCharacter.IsStartCheduleCooldown && !IsCanAttack && StatePreviousEquals(EnemyStates.CharacterConditions.Attack))
        {
            attackControllerCharacter.OnEndAttack(this);
            if (!hasTargetNear)
                ChangeStateCharacter(EnemyStates.CharacterConditions.Moving);
            else
                ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        }
        
    }

    private void UpdatePosition()
    {
        // Only player-side units report their position, sent with the character's GenID.
        if (gameObject.GetComponent<Character>().Data.KindOfEnemy == KindOfEnemy.Player)
            ClientRequest.UnitMove(gameObject.GetComponent<Character>().GenID, transform.position);
    }

    public void AIAttack()
    {
        // The attack itself is requested through GamePlayDataController using this unit's
        // Character component.
        GamePlayDataController.Instance.RequestCardAttack(gameObject.GetComponent<Character>());
        // Clearing the flag sends the following ticks to the cooldown branch until the attack is
        // made available again, so one request goes out per cooldown.
        IsCanAttack = false;
    }

    /// <summary>
    /// Returns true when UpdateTarget found at least one target. No distance is measured here, but
    /// being virtual, subclasses can add a range check.
    /// </summary>
    public virtual bool CheckDistanceSatisfy()
    {
        if (MultipleTargets.Count > 0)
            return true;
        return false;
    }

    public AttackControllerCharacter GetAttackController()
    {
        return attackControllerCharacter;
    }

    public DeathControllerCharacter GetDeathController()
    {
        return deathControllerCharacter;
    }

    protected void OnStartAttack()
    {
        // The same pause, dead and frozen guard as MyUdate. Attack-start events for such units are
        // dropped, while the other forwarders below pass their events through without a check.
        if (StaticDatagame.IsPause || StateEquals(EnemyStates.CharacterConditions.Dead) ||
                StateEquals(EnemyStates.CharacterConditions.Frozen))
            return;
        attackControllerCharacter.OnStartAttack(this);
    }

    protected void OnEndAttack()
    {
        attackControllerCharacter.OnEndAttack(this);
    }

    protected void OnDamage()
    {
        attackControllerCharacter.OnDamage(this);
    }

    protected void OnStartDead()
    {
        // Sets the skeleton back to normal speed, then clears spawned effects and hides the attack
        // effect before the death controller takes over.
        AnimationCharacter.SkeletonCharacter.timeScale = 1;
        UltiGenerics.RemoveChildOfTransform(Character.CharacterUI.effectContainer);
        if(attackControllerCharacter != null)
            attackControllerCharacter.SetActiveObjectEffect(false);
        deathControllerCharacter.OnStartDead(this);
    }

    protected void OnEndDead()
    {
        deathControllerCharacter.OnEndDead(this);
    }

    protected void OnBullet()
    {
        attackControllerCharacter.OnBullet(this);
    }

    protected void OnSummon()
    {
        attackControllerCharacter.OnSummon(this);
    }

    /// <summary>
    /// Returns the unit to its idle animation once a summon ends. The tower overrides this.
    /// </summary>
    protected virtual void OnEndSummon()
    {
        AnimationIdle();
    }

    protected void OnStartMove()
    {
        attackControllerCharacter?.SetActiveObjectEffect(false);
    }

    public virtual void OnEndDeploy()
    {
        // The unit enters Idle before the loop starts, so the first tick begins from Idle.
        ChangeStateCharacter(EnemyStates.CharacterConditions.Idle);
        handleUpdate = Timing.RunCoroutine(UltiGenerics._EmulateUpdate(MyUdate, this).CancelWith(gameObject));
    }

    public virtual void OnEnDeployVirtualSummon()
    {
        // Hands the unit to the Gamemanager's battle. It then removes itself from ActionEndSummon
        // so the handler runs only once.
        Singleton<Gamemanager>.Instance.AcceptBattle(this);
        if (CharacterEventHandler?.ActionEndSummon != null)
            CharacterEventHandler.ActionEndSummon -= OnEnDeployVirtualSummon;
    }

    protected virtual void OnDisable()
    {
        // Stops a scheduled cooldown coroutine and hides the attack effect, then drops the
        // cooldown observable, the targets and the attack state before unsubscribing.
        if (attackControllerCharacter?.HandleScheduleStartCooldown != null)
        {
            attackControllerCharacter?.SetActiveObjectEffect(false);
            Timing.KillCoroutines(attackControllerCharacter.HandleScheduleStartCooldown);
        }

        DisposeCooldownObservable();
        MultipleTargets.Clear();
        ResetAttack();

        // Each removal first checks the handler through ?., so a missing CharacterEventHandler
        // skips the removal instead of throwing.
        if (CharacterEventHandler?.ActionStartAttack != null)
            CharacterEventHandler.ActionStartAttack -= OnStartAttack;
        if (CharacterEventHandler?.ActionEndAttack != null)
            CharacterEventHandler.ActionEndAttack -= OnEndAttack;
        if (CharacterEventHandler?.ActionDamage != null)
            CharacterEventHandler.ActionDamage -= OnDamage;
        if (CharacterEventHandler?.ActionStartDead != null)
            CharacterEventHandler.ActionStartDead -= OnStartDead;
        if (CharacterEventHandler?.ActionEndDead != null)
            CharacterEventHandler.ActionEndDead -= OnEndDead;
        if (CharacterEventHandler?.ActionBullet != null)
            CharacterEventHandler.ActionBullet -= OnBullet;
        if (CharacterEventHandler?.ActionSummon != null)
            CharacterEventHandler.ActionSummon -= OnSummon;
        if (CharacterEventHandler?.ActionEndSummon != null)
            CharacterEventHandler.ActionEndSummon -= OnEndSummon;
        if (CharacterEventHandler?.ActionStartMove != null)
            CharacterEventHandler.ActionStartMove -= OnStartMove;
        MessageDispatcher.RemoveListener(gameObject, EventID.OnDamage.ToString(), OnDamage);
        MessageDispatcher.RemoveListener(gameObject, EventID.OnFrozen.ToString(), OnFrozen);
        MessageDispatcher.RemoveListener(gameObject, EventID.OnHealing.ToString(), OnHealing);
        MessageDispatcher.RemoveListener(gameObject, EventID.OnBerserk.ToString(), OnBerserk);
    }
}
