/*
 * Holds the enemy card buttons and applies countdown actions to every button's
 * countDownTimeController in turn. Start calls Initialization, and the empty virtual hooks are for
 * subclasses to fill. The overloaded cancel methods only touch cards whose IsReloadCard is set;
 * the per-second update subscription of each such card is then disposed.
 */
using UnityEngine;

public class EnemyButtonController : MonoBehaviour
{
	public EnemyButtonClickController[] enemyButtonClickControllerArray;

	private EnemyButtonClickController previousCardSellect;

	public EnemyButtonClickController PreviousCardSellect
	{
		get
		{
			return previousCardSellect;
		}
		set
		{
			previousCardSellect = value;
		}
	}

	// Start is called before the first frame update
	public virtual void Start()
	{
		Initialization();
	}

	protected virtual void Initialization()
	{
	}

	public virtual void UpdateEnemyButton()
	{
	}

	public virtual void UpdateButtonAfterClick(int index)
	{
	}

	public virtual void UpdateButton(int index)
	{
	}

	public void DisposeAllCard()
	{
		for (int i = 0; i < enemyButtonClickControllerArray.Length; i++)
		{
			enemyButtonClickControllerArray[i].countDownTimeController.DisposeCardCountdown();
		}
	}

	public void ContinuteAllScheduleCountdownCard()
	{
		for (int i = 0; i < enemyButtonClickControllerArray.Length; i++)
		{
			enemyButtonClickControllerArray[i].countDownTimeController.ContinuteCurrentSchedule();
		}
	}

	public void CancleScheduleCurrentCountdown()
	{
		for (int i = 0; i < enemyButtonClickControllerArray.Length; i++)
		{
			// Cards that are not reloading have no running countdown, so they are skipped.
			if (enemyButtonClickControllerArray[i].countDownTimeController.IsReloadCard)
			{
				enemyButtonClickControllerArray[i].countDownTimeController.CancleCurrentCountdownScheduleX2();
				enemyButtonClickControllerArray[i].countDownTimeController.disposableUpdateCountDownPerSecond.Dispose();
			}
		}
	}

	public void CancleScheduleCurrentCountdown(int reductionTime, bool isInDoubleTime)
	{
		int num = 0;
		for (int i = 0; i < enemyButtonClickControllerArray.Length; i++)
		{
			if (enemyButtonClickControllerArray[i].countDownTimeController.IsReloadCard)
			{
				// The remaining cooldown is reduced and cut to a whole number. For example, a
				// CurrentCooldown of 7 with a reductionTime of 3 gives 4, and a reduction of 10
				// clamps to 0.
				num = (int)((float)enemyButtonClickControllerArray[i].countDownTimeController.disposEnemyData.CurrentCooldown - (float)reductionTime);
				if (num < 0)
				{
					num = 0;
				}
				// ReductScale gets the value before any halving, while the rescheduled countdown
				// below may get half of it.
				enemyButtonClickControllerArray[i].countDownTimeController.ReductScale(num);
				if (isInDoubleTime)
				{
					// Integer division rounds down, so 5 becomes 2.
					num /= 2;
				}
				enemyButtonClickControllerArray[i].countDownTimeController.CancleCurrentCountdownSchedule(num);
				enemyButtonClickControllerArray[i].countDownTimeController.disposableUpdateCountDownPerSecond.Dispose();
			}
		}
	}
}
