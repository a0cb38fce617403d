/*
 * Runs one character's attack cycle for an AiEnemyController through a series of callbacks.
 * OnStartAttack enters the Attack state and blocks new attacks. OnDamage, OnBullet or OnSummon
 * then deliver the hit. OnEndAttack starts the cooldown and returns the character to Idle.
 * Inspector flags choose which optional parts run: bullets, summons, an attack particle, a side
 * effect spawned into the level's long-life effect container, impact effects on targets, and
 * screen shakes. Most delayed work is scheduled with MEC Timing and tied to this game object.
 */
using System;
using System.Linq;
using com.ootii.Messages;
using MEC;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;
using static EnemyStates;

public class AttackControllerCharacter : CharaterAbility
{
	/// <summary>
	/// When true, OnBullet spawns Bullet at BulletPosition. If BulletPosition is unset, OnBullet
	/// does nothing.
	/// </summary>
	public bool IsAttackByBullet = false;
	[ShowIf("IsAttackByBullet")]
	public Transform BulletPosition;
	[ShowIf("IsAttackByBullet")]
	public GameObject Bullet;
	/// <summary>
	/// When true, OnSummon requests units of IdSummon near SummonPosition. If SummonPosition is
	/// unset, OnSummon does nothing.
	/// </summary>
	public bool IsAttackBySummon = false;
	[ShowIf("IsAttackBySummon")]
	public Transform SummonPosition;
	[ShowIf("IsAttackBySummon")]
	public int IdSummon;
	[ShowIf("IsAttackBySummon")]
	public int numberSummon = 2;
	[ShowIf("IsAttackBySummon")]
	public float timeDelaySummon = 0.6f;

	[BoxGroup("Attack Effect")]
	public bool HasAttackEffect = false;

	[BoxGroup("Attack Effect"), ShowIf("HasAttackEffect")]
	public ParticleSystem ObjectEffectAttack;

	[BoxGroup("Attack Effect"), ShowIf("HasAttackEffect")]
	public float DelayActiveEffect;

	[BoxGroup("Attack Effect"), ShowIf("HasAttackEffect")]
	public float DelayHideEffect;

	[BoxGroup("Attack Effect"), ShowIf("HasAttackEffect")]
	public bool HideEffectWhenOnDamage;

	[BoxGroup("Side Effect")]
	public bool HasSideEffect = false;

	[BoxGroup("Side Effect"), ShowIf("HasSideEffect")]
	public GameObject SideEffect;

	[BoxGroup("Side Effect"), ShowIf("HasSideEffect")]
	public float DelayActiveSideEffect;

	[BoxGroup("Side Effect"), ShowIf("HasSideEffect")]
	public Transform SideEffectPosition;


	[BoxGroup("Impact Effect")]
	public bool HasImpactEffect = false;

	[BoxGroup("Impact Effect"), ShowIf("HasImpactEffect")]
	public ImpactEffect ImpactPrefab;

	[BoxGroup("Impact Effect"), ShowIf("HasImpactEffect")]
	public float DelayActiveImpact;

	public CoroutineHandle HandleScheduleStartCooldown;
	/// <summary>
	/// Set false by OnStartAttack and true once OnEndAttack starts the cooldown.
	/// </summary>
	private bool isStartCheduleCooldown;
	/// <summary>
	/// The flags pick one shake moment, always after durationDelayShake. With neither sub-flag set,
	/// the shake comes at attack start. With only isShakeOnDamage it comes on damage, and with only
	/// isShakeOnBullet it comes on firing. With both sub-flags set, no shake fires.
	/// </summary>
	public bool isShakeOnAttack;
	[ShowIf("isShakeOnAttack")]
	public bool isShakeOnDamage;
	[ShowIf("isShakeOnAttack")]
	public bool isShakeOnBullet;
	[ShowIf("isShakeOnAttack")]
	public float durationDelayShake;
	[ShowIf("isShakeOnAttack")]
	public KindShake kindShake;

	public bool IsStartCheduleCooldown
	{
		get
		{
			return isStartCheduleCooldown;
		}

		set
		{
			isStartCheduleCooldown = value;
		}
	}

	#region Enemy
	/// <summary>
	/// Skipped while paused or while the character is Dead or Frozen. The false argument changes
	/// the state without calling the attack animation. Clearing IsCanAttack blocks a new attack
	/// until something sets it back, such as the cooldown started in OnEndAttack.
	/// </summary>
	public virtual void OnStartAttack(AiEnemyController aiEnemy)
	{
		if (StaticDatagame.IsPause)
		{
			return;
		}

		if (aiEnemy.StateEquals(CharacterConditions.Dead) || aiEnemy.StateEquals(CharacterConditions.Frozen))
		{
			return;
		}

		aiEnemy.Character.countAttack++;
		aiEnemy.ChangeStateCharacter(CharacterConditions.Attack, null, false);
		aiEnemy.HealthBar.HideHeathBar();
		aiEnemy.ImpactEffect.IsDisplayEffectHit = false;
		IsStartCheduleCooldown = false;
		aiEnemy.IsCanAttack = false;
		this.PlayAbilitySfx();
		if (isShakeOnAttack && !isShakeOnDamage && !isShakeOnBullet)
		{
			Timing.CallDelayed(durationDelayShake, () =>
				{
					Singleton<GuiLevelController>.Instance.Shake(kindShake);
				},
				this.gameObject);
		}


		if (ObjectEffectAttack != null && this.HasAttackEffect)
		{
			Timing.CallDelayed(DelayActiveEffect, () =>
				{
					this.ObjectEffectAttack.gameObject.SetActive(true);
				},
				this.gameObject);
		}


	}

	/// <summary>
	/// The shake check runs even when there are no targets. With an empty MultipleTargets list, the
	/// effects and damage below are skipped.
	/// </summary>
	public virtual void OnDamage(AiEnemyController aiEnemy)
	{

		if (isShakeOnAttack && isShakeOnDamage && !isShakeOnBullet)
		{
			Timing.CallDelayed(durationDelayShake, () =>
			{
				Singleton<GuiLevelController>.Instance.Shake(kindShake);

			}, this.gameObject);
		}
		if (aiEnemy.MultipleTargets.Count <= 0)
		{
			return;
		}

		ObjectEffectCreate();
		SideEffectCreate(aiEnemy);
		ImpactDamage(aiEnemy);
	}

	/// <summary>
	/// Only schedules the attack effect to be hidden; it creates nothing.
	/// </summary>
	public void ObjectEffectCreate()
	{
		if (ObjectEffectAttack != null && this.HideEffectWhenOnDamage && this.HasAttackEffect)
		{
			Timing.CallDelayed(DelayHideEffect, () =>
			   {
				   this.ObjectEffectAttack.gameObject.SetActive(false);
			   }, this.gameObject);
		}
	}
	/// <summary>
	/// MultipleTargets is read when the delay fires, not when damage was dealt. If reading it
	/// throws, the effect keeps the prefab's own local position. The instance is destroyed after
	/// duration plus the maximum start lifetime, e.g. 1 + 0.5 = 1.5 seconds.
	/// </summary>
	public void SideEffectCreate(AiEnemyController aiEnemy)
	{
		if (SideEffect != null && this.HasSideEffect)
		{
			Timing.CallDelayed(DelayActiveSideEffect, () =>
			   {
				   var sideEffect = Instantiate(SideEffect,
				   Singleton<GuiLevelController>.Instance.EffectLongLifeTime, false);

				   if (this.SideEffectPosition != null)
				   {
					   sideEffect.transform.localPosition = SideEffectPosition.position;
				   }
				   else
				   {
					   try
					   {
						   if (aiEnemy.MultipleTargets.Count > 0)
						   {
							   sideEffect.transform.localPosition = aiEnemy.MultipleTargets[0].transform.position;
						   }
					   }
					   catch (Exception)
					   {

					   }

				   }
				   // The SideEffect prefab needs a ParticleSystem on its root, or this lookup
				   // yields nothing to read the lifetime from.
				   ParticleSystem effect = sideEffect.GetComponent<ParticleSystem>();
				   Timing.CallDelayed(effect.main.duration + effect.main.startLifetime.constantMax, () =>
				   {
					   Destroy(sideEffect);
				   }, sideEffect);
			   }, this.gameObject);
		}
	}

	/// <summary>
	/// Each target first plays ImpactPrefab through its own ImpactEffectController, then
	/// immediately receives an OnDamage message carrying the attacker's Character. Any exception
	/// ends the loop silently, so later targets are not hit and ActiveSkill(false) is skipped.
	/// </summary>
	public virtual void ImpactDamage(AiEnemyController aiEnemy)
	{
		try
		{
			for (int i = 0; i < aiEnemy.MultipleTargets.Count; i++)
			{
				if (HasImpactEffect && ImpactPrefab != null)
				{
					var impactEffect = aiEnemy.MultipleTargets[i].GetComponent<ImpactEffectController>();
					impactEffect.Initialize(ImpactPrefab);
					impactEffect.Get(Vector3.zero, false);
				}

				MessageDispatcher.SendMessage(this.gameObject,
				aiEnemy.MultipleTargets[i].gameObject,
				EventID.OnDamage.ToString(),
				aiEnemy.Character, EnumMessageDelay.IMMEDIATE);

			}

			aiEnemy.Character.ActiveSkill(false);
		}
		catch (Exception)
		{


		}
	}

	/// <summary>
	/// The effect is hidden before the pause and death checks, so it is hidden even when the
	/// cooldown is not started. Only the integer part of CountDown is passed, e.g. 2.5 becomes 2.
	/// </summary>
	public virtual void OnEndAttack(AiEnemyController aiEnemy)
	{
		if (ObjectEffectAttack != null && !this.HideEffectWhenOnDamage && this.HasAttackEffect)
		{
			this.ObjectEffectAttack.gameObject.SetActive(false);
		}

		if (StaticDatagame.IsPause)
		{
			return;
		}
		if (aiEnemy.StateEquals(CharacterConditions.Dead) || aiEnemy.StateEquals(CharacterConditions.Frozen))
		{
			return;
		}
		this.IsStartCheduleCooldown = true;
		aiEnemy.StartScheduleCooldownTimeAttack((int)aiEnemy.Character.Data.CountDown);
		aiEnemy.ChangeStateCharacter(CharacterConditions.Idle, null);




	}

	/// <summary>
	/// With no targets, the character switches to Moving instead of firing. A character facing Left
	/// spawns the bullet unrotated; any other direction turns it 180 degrees about the y axis.
	/// </summary>
	public virtual void OnBullet(AiEnemyController aiEnemy)
	{
		if (StaticDatagame.IsPause)
		{
			return;
		}
		if (!this.IsAttackByBullet || !this.BulletPosition)
		{
			return;
		}
		if (aiEnemy.StateEquals(CharacterConditions.Dead) || aiEnemy.StateEquals(CharacterConditions.Frozen))
		{
			return;
		}
		if (aiEnemy.MultipleTargets.Count == 0)
		{
			aiEnemy.ChangeStateCharacter(CharacterConditions.Moving, null);
			return;
		}
		if (this.Bullet != null)
		{
			GameObject timeBullet = null;

			if (aiEnemy.Character.Data.Direction == MovingDirection.Left)
			{
				timeBullet = Instantiate(this.Bullet, BulletPosition.position, Quaternion.identity);
			}
			else
			{
				timeBullet = Instantiate(this.Bullet, BulletPosition.position, Quaternion.Euler(0, 180f, 0));
			}
			if (isShakeOnAttack && !isShakeOnDamage && isShakeOnBullet)
			{
				Timing.CallDelayed(durationDelayShake, () =>
					{
						Singleton<GuiLevelController>.Instance.Shake(kindShake);
					},
				this.gameObject);
			}
			timeBullet?.GetComponent<BulletController>().Fire(aiEnemy);

		}
	}

	/// <summary>
	/// For an Enemy-kind character, x is the summon offset minus its own x, e.g. own 3 and offset 1
	/// give -2. For other kinds the two are added, giving 4. y and z come from its own local
	/// position. The periodic call is not tied to this game object, unlike the delayed calls above.
	/// </summary>
	public virtual void OnSummon(AiEnemyController aiEnemy)
	{

		if (StaticDatagame.IsPause)
		{
			return;
		}
		if (!this.IsAttackBySummon || !this.SummonPosition)
		{
			return;
		}
		if (aiEnemy.StateEquals(CharacterConditions.Dead) || aiEnemy.StateEquals(CharacterConditions.Frozen))
		{
			return;
		}

		Vector3 posTemp = Vector3.zero;
		if (aiEnemy.Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
		{
			posTemp = new Vector3(
				((transform.localPosition.x - SummonPosition.localPosition.x) * -1),
				transform.localPosition.y,
				transform.localPosition.z);
		}
		else
		{
			posTemp = new Vector3(
				(transform.localPosition.x + SummonPosition.localPosition.x),
				transform.localPosition.y,
				transform.localPosition.z);
		}
		GamePlayDataController.Instance.RequestSummonUnit(IdSummon,
		posTemp,
		aiEnemy.Character.Data.KindOfEnemy,
		(int)aiEnemy.Character.Data.EnemyLevel,
		aiEnemy.Character.GenID);

		Timing.CallPeriodically((numberSummon - 1) * timeDelaySummon, timeDelaySummon, () =>
		{
			GamePlayDataController.Instance.RequestSummonUnit(IdSummon,
		posTemp,
		aiEnemy.Character.Data.KindOfEnemy,
		(int)aiEnemy.Character.Data.EnemyLevel,
		aiEnemy.Character.GenID);
		}, (Action)null);
	}

	public void SetActiveObjectEffect(bool active)
	{
		if (ObjectEffectAttack != null && this.HasAttackEffect)
		{
			this.ObjectEffectAttack.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Empty hook that subclasses can override.
	/// </summary>
	public virtual void UnPause(AiEnemyController aiEnemy)
	{

	}

	#endregion
}
