/*
 * Base behaviour for a battle character. It caches its sibling components and drives a state
 * machine with matching animations. It picks targets along the x axis, runs the attack cooldown as
 * a published Rx countdown, and takes damage and status effects as messages. Initial must run
 * first: it fetches the components, clears any old cooldown and allows attacking. IsAvaiableAttack
 * lets the first attack through and afterwards depends on IsCanAttack, which the attack component
 * clears and the cooldown completion restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minevik.Battle;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using MEC;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static EnemyStates;
using Random = UnityEngine.Random;
using com.ootii.Messages;

public class EnemyBaseController : MonoBehaviour, IActionCharacter
{
	/// <summary>
	/// Sibling ability components fetched in Initial; each is null if the object lacks it.
	/// </summary>
	protected MovingControllerCharacter movingControllerCharacter;
	protected AttackControllerCharacter attackControllerCharacter;
	protected IdleControllerCharacter idleControllerCharacter;
	protected DeathControllerCharacter deathControllerCharacter;

	//Data liên quan tới enemy
	private bool isInit = false;
	/// <summary>
	/// False until IsAvaiableAttack grants the first attack. Initial and ResetAttack set it back to
	/// false.
	/// </summary>
	public bool IsFirstAttack
	{
		get
		{
			return isFirstAttack;
		}

		set
		{
			isFirstAttack = value;
		}
	}

	public bool IsInit
	{
		get
		{
			return isInit;
		}

		set
		{
			isInit = value;
		}
	}

	/// <summary>
	/// Holds the countdown observable, its subscription and the latest remaining value. The
	/// parameterless StartScheduleCooldownTimeAttack reuses that value.
	/// </summary>
	public DisposeEnemyData EnemyCooldownTimeAttack
	{
		get
		{
			return enemyCooldownTimeAttack;
		}

		set
		{
			enemyCooldownTimeAttack = value;
		}
	}

	public bool IsCanAttack
	{
		get
		{
			return isCanAttack;
		}

		set
		{
			isCanAttack = value;
		}
	}

	/// <summary>
	/// A published observable: the countdown starts only when Connect is called.
	/// </summary>
	public IConnectableObservable<int> ConnectTableCooldownTimeAttack
	{
		get
		{
			return connectTableCooldownTimeAttack;
		}

		set
		{
			connectTableCooldownTimeAttack = value;
		}
	}

	public Character Character
	{
		get
		{
			return character;
		}

		set
		{
			character = value;
		}
	}

	public AnimationController AnimationCharacter
	{
		get
		{
			return animationCharacter;
		}

		set
		{
			animationCharacter = value;
		}
	}

	public SpineEventHandler CharacterEventHandler
	{
		get
		{
			return characterEventHandler;
		}

		set
		{
			characterEventHandler = value;
		}
	}

	public Health Health
	{
		get
		{
			return health;
		}

		set
		{
			health = value;
		}
	}

	public HealthBar HealthBar
	{
		get
		{
			return healthBar;
		}

		set
		{
			healthBar = value;
		}
	}

	public ImpactEffectController ImpactEffect
	{
		get
		{
			return impactEffect;
		}

		set
		{
			impactEffect = value;
		}
	}


	private bool isFirstAttack = false;
	private bool isCanAttack = false;
	private IConnectableObservable<int> connectTableCooldownTimeAttack;
	/// <summary>
	/// Current targets. An empty list makes the attack component skip damage and makes OnBullet
	/// switch to Moving.
	/// </summary>
	public List<Transform> MultipleTargets = new List<Transform>();
	private Character character;         // The characters's persistent properties from one state to another
	private AnimationController animationCharacter;     // The animtor associated to this character
	private SpineEventHandler characterEventHandler;
	private Health health;
	private HealthBar healthBar;
	private ImpactEffectController impactEffect;
	/// <summary>
	/// Fractional part of CountDown, e.g. 2.75 gives 0.75. It is waited out after the integer
	/// countdown completes.
	/// </summary>
	private float thetaCooldown;
	private DisposeEnemyData enemyCooldownTimeAttack = new DisposeEnemyData();

	/// <summary>
	/// Assumes Character and its Data exist, since both are used without checks.
	/// </summary>
	public virtual void Initial()
	{

		Character = GetComponent<Character>();
		AnimationCharacter = GetComponent<AnimationController>();
		CharacterEventHandler = GetComponent<SpineEventHandler>();
		Health = GetComponent<Health>();
		HealthBar = GetComponent<HealthBar>();
		ImpactEffect = GetComponent<ImpactEffectController>();
		movingControllerCharacter = GetComponent<MovingControllerCharacter>();
		attackControllerCharacter = GetComponent<AttackControllerCharacter>();
		idleControllerCharacter = GetComponent<IdleControllerCharacter>();
		deathControllerCharacter = GetComponent<DeathControllerCharacter>();
		this.Character.InitCharacterEffect();

		if (health != null)
		{
			health.Initialization();
			if (!health.IsTower)
			{
				health.HealthBar.Initiation();
				health.HealthBar._progressBar?.Initiation();
			}
		}

		// Characters whose IdEnemy is not in the spell collection start in the Summon state and
		// play the summon animation.
		if (!UltiGenerics.ExistInSpellCollection((int)Character.Data.IdEnemy))
		{
			ChangeStateCharacter(CharacterConditions.Summon, null);
		}

		thetaCooldown = Character.Data.CountDown - (int)Character.Data.CountDown;
		// Connecting and at once disposing the returned connection leaves any earlier countdown
		// disconnected before the flags are reset.
		ConnectTableCooldownTimeAttack?.Connect().Dispose();
		EnemyCooldownTimeAttack.Clear();
		IsFirstAttack = false;
		IsCanAttack = true;
		IsInit = true;
	}

	public virtual void AnimationAttack()
	{
		if (StaticDatagame.IsPause || StateEquals(CharacterConditions.Dead) ||
		StateEquals(CharacterConditions.Frozen))
		{
			return;
		}
		this.AnimationCharacter.PlayAttack();
	}

	public virtual void Move(AiEnemyController aiEnemy)
	{
		this.movingControllerCharacter.OnMove(aiEnemy);
	}

	public void AnimationMove()
	{
		this.AnimationCharacter.PlayMove();
	}

	public void AnimationIdle()
	{
		this.AnimationCharacter.PlayIdle();
	}

	public virtual void AnimationDeath()
	{
		this.AnimationCharacter.PlayDeath(true);
	}

	public void AnimationSummon()
	{
		this.AnimationCharacter.PlaySummon();
	}

	/// <summary>
	/// Order is animation, then the data state, then the optional callback. States without a case
	/// in ChangeAnimationFollowState, such as Frozen, change the data state without any animation.
	/// </summary>
	public virtual void ChangeStateCharacter(CharacterConditions characterState, System.Action action = null, bool isPlayAnimation = true)
	{
		if (isPlayAnimation)
		{
			this.ChangeAnimationFollowState(characterState);
		}
		this.Character.Data.State.ChangeState(characterState);
		if (action != null)
		{
			action();
		}
	}

	void ChangeAnimationFollowState(CharacterConditions state)
	{
		switch (state)
		{
			case CharacterConditions.Summon:
				AnimationSummon();
				break;

			case CharacterConditions.Idle:
				AnimationIdle();
				break;

			case CharacterConditions.Moving:
				AnimationMove();
				break;

			case CharacterConditions.Attack:
				AnimationAttack();
				break;

			case CharacterConditions.Dead:
				AnimationDeath();
				break;
		}
	}

	/// <summary>
	/// The null-conditional chain makes this false when Character or its Data is missing.
	/// </summary>
	public bool StateEquals(CharacterConditions characterState)
	{
		return this.Character?.Data?.State.CurrentState == characterState;
	}

	public bool StatePreviousEquals(CharacterConditions characterState)
	{
		return this.Character.Data.State.PreviousState == characterState;
	}

	/// <summary>
	/// The first call returns true whatever IsCanAttack holds and flips IsFirstAttack; later calls
	/// return IsCanAttack.
	/// </summary>
	protected bool IsAvaiableAttack()
	{
		if (!this.IsFirstAttack)
		{
			this.IsFirstAttack = true;
			return true;
		}
		return this.IsCanAttack;
	}

	/// <summary>
	/// Entries already in targets are kept and sorted with the new ones by x, with ties broken by
	/// GenID; every target needs a Character component. A Player-kind attacker keeps the smallest
	/// x, the closest of the enemies on its right. Any other kind keeps the largest x. For example,
	/// candidates at x 2, 5 and 7 leave 2 for a Player and 7 otherwise.
	/// </summary>
	protected virtual void GetTarget(IECharacterLand[] characterTargetAttacks, ref List<Transform> targets, KindOfEnemy kindOfEnemy)
	{
		this.GetMultipleTargets(characterTargetAttacks, ref targets, kindOfEnemy);

		targets = targets
		 .Select(thing => thing)
		 .OrderBy(x => x.position.x)
		 .ThenBy(y => y.GetComponent<Character>().GenID)
		 .ToList();

		if (targets.Count == 0)
		{
			return;
		}
		Transform transform = null;

		if (KindOfEnemy.Player == kindOfEnemy)
		{
			transform = targets.First();
			targets.Clear();
			targets.Add(transform);
		}
		else
		{
			transform = targets.Last();
			targets.Clear();
			targets.Add(transform);
		}
	}

	/// <summary>
	/// Kinds other than Enemy and Player leave targets unchanged.
	/// </summary>
	protected virtual void GetMultipleTargets(IECharacterLand[] characterTargetAttacks, ref List<Transform> targets, KindOfEnemy kindOfEnemy)
	{
		switch (kindOfEnemy)
		{
			case KindOfEnemy.Enemy:
				FindingTargetEnemy(ref targets, characterTargetAttacks);
				break;

			case KindOfEnemy.Player:
				FindingTargetPlayer(ref targets, characterTargetAttacks);
				break;
		}
	}

	/// <summary>
	/// Subscribing before Connect ensures no tick is missed; each tick stores the remaining value.
	/// On completion it waits thetaCooldown, then sets IsCanAttack, drops the subscription and
	/// disconnects. For example, CountDown 2.5 runs a countdown of 2 followed by 0.5 seconds. AddTo
	/// ends the subscription when this object is destroyed.
	/// </summary>
	public void StartScheduleCooldownTimeAttack(int cooldown)
	{
		ConnectTableCooldownTimeAttack = UltiGenerics.CreateCountDownObservable(cooldown).Publish();
		EnemyCooldownTimeAttack.CooldownObservable = ConnectTableCooldownTimeAttack;
		EnemyCooldownTimeAttack.DisposableEnemy = EnemyCooldownTimeAttack.CooldownObservable.Subscribe((a) =>
		 {
			 EnemyCooldownTimeAttack.CurrentCooldown = a;
		 }, () =>
		  {
			  Timing.CallDelayed(thetaCooldown, () =>
			   {
				   IsCanAttack = true;
				   EnemyCooldownTimeAttack.DisposableEnemy.Dispose();
				   ConnectTableCooldownTimeAttack.Connect().Dispose();
			   }, this.gameObject);
		  })
		 .AddTo(this.gameObject);
		ConnectTableCooldownTimeAttack.Connect();
	}

	/// <summary>
	/// Restarts from the last recorded value, truncated to int; thetaCooldown is waited out again
	/// on completion.
	/// </summary>
	public void StartScheduleCooldownTimeAttack()
	{
		StartScheduleCooldownTimeAttack((int)EnemyCooldownTimeAttack.CurrentCooldown);
	}
	/// <summary>
	/// Stops the countdown without setting IsCanAttack. The character stays unable to attack until
	/// ResetAttack, Initial or a new cooldown restores it.
	/// </summary>
	public void DisposeCooldownObservable()
	{
		EnemyCooldownTimeAttack?.DisposableEnemy?.Dispose();
		ConnectTableCooldownTimeAttack?.Connect().Dispose();
		EnemyCooldownTimeAttack?.Clear();
	}

	/// <summary>
	/// Enemy-kind characters look left. A player is taken when its x lies between own x minus
	/// RangeAttack and own x minus 0.1, e.g. 7 to 9.9 for own x 10 and range 3. ExistInList keeps
	/// duplicates out.
	/// </summary>
	protected void FindingTargetEnemy(ref List<Transform> targets, IECharacterLand[] characterTargetAttacks)
	{
		foreach (var fieldTarget in characterTargetAttacks)
		{
			foreach (var player in Singleton<Gamemanager>.Instance.PlayerDataPosition[fieldTarget])
			{
				if (!UltiGenerics.ExistInList(player, targets) && player.position.x >=
					this.transform.position.x - this.Character.Data.RangeAttack && player.transform.position.x <= this.transform.position.x - 0.1f)
				{
					targets.Add(player);
				}
			}
		}
	}

	/// <summary>
	/// Player-kind characters look right, between own x plus 0.1 and own x plus RangeAttack.
	/// </summary>
	protected void FindingTargetPlayer(ref List<Transform> targets, IECharacterLand[] characterTargetAttacks)
	{
		foreach (var fieldTarget in characterTargetAttacks)
		{
			foreach (var enemy in Singleton<Gamemanager>.Instance.EnemyDataPosition[fieldTarget])
			{
				if (!UltiGenerics.ExistInList(enemy, targets) && enemy.transform.position.x <=
					this.transform.position.x + this.Character.Data.RangeAttack && enemy.transform.position.x >= this.transform.position.x + 0.1f)
				{
					targets.Add(enemy);
				}
			}
		}
	}
	public void ResetAttack()
	{
		IsCanAttack = true;
		IsFirstAttack = false;
	}

	#region EventHandler
	/// <summary>
	/// message.Data must be the attacker's Character, as ImpactDamage sends it. A listed spell
	/// attacking an object tagged Tower deals AttackDamge times damageMutiple times the level
	/// table's second property percentage, e.g. 100 * 1 * 50 / 100 = 50. Otherwise the product is
	/// truncated, e.g. 45 * 1.5 = 67.5 deals 67.
	/// </summary>
	public void OnDamage(IMessage message)
	{
		Character fromEnemy = message.Data as Character;

		if (UltiGenerics.ExistInList((int)fromEnemy.Data.IdEnemy, StaticDatagame.SpellCardDamageTower) && this.gameObject.tag == "Tower")
		{
			this.Health.Damage((int)((float)fromEnemy.Data.AttackDamge * fromEnemy.damageMutiple *
						Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[(int)fromEnemy.Data.IdEnemy][(int)fromEnemy.Data.EnemyLevel - 1].properties[1].value / 100f), false);
		}
		else
		{
			this.Health.Damage((int)((float)fromEnemy.Data.AttackDamge * fromEnemy.damageMutiple), false);
		}

		this.Character.ActiveSkill(true);

	}
	public void OnFrozen(IMessage message)
	{
		// The message data must be a boxed float, or this cast throws.
		float time = (float)message.Data;
		this.Character.CharacterEffectReceiver.Frozen(time);
	}
	public void OnHealing(IMessage message)
	{
		// Only the first two array elements are used; the array needs at least two.
		float[] value = message.Data as float[];
		this.Character.CharacterEffectReceiver.Healing(value[0], value[1]);
	}

	public void OnBerserk(IMessage message)
	{
		float[] value = message.Data as float[];
		this.Character.CharacterEffectReceiver.Berserk(value[0], value[1], true);
	}
	#endregion
}
