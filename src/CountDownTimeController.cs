/*
 * Drives a card's reload cooldown and its shrinking overlay bar. FirstInit must run first, since
 * every other method uses the button controller and bar transform it stores.
 * StartCountdownSchedule publishes a countdown and subscribes to it. Each emitted value resets the
 * cooldown, and a 90 ms ticker then lowers it smoothly and scales the bar between values. The
 * Cancle* and Continute* methods swap in a new countdown that continues from the bar's current
 * height. Completion restores the card and replays its animation, and Kill/Dispose stop the
 * subscriptions.
 */
using Minevik.Battle;
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;

public class CountDownTimeController : MonoBehaviour
{
    private bool _isReloadCard = false;
    /// <summary>
    /// Holds the active countdown subscription, its observable and the remaining cooldown in
    /// seconds, which every schedule method reads and replaces.
    /// </summary>
    public DisposeEnemyData disposEnemyData = new DisposeEnemyData();
    public IConnectableObservable<int> connectableCard;
    /// <summary>
    /// Despite the name, this holds the 90 ms smoothing ticker; it is disposed before each
    /// replacement so only one ticker runs.
    /// </summary>
    public IDisposable disposableUpdateCountDownPerSecond;
    private int _energySpawn;
    private EnemyButtonClickController _enemyButtonClick;
    private RectTransform _rectTransformCd;
    private DOTweenAnimation _animationCard;
    [Header("ID Animation")]
    [SerializeField]
    private string IdAnimation;
    /// <summary>
    /// Bar height captured when a countdown is replaced, used as the new countdown's starting
    /// height.
    /// </summary>
    private float _scaleTemp;

    public bool IsReloadCard
    {
        get => this._isReloadCard;
        private set => this._isReloadCard = value;
    }

    public int EnergySpawn
    {
        get => this._energySpawn;
        set => this._energySpawn = value;
    }

    public void FirstInit(
      EnemyButtonClickController enemyButtonClick,
      RectTransform rectTransform,
      DOTweenAnimation dotweenAnimation)
    {
        this._enemyButtonClick = enemyButtonClick;
        this._rectTransformCd = rectTransform;
        this._animationCard = dotweenAnimation;
        // Collapses the bar to zero height so nothing shows until a countdown starts.
        this._rectTransformCd.localScale = new Vector3(1f, 0.0f, 1f);
    }

    private void DoneReloadCard()
    {
        // The unusable look is lifted only if the player can already afford the card; otherwise
        // the card stays dimmed after the reload.
        if (Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy >= this.EnergySpawn)
            this._enemyButtonClick.CancleUnUseCard();
        this.IsReloadCard = false;
        // Any exception from restarting the animation is caught and ignored, so the reload state
        // above is already cleared either way.
        try
        {
            if (!this._animationCard)
                return;
            this._animationCard.DORestartById(this.IdAnimation);
        }
        catch (Exception ex)
        {
        }
    }

    public void StartCountdownSchedule(int timeCountdown)
    {
        this.IsReloadCard = true;
        // The card is dimmed only if its cooldown shadow is not already showing.
        if (!this._enemyButtonClick.ShadownCooldown.gameObject.activeSelf)
            this._enemyButtonClick.UnUseCard();
        this.SetLocalScale(Vector3.one);
        // Publish makes the countdown hot; subscribing before the Connect call at the end of the
        // method ensures the first value is not missed.
        this.connectableCard = Observable.Publish<int>(UltiGenerics.CreateCountDownObservable(timeCountdown));
        this.disposEnemyData.CooldownObservable = this.connectableCard;
        this.disposEnemyData.DisposableEnemy = UniRx.ObservableExtensions.Subscribe<int>(this.disposEnemyData.CooldownObservable, seconds=> {
            this.disposEnemyData.CurrentCooldown = seconds;
            this.disposableUpdateCountDownPerSecond?.Dispose();
            // Between emitted values the cooldown drops 0.09 every 90 ms. Example: timeCountdown
            // 5, value 3, after five ticks the cooldown is 2.55 and the bar's y scale is 0.51.
            this.disposableUpdateCountDownPerSecond = ObservableExtensions.Subscribe<long>(Observable.Interval(TimeSpan.FromMilliseconds(90.0)), (i) =>
            {
                this.disposEnemyData.CurrentCooldown -= 0.09f;
                if (this._rectTransformCd)
                    this._rectTransformCd.localScale = new Vector3(1f, this.disposEnemyData.CurrentCooldown / (float)timeCountdown, 1f);
            });
            // Checked on each emitted value: once the bar has gone below zero the ticker is
            // stopped and the bar clamped to empty.
            if (this._rectTransformCd && this._rectTransformCd.localScale.y < 0.0)
            {
                this.disposableUpdateCountDownPerSecond?.Dispose();
                this._rectTransformCd.localScale = new Vector3(1f, 0.0f, 1f);
            }
        }, () =>
       {
           this.DoneReloadCard();
           this.disposEnemyData.DisposableEnemy?.Dispose();
           this.disposableUpdateCountDownPerSecond?.Dispose();
           this.connectableCard.Connect().Dispose();
       });
        this.connectableCard.Connect();
    }

    public void CancleCurrentCountdownSchedule(int newTimeCountdown)
    {
        // The height is saved before the guard, so it is refreshed even when no replacement
        // happens.
        this._scaleTemp = this._rectTransformCd.localScale.y;
        // Nothing is replaced without an active subscription, or when one second or less remains.
        if (this.disposEnemyData.DisposableEnemy == null || this.disposEnemyData.CurrentCooldown <= 1.0)
            return;
        this.disposEnemyData.DisposableEnemy.Dispose();
        // The new countdown is kept in a local, not in connectableCard, and this method's
        // completion connects that local.
        IConnectableObservable<int> newCdConnectObservable = Observable.Publish<int>(UltiGenerics.CreateCountDownObservable(newTimeCountdown));
        this.disposEnemyData.CooldownObservable = newCdConnectObservable;
        this.disposEnemyData.DisposableEnemy = UniRx.ObservableExtensions.Subscribe<int>(this.disposEnemyData.CooldownObservable, _t=> {
            this.disposEnemyData.CurrentCooldown = _t;
            this.disposableUpdateCountDownPerSecond?.Dispose();
            this.disposableUpdateCountDownPerSecond = ObservableExtensions.Subscribe<long>(Observable.Interval(TimeSpan.FromMilliseconds(90.0)), (i) =>
            {
                this.disposEnemyData.CurrentCooldown -= 0.09f;
                try
                {
                    // Scales relative to the saved height. Example: saved 0.6, newTimeCountdown 4,
                    // cooldown 2 gives 0.6 * 2 / 4 = 0.3.
                    this._rectTransformCd.localScale = new Vector3(1f, this._scaleTemp * this.disposEnemyData.CurrentCooldown / (float)newTimeCountdown, 1f);
                }
                catch (Exception ex)
                {
                }
            });
        }, () =>
       {
           this.DoneReloadCard();
           this.disposEnemyData.DisposableEnemy?.Dispose();
           this.disposableUpdateCountDownPerSecond?.Dispose();
           newCdConnectObservable.Connect().Dispose();
       });
        newCdConnectObservable.Connect();
    }

    public void ContinuteCurrentSchedule()
    {
        if (this.disposEnemyData.CurrentCooldown <= 0.0)
            return;
        // Restarts from the remaining time truncated to whole seconds, e.g. 3.7 becomes 3.
        this.CancleCurrentCountdownSchedule((int)this.disposEnemyData.CurrentCooldown);
    }

    public void KillCurrnetCountdownSchedule()
    {
        // The card is un-dimmed even when no countdown is running.
        this._enemyButtonClick.CancleUnUseCard();
        if (this.disposEnemyData.DisposableEnemy == null)
            return;
        this.disposEnemyData.DisposableEnemy.Dispose();
        this.disposableUpdateCountDownPerSecond?.Dispose();
        // Clearing the observable and cooldown means a later Continute call returns early because
        // the cooldown is zero.
        this.disposEnemyData.CooldownObservable = null;
        this.disposEnemyData.CurrentCooldown = 0.0f;
    }

    private void SetLocalScale(Vector3 localScale) => this._rectTransformCd.localScale = localScale;

    public void DisposeCardCountdown()
    {
        this.disposEnemyData.DisposableEnemy?.Dispose();
        this.disposableUpdateCountDownPerSecond?.Dispose();
        this.connectableCard?.Connect()?.Dispose();
    }

    /// <summary>
    /// Halves the remaining time and truncates it, e.g. 5.4 gives 2.7 and then 2; the one-second
    /// guard in the called method still applies.
    /// </summary>
    public void CancleCurrentCountdownScheduleX2() => this.CancleCurrentCountdownSchedule((int)((float)this.disposEnemyData.CurrentCooldown / 2f));

    /// <summary>
    /// Sets the bar directly as a fraction of the reload time, e.g. 3 of 6 seconds gives half
    /// height.
    /// </summary>
    public void ReductScale(int newTime) => this._rectTransformCd.localScale = new Vector3(1f, (float)newTime / (float)this._enemyButtonClick.ReloadTime, 1f);
}
