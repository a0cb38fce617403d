/*
 * Drives one tower's three-segment health bar and its crowns during a battle. Load fills in the
 * name and trophy labels for the side and game type, resets crown state, reads max health and
 * subscribes to a health property, and UpdateHealth then pushes each new value. Each value goes at
 * once to SelectForce, which scales the front bars and, as a segment empties, awards a crown to
 * the other side, plays sound, shake and emotes, and at zero requests the battle result. A 150 ms
 * throttled copy goes to SelectDelta, which moves the trailing bars the same way. InitUI must run
 * before Load, since subscribing already calls SelectForce, which writes to the tower.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using MEC;
using NaughtyAttributes;
using TMPro;
using UniRx;
using UniRx.Async;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA;

public class UIGamePlayController : MonoBehaviour
{
    /// <summary>
    /// One bar segment: ForceHealth follows health quickly, while Delta trails behind through a
    /// throttled update and a slower tween, so the gap between them shows recent damage.
    /// </summary>
    [Serializable]
    public class SegmentHealth
    {
        public RectTransform ForceHealth;
        public RectTransform Delta;
    }

    /// <summary>
    /// Index 0 is the top segment, emptied first, and index 2 the bottom one; SelectForce and
    /// SelectDelta index up to 2, so three entries are needed.
    /// </summary>
    [SerializeField]
    SegmentHealth[] segmentHealths;

    public EnemyFollowTowerState FollowTowerState { get; set; }

    [SerializeField]
    TextMeshProUGUI health;

    [SerializeField]
    Image icon;

    [SerializeField]
    TextMeshProUGUI level;

    [SerializeField]
    TextMeshProUGUI nameUser;

    [SerializeField]
    TextMeshProUGUI trophy;

    [BoxGroup("Crown")]
    [SerializeField]
    TextMeshProUGUI crownNumber;

    [BoxGroup("Crown")]
    [SerializeField]
    RectTransform destinationCrown;

    [BoxGroup("Crown")]
    [SerializeField]
    DOTweenAnimation crownAniamtion;


    [SerializeField]
    Sprite iconCrown;

    /// <summary>
    /// Crowns won by this side, raised by IncreaseCrown on the other side's controller; Load
    /// replaces it with a fresh property at 0, so anything subscribed to an earlier instance stops
    /// seeing changes.
    /// </summary>
    public ReactiveProperty<ObscuredInt> CrownRx { get; set; }
    public Sprite IconCrown { get => iconCrown; set => iconCrown = value; }
    public RectTransform DestinationCrown { get => destinationCrown; set => destinationCrown = value; }
    public DOTweenAnimation CrownAniamtion { get => crownAniamtion; set => crownAniamtion = value; }
    public TextMeshProUGUI Trophy { get => trophy; set => trophy = value; }
    public TextMeshProUGUI CrownNumber { get => crownNumber; set => crownNumber = value; }
    public AiTowerController AiTower { get => _aiTower; set => _aiTower = value; }

    AiTowerController _aiTower;

    /// <summary>
    /// Current tower health; each new value feeds SelectForce at once and SelectDelta after 150 ms
    /// with no further change.
    /// </summary>
    ReactiveProperty<ObscuredInt> HealthRx;

    /// <summary>
    /// Share of max health per segment: x sizes segment 2, y segment 1 and z segment 0.
    /// </summary>
    [SerializeField]
    Vector3 RatioHealth = new Vector3(0.4f, 0.3f, 0.3f);

    int _maxHealth;

    /// <summary>
    /// Health span of each segment in points. With 1000 max health and the default ratio this is
    /// (400, 300, 300), so segment 0 covers 700-1000, segment 1 covers 400-700 and segment 2 covers
    /// 0-400. A segment's crown goes as soon as its health is all gone: health 700 already gives the
    /// first crown, 400 the second.
    /// </summary>
    Vector3 HealthMaxWithRatio = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Subscriptions from the last Load, disposed on the next Load so the earlier subscriptions,
    /// including a pending throttled value, stop driving the bars.
    /// </summary>
    IDisposable _disposableForce;
    IDisposable _disposableDetal;

    /// <summary>
    /// Call before Load, because Load's subscription runs SelectForce immediately and that sets
    /// AiTower.StateTower.
    /// </summary>
    public void InitUI(AiTowerController aiTower, EnemyFollowTowerState enemyFollowState)
    {
        AiTower = aiTower;
        FollowTowerState = enemyFollowState;
    }

    /// <summary>
    /// Whose tower this controller shows; IncreaseCrown uses it to credit the opposite side.
    /// </summary>
    KindOfEnemy _kindOfEnemy;

    /// <summary>
    /// Each crown is given once; the flags are set before any await, so a health value arriving
    /// while a shrink is awaited already sees them set.
    /// </summary>
    bool _isCreatedFirstCrown;
    bool _isCreatedSecondCrown;
    bool _isCreatedThirdCrown;

    /// <summary>
    /// Phase 1 marks the phase-two sound (first drop into the bottom segment) as played; phase 2
    /// marks the phase-three sound at zero, which also sets phase 1 so phase two is skipped when
    /// health jumps straight to 0.
    /// </summary>
    bool _isPlaySoundPhase1;
    bool _isPlaySoundPhase2;

    /// <summary>
    /// Pending delayed emote, killed whenever CallEmoteDelay schedules a new one.
    /// </summary>
    CoroutineHandle _handle;

    public void Load(KindOfEnemy kindOfEnemy, int level, int tutorialBattle = 0)
    {
        //cái trophy cho ở match RealTime
        if (kindOfEnemy == KindOfEnemy.Player)
        {
            // In arena, entry 0 is this user when its ID matches, otherwise entry 1 is; a null
            // name shows as empty text.
            if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
            {
                if (Config.RTBattlePlayers[0].ID == Config.userID)
                {
                    nameUser.text = Config.RTBattlePlayers[0].name == null
                        ? ""
                        : Config.RTBattlePlayers[0].name;

                    trophy.text = Config.RTBattlePlayers[0].trophies + "";
                }
                else
                {
                    nameUser.text = Config.RTBattlePlayers[1].name == null
                        ? ""
                        : Config.RTBattlePlayers[1].name;

                    trophy.text = Config.RTBattlePlayers[1].trophies + "";
                }
            }
            else if (Config.GameplayType == GAMEPLAY_TYPE.BOT)
            {
                // Bot match: the local user's name, or Guest when it is empty.
                nameUser.text = UserDatabaseController.GetUserName().Equals("")
                    ? "Guest"
                    : UserDatabaseController.GetUserName();
                trophy.text = UserDatabaseController.GetTrophy() + "";
            }
            else
            {
                // Other game types show the local name; campaign also hides the trophy block.
                if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN)
                {
                    Trophy.transform.parent.gameObject.SetActive(false);
                }

                nameUser.text = UserDatabaseController.GetUserName().Equals("")
                    ? "Guest"
                    : UserDatabaseController.GetUserName();
            }
        }
        else
        {
            if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
            {
                // Enemy side in arena takes the entry whose ID differs from the local user.
                if (Config.RTBattlePlayers[0].ID != Config.userID)
                {
                    nameUser.text = Config.RTBattlePlayers[0].name == null
                        ? ""
                        : Config.RTBattlePlayers[0].name;

                    trophy.text = Config.RTBattlePlayers[0].trophies + "";
                }
                else
                {
                    nameUser.text = Config.RTBattlePlayers[1].name == null
                        ? ""
                        : Config.RTBattlePlayers[1].name;

                    trophy.text = Config.RTBattlePlayers[1].trophies + "";
                }
            }
            else if (Config.GameplayType == GAMEPLAY_TYPE.BOT)
            {
                nameUser.text = GuiLevelController.Instance.CurrentBot.displayName;
                trophy.text = GuiLevelController.Instance.CurrentBot.trophies + "";
            }
            else if (Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL)
            {
                Trophy.transform.parent.gameObject.SetActive(false);

                nameUser.text = "Trainer";
            }
            else
            {
                // Any remaining game type gets a fixed enemy name and no trophy block.
                Trophy.transform.parent.gameObject.SetActive(false);
                nameUser.text = "Barrier Monster";
            }
        }

        // Crown counters and one-time flags restart for the new battle.
        CrownRx = new ReactiveProperty<ObscuredInt>(0);
        _isCreatedFirstCrown = false;
        _isCreatedSecondCrown = false;
        _isCreatedThirdCrown = false;
        _isPlaySoundPhase1 = false;
        _isPlaySoundPhase2 = false;

        _kindOfEnemy = kindOfEnemy;

        int currentLevelShow = 0;
        // A level of 0 or below falls back to level 1 for both the label and the DataTowers
        // lookup, which is indexed by level.
        if (level > 0)
        {
            currentLevelShow = level;
            _maxHealth = Gamemanager.Instance.DataTowers[currentLevelShow].health;
        }
        else
        {
            currentLevelShow = 1;
            _maxHealth = Gamemanager.Instance.DataTowers[currentLevelShow].health;
        }

        if (Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL)
        {
            // Tutorial ignores the level data; with the default ratio the segments then span 320,
            // 240 and 240.
            _maxHealth = 800;
        }

        _disposableForce?.Dispose();
        _disposableDetal?.Dispose();

        // Starts at full health; Subscribe on a ReactiveProperty delivers the current value
        // immediately, so SelectForce(max) runs during Load and sets segment 0 to (max - x - y) /
        // z = 1.
        HealthRx = new ReactiveProperty<ObscuredInt>(_maxHealth);
        this.level.text = currentLevelShow + "";
        health.text = _maxHealth + "";
        HealthMaxWithRatio = new Vector3(_maxHealth * RatioHealth.x, _maxHealth * RatioHealth.y,
            _maxHealth * RatioHealth.z);

        _disposableForce = HealthRx.Subscribe(currentHP =>
        {
            SelectForce(currentHP);
            health.text = "" + currentHP;
        });

        // Throttle waits until 150 ms pass with no new health value and then passes only the
        // latest, so a burst of hits moves the trailing bar once.
        _disposableDetal = HealthRx.Throttle(TimeSpan.FromMilliseconds(150)).Subscribe(deltaHp =>
        { SelectDelta(deltaHp); });
    }

    /// <summary>
    /// Picks the segment by strict upper bounds: with 1000 max, 850 scales segment 0 to (850 - 700)
    /// / 300 = 0.5, 550 scales segment 1 to 0.5 and 200 scales segment 2 to 0.5; negative health
    /// matches no branch. Being async void, later calls can run while this one awaits.
    /// </summary>
    public async void SelectForce(int currentHP)
    {
        if (currentHP > HealthMaxWithRatio.x + HealthMaxWithRatio.y)
        {
            AiTower.StateTower = StateTower.StateFirstCrown;

            CaculateForceHealth(currentHP - HealthMaxWithRatio.x - HealthMaxWithRatio.y, HealthMaxWithRatio.z,
                segmentHealths[0].ForceHealth);
        }
        else if (currentHP > HealthMaxWithRatio.x && currentHP <= HealthMaxWithRatio.x + HealthMaxWithRatio.y)
        {
            // First drop into segment 1 while segment 0 still shows health: award the first crown
            // with a shake 0.6 s later, an emote and the phase-one sound, empty segment 0, and
            // scale segment 1 only after that shrink ends so the bars empty top to bottom.
            if (segmentHealths[0].ForceHealth.localScale.x > 0 && !_isCreatedFirstCrown)
            {
                AiTower.StateTower = StateTower.StateSecondCrown;

                Timing.CallDelayed(.6f, () => { GuiLevelController.Instance.Shake(KindShake.ShakeTowerExplosion); },
                    gameObject);

                CallEmote();

                _isCreatedFirstCrown = true;
                FollowTowerState.ChangeState(FollowTowerState.ChangeState1, FollowTowerState.IdleState1);

                FollowTowerState.ActiveEffect70Percent();
                IncreaseCrown(_kindOfEnemy);

                GuiLevelController.Instance.CreateLightningStar(_kindOfEnemy);

                var audioPhaseOne = GuiLevelController.Instance.GameplaySetting.DependencyInject.AudioPhaseOne;

                SoundManager.Instance.PlaySoundEffect(audioPhaseOne.Name,
                    audioPhaseOne.Volume,
                    audioPhaseOne.TimeDelay);

                CaculateForceHealth(0f, HealthMaxWithRatio.z, segmentHealths[0].ForceHealth);

                // Polls every Update until segment 0's scale reads 0.
                await UniTask.WaitUntil(() => segmentHealths[0].ForceHealth.localScale.x == 0f,
                    PlayerLoopTiming.Update);
            }

            CaculateForceHealth(currentHP - HealthMaxWithRatio.x, HealthMaxWithRatio.y, segmentHealths[1].ForceHealth);
        }
        else if (currentHP >= 0 && currentHP <= HealthMaxWithRatio.x)
        {
            // Bottom segment, sound first: reaching 0 before the phase-three sound has played
            // plays it and marks both phases; otherwise the first visit plays phase two once.
            var getSetting = GuiLevelController.Instance.GameplaySetting.DependencyInject;

            if (currentHP == 0 && !_isPlaySoundPhase2)
            {
                CallEmote();

                Timing.CallDelayed(.6f, () => { GuiLevelController.Instance.Shake(KindShake.ShakeTowerExplosion); },
                    gameObject);

                _isPlaySoundPhase1 = true;
                _isPlaySoundPhase2 = true;

                SoundManager.Instance.PlaySoundEffect(getSetting.AudioPhaseThree.Name,
                    getSetting.AudioPhaseThree.Volume,
                    getSetting.AudioPhaseThree.TimeDelay);
            }
            else if (!_isPlaySoundPhase1)
            {
                CallEmote();

                Timing.CallDelayed(.6f, () => { GuiLevelController.Instance.Shake(KindShake.ShakeTowerExplosion); },
                    gameObject);

                _isPlaySoundPhase1 = true;

                SoundManager.Instance.PlaySoundEffect(getSetting.AudioPhaseTwo.Name,
                    getSetting.AudioPhaseTwo.Volume,
                    getSetting.AudioPhaseTwo.TimeDelay);
            }

            // When health skips segment 1 in one hit (e.g. 1000 to 300), the first crown is still
            // given here, but without its own sound, shake or emote; the second crown below plays
            // those.
            if (segmentHealths[0].ForceHealth.localScale.x > 0 && !_isCreatedFirstCrown)
            {
                AiTower.StateTower = StateTower.StateSecondCrown;
                _isCreatedFirstCrown = true;
                FollowTowerState.ChangeState(FollowTowerState.ChangeState1, FollowTowerState.IdleState1);
                FollowTowerState.ActiveEffect70Percent();
                IncreaseCrown(_kindOfEnemy);
                GuiLevelController.Instance.CreateLightningStar(_kindOfEnemy);
                CaculateForceHealth(0, HealthMaxWithRatio.z, segmentHealths[0].ForceHealth);
                await UniTask.WaitUntil(() => segmentHealths[0].ForceHealth.localScale.x == 0f,
                    PlayerLoopTiming.Update);
            }

            // Second crown while the middle bar still shows health; the bottom bar waits until
            // segment 1 has shrunk to 0.
            if (segmentHealths[1].ForceHealth.localScale.x > 0 && !_isCreatedSecondCrown)
            {
                AiTower.StateTower = StateTower.StateThirdCrown;

                CallEmote();

                Timing.CallDelayed(.6f, () => { GuiLevelController.Instance.Shake(KindShake.ShakeTowerExplosion); },
                    gameObject);

                _isCreatedSecondCrown = true;

                FollowTowerState.ChangeState(FollowTowerState.ChangeState2, FollowTowerState.IdleState2);
                FollowTowerState.ActiveEffect40Percent();
                IncreaseCrown(_kindOfEnemy);
                GuiLevelController.Instance.CreateLightningStar(_kindOfEnemy);
                CaculateForceHealth(0, HealthMaxWithRatio.y, segmentHealths[1].ForceHealth);
                await UniTask.WaitUntil(() => segmentHealths[1].ForceHealth.localScale.x == 0f,
                    PlayerLoopTiming.Update);
            }

            // Tower destroyed: third crown, dead state, countdown sound stopped, and the tower's
            // crossbow and spine objects hidden. The crown is added before RequestBattleResult, so
            // the counts read from both sides' UI include it.
            if (currentHP == 0 && !_isCreatedThirdCrown)
            {
                CallEmote();
                _isCreatedThirdCrown = true;

                GuiLevelController.Instance.TimeBattle.IsForceStopSoundCountDown = true;

                FollowTowerState.ChangeState(FollowTowerState.DeadName, FollowTowerState.IdleState0);

                IncreaseCrown(_kindOfEnemy);

                GuiLevelController.Instance.CreateLightningStar(_kindOfEnemy);
                GamePlayDataController.Instance.RequestBattleResult((int) GuiLevelController.Instance.PlayerUI.CrownRx.Value, (int) GuiLevelController.Instance.EnemyUI.CrownRx.Value);

                AiTower.CrossBowlAnimation.gameObject.SetActive(false);
                AiTower.spineEventHandler.gameObject.SetActive(false);
            }
            // Runs after any awaits above, so the bottom bar moves only once the upper bars are
            // empty.
            CaculateForceHealth(currentHP, HealthMaxWithRatio.x, segmentHealths[2].ForceHealth);
        }
    }

    /// <summary>
    /// Same mapping for the trailing bars, but with inclusive lower bounds: at exactly 700 of 1000
    /// the delta stays in segment 0 at scale 0 while the force bar is already in segment 1. No
    /// crowns or effects here; upper delta bars are emptied in order before the current one is
    /// scaled.
    /// </summary>
    public async void SelectDelta(int deltaHp)
    {
        if (deltaHp >= HealthMaxWithRatio.x + HealthMaxWithRatio.y)
        {
            CaculateDeltaHealth(deltaHp - HealthMaxWithRatio.x - HealthMaxWithRatio.y, HealthMaxWithRatio.z,
                segmentHealths[0].Delta);
        }
        else if (deltaHp >= HealthMaxWithRatio.x && deltaHp < HealthMaxWithRatio.x + HealthMaxWithRatio.y)
        {
            if (segmentHealths[0].Delta.localScale.x > 0)
            {
                CaculateDeltaHealth(0, HealthMaxWithRatio.z, segmentHealths[0].Delta);
                await UniTask.WaitUntil(() => segmentHealths[0].Delta.localScale.x == 0f);
            }

            CaculateDeltaHealth(deltaHp - HealthMaxWithRatio.x, HealthMaxWithRatio.y, segmentHealths[1].Delta);
        }
        else if (deltaHp >= 0 && deltaHp < HealthMaxWithRatio.x)
        {
            // A throttled value can jump several segments, so each upper delta bar still showing
            // is shrunk and awaited first.
            if (segmentHealths[0].Delta.localScale.x > 0)
            {
                CaculateDeltaHealth(0, HealthMaxWithRatio.z, segmentHealths[0].Delta);
                await UniTask.WaitUntil(() => segmentHealths[0].Delta.localScale.x == 0f);
            }

            if (segmentHealths[1].Delta.localScale.x > 0)
            {
                CaculateDeltaHealth(0, HealthMaxWithRatio.y, segmentHealths[1].Delta);
                await UniTask.WaitUntil(() => segmentHealths[1].Delta.localScale.x == 0f);
            }

            CaculateDeltaHealth(deltaHp, HealthMaxWithRatio.x, segmentHealths[2].Delta);
        }
    }

    /// <summary>
    /// Scales the trailing bar to health over segment span in 0.15 s, slower than the 0.1 s front
    /// bar, so it visibly lags.
    /// </summary>
    void CaculateDeltaHealth(float deltaHp, float maxHealthSegment, RectTransform rect)
    {
        float ratio = (deltaHp / maxHealthSegment);
        rect.DOScaleX(ratio, 0.15f).SetEase(Ease.InQuad);
    }

    /// <summary>
    /// Front bar scale is the share left in this segment, e.g. 150 of a 300 span gives 0.5.
    /// </summary>
    void CaculateForceHealth(float currentHP, float maxHealthSegment, RectTransform rect)
    {
        float ratio = (currentHP / maxHealthSegment);
        rect.DOScaleX(ratio, 0.1f).SetEase(Ease.InCirc);
    }

    /// <summary>
    /// Entry point for new health values; HealthRx is created by Load, so Load has to run first.
    /// </summary>
    public void UpdateHealth(int value)
    {
        HealthRx.Value = value;
    }

    /// <summary>
    /// Credits the opposite side: a crown taken from the player's tower raises the enemy UI's
    /// count, and the reverse for an enemy tower; other kinds change nothing.
    /// </summary>
    public void IncreaseCrown(KindOfEnemy kindOfEnemy)
    {
        switch (kindOfEnemy)
        {
            case KindOfEnemy.Player:

                GuiLevelController.Instance.EnemyUI.CrownRx.Value++;

                break;
            case KindOfEnemy.Enemy:
                GuiLevelController.Instance.PlayerUI.CrownRx.Value++;
                break;
        }
    }

    /// <summary>
    /// Emotes only in bot matches, passing the player's tower object to the AI tower.
    /// </summary>
    public void CallEmote()
    {
        if (Config.GameplayType != GAMEPLAY_TYPE.BOT)
        {
            return;
        }

        AiTower.ExecuteRateActiveEmote(Gamemanager.Instance.GetTowerTranform(KindOfEnemy.Player).gameObject);
    }

    /// <summary>
    /// Restarts the delay: an earlier pending call is killed, so only the last request within the
    /// delay fires.
    /// </summary>
    public void CallEmoteDelay(float delay)
    {
        Timing.KillCoroutines(_handle);
        _handle = Timing.CallDelayed(delay, () => { CallEmote(); }, gameObject);
    }
}
