/*
 * Runs the battle's clocks as published UniRx countdowns: the match timer, the wait until double
 * energy, an overtime counter and per-enemy reload cooldowns. Each is built with Publish and
 * subscribed so every tick is copied into a field, then started with Connect; its completion
 * handler disposes its own subscription and connection. The parameterless Start overloads resume
 * from those stored values. When double energy begins, remaining enemy cooldowns above one second
 * restart at half length; when the match timer ends, the result is requested and the battle
 * disposed. In arena play a pause saves the clock time, and resuming subtracts the elapsed seconds
 * and credits them as energy and cooldown progress.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using MEC;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
using ELRERIA;
namespace Minevik.Battle
{
	public class TimerBattleController : MonoBehaviour
	{
		IDisposable disposableTimerDoubleEnergy = null;
		IConnectableObservable<int> connectableDoubleEnergy = null;
		/// <summary>
		/// Not created here; it must be assigned before any enemy cooldown completes, because the
		/// completion handlers write false into it by enemy id.
		/// </summary>
		public Dictionary<int, bool> StatusCooldownCardEnemys;
		/// <summary>
		/// One record per enemy id; the reload methods index it directly, so an id must be added
		/// before its cooldown is started or resumed.
		/// </summary>
		public Dictionary<int, DisposeEnemyData> disposableCooldownEnemy = new Dictionary<int, DisposeEnemyData>();
		/// <summary>
		/// Latest published reload countdown per enemy id, kept so DisposableAll can disconnect
		/// each one.
		/// </summary>
		public Dictionary<int, IConnectableObservable<int>> connectableTimeReloadEnemy = new Dictionary<int, IConnectableObservable<int>>();
		ObscuredInt currentTimeDoubleEnergy = 0;
		ObscuredInt currentTimeBattle = 0;
		ObscuredLong currentTimeOverTime = 0;
		IDisposable disposableTimeBattle = null;
		IDisposable disposableOverTime = null;
		IConnectableObservable<int> connectableTimeBattle = null;
		IConnectableObservable<long> connectableTimeOverTime = null;
		/// <summary>
		/// Seconds left at which the large countdown text and the ten-count sound begin.
		/// </summary>
		float timeStartCountdown = 10f;
		public IObservable<int> DoubleEnergyTimeCountDownObservable { get; private set; }
		public IObservable<int> BattleTimeCountDownObservable { get; private set; }
		public IObservable<int> GameOverTimeCountDownObservable { get; private set; }
		public IObservable<int> Time { get; private set; }
		public IObservable<long> OverTimeCountDownObservable { get; private set; }
		public int CurrentTimeDoubleEnergy
		{
			get => currentTimeDoubleEnergy;
			set => currentTimeDoubleEnergy = value;
		}
		public int CurrentTimeBattle
		{
			get => currentTimeBattle;
			set => currentTimeBattle = value;
		}
		public long CurrentTimeOverTime
		{
			get => currentTimeOverTime;
			set => currentTimeOverTime = value;
		}
		/// <summary>
		/// Set once the ten-count sound starts, so later ticks under the threshold don't play it
		/// again.
		/// </summary>
		bool checkTenCountDownTime;
		bool isForceStopSoundCountDown = false;
		public bool IsForceStopSoundCountDown
		{
			get => isForceStopSoundCountDown;
			set => isForceStopSoundCountDown = value;
		}
		/// <summary>
        /// ReStart Time DoubleEnergy, part of System Restart Timer
        /// </summary>
		public void StartScheduleTimeDoubleEnergy(int timeStartDoubleEnergy)
		{
			// Publish defers the countdown until Connect at the end of the method, so the
			// subscription is attached before the first value.
			connectableDoubleEnergy = UltiGenerics.CreateCountDownObservable(timeStartDoubleEnergy).Publish();
			DoubleEnergyTimeCountDownObservable = connectableDoubleEnergy;
			disposableTimerDoubleEnergy = DoubleEnergyTimeCountDownObservable.Subscribe((a) =>
			{
				CurrentTimeDoubleEnergy = a;
			}, () =>
			{
				var audio = Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.AudioNotificationDoubleEnergy;
				Singleton<SoundManager>.Instance.PlaySoundEffect(audio.Name, _volume: audio.Volume, _delay: audio.TimeDelay);
				StaticDatagame.SetScaleTime(1 * Singleton<Gamemanager>.Instance.ConstantValue.coeffic_time_scale_double_energy);
				// Each running cooldown above one second is replaced by a countdown of half its
				// remaining time, truncated: 9 becomes 4 and 3 becomes 1. Cooldowns of one second
				// or less keep their current countdown.
				foreach (var key in disposableCooldownEnemy.Keys)
				{
					if (disposableCooldownEnemy[key].DisposableEnemy != null && disposableCooldownEnemy[key].CurrentCooldown > 1f)
					{
						disposableCooldownEnemy[key].DisposableEnemy.Dispose();
						var newCdConnectObservable = UltiGenerics.CreateCountDownObservable((int)(disposableCooldownEnemy[key].CurrentCooldown / 2f)).Publish();
						disposableCooldownEnemy[key].CooldownObservable = newCdConnectObservable;
						disposableCooldownEnemy[key].DisposableEnemy = disposableCooldownEnemy[key].CooldownObservable.Subscribe(_t =>
						{
							disposableCooldownEnemy[key].CurrentCooldown = _t;
						}, () =>
						{
							StatusCooldownCardEnemys[key] = false;
				            disposableCooldownEnemy[key].DisposableEnemy.Dispose();
							newCdConnectObservable.Connect().Dispose();
						});
						
						newCdConnectObservable.Connect();
					}
				}
				Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.CancleScheduleCurrentCountdown();
				Singleton<SoundManager>.Instance.PlayBackgroundMusic(SoundNameBGM.Gameplay_BGM_X2);
				Singleton<GuiLevelController>.Instance.DoubleEnergyIcon.SetActive(true);
				// The double-energy timer acts once: its subscription and connection are released
				// after the switch.
				disposableTimerDoubleEnergy.Dispose();
				connectableDoubleEnergy.Connect().Dispose();
			}).AddTo(this.gameObject);
			connectableDoubleEnergy.Connect();
		}
		/// <summary>
        /// Resume Time DoubleEnergy with the remaining time
        /// </summary>
		public void StartScheduleTimeDoubleEnergy()
		{
			// Zero means the double-energy countdown finished or never started, so nothing is
			// scheduled.
			if (CurrentTimeDoubleEnergy > 0)
			{
				StartScheduleTimeDoubleEnergy(CurrentTimeDoubleEnergy);
			}
		}
		/// <summary>
        /// Resume Over Time with the remaining time
        /// </summary>
		public void StartScheduleTimeOverTime()
		{
			if (CurrentTimeOverTime > 0)
			{
					// The stored long is cast to int for the starting overload.
					StartScheduleTimeOverTime((int)CurrentTimeOverTime);
			}
		}
		/// <summary>
        /// Start Over Time
        /// </summary>
		public void StartScheduleTimeOverTime(int timeOverTime)
		{
			var playerTower = Singleton<Gamemanager>.Instance.GetTowerTranform(KindOfEnemy.Player).GetComponent<Character>();
			var enemyTower = Singleton<Gamemanager>.Instance.GetTowerTranform(KindOfEnemy.Enemy).GetComponent<Character>();
			// Unlike the others this sequence carries long values, copied into CurrentTimeOverTime
			// on each tick so it can be resumed.
			connectableTimeOverTime = UltiGenerics.CreateIntervalCountTimeObservable(timeOverTime).Publish();
			OverTimeCountDownObservable = connectableTimeOverTime;
			disposableOverTime = OverTimeCountDownObservable.Subscribe(_t =>
			{
				this.CurrentTimeOverTime = _t;
			}, () =>
			{
				Singleton<GuiLevelController>.Instance.StatusNotification?.gameObject.SetActive(false);
				disposableOverTime.Dispose();
				connectableTimeOverTime.Connect().Dispose();
			});
			connectableTimeOverTime.Connect();
		}
		/// <summary>
		/// Start Time Battle countdown
		/// </summary>
		public void StartScheduleTimeBattle(int timeBattle)
		{
			// Only the previous subscription is dropped here; OnApplicationPause also disconnects
			// the old connectable before calling this.
			disposableTimeBattle?.Dispose();
			connectableTimeBattle = UltiGenerics.CreateCountDownObservable(timeBattle).Publish();
			BattleTimeCountDownObservable = connectableTimeBattle;
			var timeContdownAniamtion = Singleton<GuiLevelController>.Instance.TimeCountdown.GetComponent<DOTweenAnimation>();
			disposableTimeBattle = BattleTimeCountDownObservable.Subscribe((a) =>
			{
				CurrentTimeBattle = a;
				Singleton<GuiLevelController>.Instance.TimeBattleText.text = a.ConvertToTime();
				// The int tick is compared with the float threshold, so with 10 the big countdown
				// shows from 10 downward.
				if (a <= timeStartCountdown)
				{
					if (!checkTenCountDownTime)
					{
						checkTenCountDownTime = true;
						var audio = Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.AudioTenCountDown;
						// The sound is given a predicate that reads IsForceStopSoundCountDown and
						// a completion that sets it back to false.
						Singleton<SoundManager>.Instance.PlaySoundEffect(audio.Name, _volume: audio.Volume, _delay: audio.TimeDelay,
						() => IsForceStopSoundCountDown, _onComplete: () => IsForceStopSoundCountDown = false);
					}
					// (int)(10 / 2) is 5, so the countdown text turns red at five seconds left and
					// keeps that colour afterwards.
					if (a == (int)(timeStartCountdown / 2))
					{
						ColorUtility.TryParseHtmlString("#F3260A", out var color);
						Singleton<GuiLevelController>.Instance.TimeCountdown.color = color;
					}
					Singleton<GuiLevelController>.Instance.TimeCountdown.gameObject.SetActive(true);
					Singleton<GuiLevelController>.Instance.TimeCountdown.text = $"{a}";
					// The tween restarts on every tick under the threshold, once per shown number.
					timeContdownAniamtion.DORestart();
				}
			},
			() =>
			{
				var audio = Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.AudioNotificationMatchOver;
				Singleton<SoundManager>.Instance.PlaySoundEffect(audio.Name, _volume: audio.Volume, _delay: audio.TimeDelay);
				Singleton<GuiLevelController>.Instance.TimeCountdown.gameObject.SetActive(false);
				Singleton<GuiLevelController>.Instance.TimeBattleText.text = "0:00";
				Timing.CallDelayed(0.1f, () =>
				{
					Singleton<GuiLevelController>.Instance.Shake(KindShake.ShakeExplosion);
				}, this.gameObject);
				Singleton<GuiLevelController>.Instance.StatusNotification?.gameObject.SetActive(true);
				// Both sides' crown counts are cast to int and sent as the match result before the
				// battle is disposed.
				GamePlayDataController.Instance.RequestBattleResult((int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value, (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value);
				Singleton<Gamemanager>.Instance.DisposeBattle();
				connectableTimeBattle.Connect().Dispose();
				this.disposableTimeBattle.Dispose();
			});
			connectableTimeBattle.Connect();
		}
		/// <summary>
		/// Resume Time Battle with the remaining time
		/// </summary>
		public void StartScheduleTimeBattle()
		{
			if (CurrentTimeBattle > 0)
			{
				StartScheduleTimeBattle(CurrentTimeBattle);
			}
		}
		/// <summary>
        /// Start the reload cooldown of an enemy
        /// </summary>
		public void StartScheduleTimeReloadEnemyGameplan(int timeReload,int enemyId)
		{
			// Replaces any earlier countdown for this id; the record in disposableCooldownEnemy
			// must already exist or its indexer throws KeyNotFoundException.
			connectableTimeReloadEnemy[enemyId] = UltiGenerics.CreateCountDownObservable(timeReload).Publish();
			disposableCooldownEnemy[enemyId].CooldownObservable = connectableTimeReloadEnemy[enemyId];
			disposableCooldownEnemy[enemyId].DisposableEnemy = disposableCooldownEnemy[enemyId].CooldownObservable.Subscribe((a) =>
			{
				// Stored so the id-only overload and the double-energy halving can restart from
				// the remainder.
				disposableCooldownEnemy[enemyId].CurrentCooldown = a;
			},
			() =>
			{
				StatusCooldownCardEnemys[enemyId] = false;
				disposableCooldownEnemy[enemyId].DisposableEnemy.Dispose();
				connectableTimeReloadEnemy[enemyId].Connect().Dispose();
			});
			connectableTimeReloadEnemy[enemyId].Connect();
		}
		/// <summary>
		/// Resume the reload cooldown of an enemy with its remaining time
		/// </summary>
		public void StartScheduleTimeReloadEnemyGameplan(int enemyId)
		{
			// The stored float is truncated, so 3.9 seconds resumes as 3.
			StartScheduleTimeReloadEnemyGameplan((int)disposableCooldownEnemy[enemyId].CurrentCooldown,enemyId);
		}
		/// <summary>
		/// Resume the reload cooldown of every enemy with remaining time
		/// </summary>
		public void StartScheduleTimeReloadEnemyGameplan()
		{
			foreach (var key in disposableCooldownEnemy.Keys)
			{
				// Only enemies still cooling down are restarted.
				if (disposableCooldownEnemy[key].CurrentCooldown > 0)
				{
					StartScheduleTimeReloadEnemyGameplan((int)disposableCooldownEnemy[key].CurrentCooldown,key);
				}
			}
		}
		/// <summary>
		/// Disposable Time observable in scene gameplay
		/// </summary>
		public void DisposableAll()
		{
			// Null checks let this run before any timer exists, for example when the object is
			// destroyed early.
			this.disposableTimerDoubleEnergy?.Dispose();
			this.connectableDoubleEnergy?.Connect()?.Dispose();
			this.disposableTimeBattle?.Dispose();
			this.connectableTimeBattle?.Connect()?.Dispose();
			this.disposableOverTime?.Dispose();
			this.connectableTimeOverTime?.Connect()?.Dispose();
			foreach (var key in disposableCooldownEnemy.Keys)
			{
				disposableCooldownEnemy[key].DisposableEnemy?.Dispose();
			}
			foreach (var key in connectableTimeReloadEnemy.Keys)
			{
				connectableTimeReloadEnemy[key].Connect().Dispose();
			}
		}
		private void OnDestroy()
		{
			DisposableAll();
		}

		private void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				// Only arena battles store the pause moment, as a local-time string that is parsed
				// again on resume.
				if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
				{
					StaticDatagame.SetKeyStoreTimeBattle(DateTime.Now.ToLocalTime().ToString());
				}
			}
			else
			{
				if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
				{
					if (SceneManager.GetActiveScene().name.Equals(StaticDatagame.GetNameSceneGamePlay()))
					{
						// An empty key means no pause time was stored, so no catch-up is applied.
						if (!StaticDatagame.GetKeyStoreTimeBattle().Equals(""))
						{
							var lastTime = DateTime.Parse(StaticDatagame.GetKeyStoreTimeBattle());
							var current = DateTime.Now.ToLocalTime();
							// Real seconds spent paused.
							var totalSecond = (current.Subtract(lastTime)).TotalSeconds;
							double totalTime = 0;
							var checkResetCoeficTime = false;
							if (CurrentTimeBattle > 0)
							{
								// totalTime counts seconds before double energy once and seconds
								// after it twice. With time_start_double_energy 60, a timer at 100
								// and a 50-second pause: 100 − 60 = 40, the timer drops to 50, and
								// 2 × (60 − 50) = 20 is added, giving 60. With the timer at 40 and
								// a 10-second pause, 0 + 2 × (40 − 30) = 20.
								if (CurrentTimeBattle > Singleton<Gamemanager>.Instance.ConstantValue.time_start_double_energy)
								{
									totalTime = CurrentTimeBattle - Singleton<Gamemanager>.Instance.ConstantValue.time_start_double_energy;
								}
								var previousTimeBattle = CurrentTimeBattle;
								CurrentTimeBattle -= (int)totalSecond;
								if (CurrentTimeBattle < 0)
								{
									CurrentTimeBattle = 0;
								}
								if (CurrentTimeBattle <= Singleton<Gamemanager>.Instance.ConstantValue.time_start_double_energy)
								{
									totalTime += 2 * (Math.Min(previousTimeBattle, Singleton<Gamemanager>.Instance.ConstantValue.time_start_double_energy) - CurrentTimeBattle);
									checkResetCoeficTime = true;
								}
								else
								{
									// If the timer stays above the double-energy mark, the elapsed
									// seconds count once: a timer at 90 and a 10-second pause give
									// 10.
									totalTime = totalSecond;
									checkResetCoeficTime = false;
								}
								// The old countdown is disposed first. It then restarts with the
								// remainder, so a zero remainder completes and ends the battle.
								disposableTimeBattle?.Dispose();
								connectableTimeBattle?.Connect()?.Dispose();
								StartScheduleTimeBattle(CurrentTimeBattle);
							}
							if (CurrentTimeDoubleEnergy > 0)
							{
								disposableTimerDoubleEnergy?.Dispose();
								connectableDoubleEnergy?.Connect()?.Dispose();
								// Elapsed seconds are taken off the double-energy wait before
								// deciding whether it ended during the pause.
								CurrentTimeDoubleEnergy -= (int)totalSecond;
								// At zero the double-energy countdown is not restarted, so the time
								// scale, music and icon of its completion are set here.
								if (CurrentTimeDoubleEnergy <= 0)
								{
									CurrentTimeDoubleEnergy = 0;
									StaticDatagame.SetScaleTime(1 * Singleton<Gamemanager>.Instance.ConstantValue.coeffic_time_scale_double_energy);
									Singleton<SoundManager>.Instance.PlayBackgroundMusic(SoundNameBGM.Gameplay_BGM_X2);
									Singleton<GuiLevelController>.Instance.DoubleEnergyIcon.SetActive(true);
								}
								else
								{
									StartScheduleTimeDoubleEnergy();
								}
							}
							// Energy earned while paused is totalTime divided by the seconds per
							// energy, truncated, then added to the current energy: 60 seconds at 2
							// per energy adds 30.
							Singleton<GuiLevelController>.Instance.EnergyBarController.InitEnergyControl((int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy + (int)(totalTime / Singleton<Gamemanager>.Instance.ConstantValue.time_charge_one_energy));
							// The same effective seconds, and whether the double-energy mark was
							// reached, are passed to the enemy button countdown.
							Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.CancleScheduleCurrentCountdown((int)totalTime, checkResetCoeficTime);
							// When the pause reached the double-energy mark, the time scale is set
							// to its double-energy coefficient here as well.
							if (checkResetCoeficTime)
							{
								checkResetCoeficTime = false;
								StaticDatagame.SetScaleTime(1 * Singleton<Gamemanager>.Instance.ConstantValue.coeffic_time_scale_double_energy);
							}
							// The stored time is removed so a later resume without a new pause
							// applies nothing.
							StaticDatagame.DeleteKeyStoreTimeBattle();
						}
					}
				}
			}
		}
	}
}
