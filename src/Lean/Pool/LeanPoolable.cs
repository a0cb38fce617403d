/*
 * Resets a pooled object's enemy state and animation when it leaves play and restarts it when it
 * comes back. DeSpawn clears the enemy's effect display, stops its update coroutine, resets health
 * bar and init flags, then sets a pose animation chosen by enemy type. SpawnReInit waits until the
 * character's IsInitData flag, which DeSpawn clears, is true again before restarting the enemy AI.
 * DeSpawnSpell only reinitializes the skeleton and plays the attack animation.
 */
using System;
using MEC;
using NaughtyAttributes;
using UniRx.Async;
using UnityEngine;
using UnityEngine.Events;
using Object = System.Object;

namespace Lean.Pool
{
	public class LeanPoolable : MonoBehaviour
	{
		[ShowIf(nameof(IsNotSpell))]
		[BoxGroup("")] [SerializeField]
		private AiEnemyController AiEnemy;
		[BoxGroup("")] [SerializeField]
		private AnimationController AnimationCharacter;
		[ShowIf(nameof(IsNotSpell))]
		[BoxGroup("")] [SerializeField] private LeanIdentifiExecutable LeanPoolIdentifi;
		public UnityEvent OnSpawn;
		public UnityEvent OnDespawn;
		/// <summary>
		/// Defaults to true; when false, DeSpawn and SpawnReInit skip all enemy handling and the
		/// inspector hides AiEnemy and LeanPoolIdentifi.
		/// </summary>
		[SerializeField] private bool isNotSpell = true;
		protected bool IsNotSpell()
		{
			return isNotSpell;
		}
		public void DeSpawn()
		{
			if (this.IsNotSpell() && this.LeanPoolIdentifi.IsCollectDespawn)
			{
				// A missing enemy or character ends the reset early, so nothing below runs,
				// including the skeleton reinitialize.
				if (this.AiEnemy == null ||this.AiEnemy.Character == null)
				{
					return;
				}

				// Any exception while clearing the effect display children is swallowed, so the
				// rest of the reset still runs.
				try
				{
					UltiGenerics.RemoveChildOfTransform(this.AiEnemy.Character.CharacterUI.DisplayEffectRecive.transform);
				}
				catch (Exception)
				{

				}


				AiEnemy.IsInit = false;
				Timing.KillCoroutines(AiEnemy.handleUpdate);
				AiEnemy.HealthBar._progressBar.ResetHealthBarProgress();
				AiEnemy.HealthBar._progressBar.IsInit = false;
				AiEnemy.Character.IsInitData = false;
				AiEnemy.Health.HideHealthBar();
				var controllerCharacter = AiEnemy.GetDeathController();
				if (controllerCharacter != null)
				{
					controllerCharacter.IsPlaySfxDead = false;
				}
				
				// IdEnemy is cast through int to choose the pose; the default case falls back to
				// idle when no summon animation exists.
				switch ((TypeEnemy)(int) this.AiEnemy.Character.Data.IdEnemy)
				{
					case TypeEnemy.EnemyExplosion:
						this.AnimationCharacter.SkeletonCharacter.loop = true;
						this.AnimationCharacter.PlayAnimationWithName(this.AnimationCharacter.MoveName);
						this.AiEnemy.GetAttackController().SideEffect.SetActive(true);
						break;
					case TypeEnemy.EnemyBossClone:
						this.AnimationCharacter.PlayAnimationWithName(this.AnimationCharacter.MoveName);
						break;
					default:
						if (this.AnimationCharacter.CheckExistAniamtion(this.AnimationCharacter.SummonName))
						{
							this.AnimationCharacter.PlayAnimationWithName(this.AnimationCharacter.SummonName, false);
						}
						else
						{
							this.AnimationCharacter.PlayAnimationWithName(this.AnimationCharacter.IdleName);
						}
						
						break;
				}
				this.AnimationCharacter.SkeletonCharacter.Initialize(true);
			}
		}

		public async void SpawnReInit()
		{
			// A null Character counts as not ready, so the wait keeps polling instead of throwing.
			await UniTask.WaitUntil(()=>AiEnemy.Character?.IsInitData ?? false);
			if (this.IsNotSpell() && LeanPoolIdentifi.IsCollectDespawn)
				AiEnemy.Start();
			
		}
		public void DeSpawnSpell()
		{
			this.AnimationCharacter.SkeletonCharacter.Initialize(true);
			this.AnimationCharacter.PlayAttack();
		}
	}
}
