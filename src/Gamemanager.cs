/*
 * Central battle hub for a Unity card battle. It holds the loaded card tables, the per-side
 * registries of live unit transforms, both energy pools and the enemy AI state. StartBattleType
 * picks the mode, clears the registries, creates energy and loads the gameplay scene.
 * Initialization must have built the registry keys before Clear, AcceptBattle or any registry
 * lookup runs. StartGamePlan starts a self-restarting MEC coroutine per turn that spends enemy
 * energy and spawns cards. A spawn flows through SpawnEnemyUnit or SpawnPlayerUnit, then
 * CreateGameObject, then CreateDeploy, and ends in AcceptBattle; DisposeBattle and QuitBattle tear
 * this down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using FancyScrollView.Example03;
using UnityEngine;
using ELRERIA.Notification;
using UniRx;
using UniRx.Async;
using MEC;
using Minevik.Battle;
using static Minevik.Battle.Extension;
using Random = UnityEngine.Random;

/// <summary>
/// Most members reach shared state through Singleton&lt;Gamemanager&gt;.Instance rather than this,
/// so they assume this object is that instance. Awake keeps it alive across scene loads, so its
/// data tables outlive each battle scene.
/// </summary>
public class Gamemanager : Singleton<Gamemanager>
{
    #region Define variable

    /// <summary>
    /// Stored as an ObscuredString so the anti-cheat library keeps it encoded in memory.
    /// VersionEncrypt reads it back through the type's implicit conversion to string.
    /// </summary>
    [SerializeField]
    protected ObscuredString versionEncrypt = "";
    public BUILD_BRANCH BuildBranch = BUILD_BRANCH.develop;
    public DOWNLOAD_DATA LoadDataFrom = DOWNLOAD_DATA.GameSpark;

    #region Get, Set variable

    /// <summary>
    /// Chứa danh sách id enemy đang tham gia trận đánh
    /// </summary>
    public List<int> IdBattleEnemy { get; set; } = new List<int>();

    /// <summary>
    /// Chứa danh sách id player đang tham gia trận đánh
    /// </summary>
    public List<int> IdBattlePlayer { get; set; } = new List<int>();

    /// <summary>
    /// Live unit transforms per side, keyed by land type; towers sit in the Ground list tagged
    /// "Tower". SetUp creates one list per entry of StaticDatagame.CharacterTarget, so indexing any
    /// other land throws KeyNotFoundException. AcceptBattle adds to these lists, while
    /// HideCharacter and ReleaseCharacter remove and re-add Ground entries.
    /// </summary>
    public Dictionary<IECharacterLand, List<Transform>> EnemyDataPosition = new Dictionary<IECharacterLand, List<Transform>>();
    /// <summary>
    /// Player-side counterpart of EnemyDataPosition with the same keys. The bot target loop, enemy
    /// spell targeting and GetTowerTranform(KindOfEnemy.Enemy) all read it.
    /// </summary>
    public Dictionary<IECharacterLand, List<Transform>> PlayerDataPosition = new Dictionary<IECharacterLand, List<Transform>>();
    /// <summary>
    /// Replaced by InitEnergy. Both AI turn loops compare card Mana with the truncated
    /// CurrentEnergy and subtract Mana after each spawn.
    /// </summary>
    [HideInInspector]
    public Energy EnergyEnemy;

    [HideInInspector]
    public Energy EnergyPlayer;

    /// <summary>
    /// While true, each PlayTurn coroutine spins one frame at a time at its start. The AI therefore
    /// pauses before its next decision without being killed.
    /// </summary>
    [HideInInspector]
    public bool IsPauseGamePlan;

    /// <summary>
    /// OpponentDisconnect schedules a quit only while this is false.
    /// </summary>
    [HideInInspector]
    public bool isBattleStart;

    /// <summary>
    /// Thông tin của enemy, lưu trữ các giá trị như: sát thương, máu, tốc độ, loại tấn công
    /// Sắp xếp theo key = ID
    /// </summary>
    public Dictionary<int, List<EnemyDataFollowLevel>> EnemyDataFollowLevels = new Dictionary<int, List<EnemyDataFollowLevel>>();
    /// <summary>
    /// Card data keyed by card id, read for Mana, reload time, spawn count, offsets and skills. A
    /// missing id throws in every caller except GetCharacterData, which catches the exception and
    /// returns null.
    /// </summary>
    private Dictionary<int, Enemydata> _enemydata;
    private Constant _constantValue;
    private DefaultDataUser _defaultDataUser;
    public Dictionary<int, TowerData> DataTowers = new Dictionary<int, TowerData>();
    public Dictionary<int, CampaignData> DataCampaign = new Dictionary<int, CampaignData>();
    private Dictionary<int, CharacterSkillData> _characterSkillData = new Dictionary<int, CharacterSkillData>();

    [HideInInspector]
    public bool IsDefeat;
#pragma warning restore 0649
    public string VersionEncrypt
    {
        get { return versionEncrypt; }
    }

    public Transform RootCanvasPopup
    {
        get { return rootCanvasPopup; }
        set { rootCanvasPopup = value; }
    }

    public Dictionary<int, Enemydata> Enemydata
    {
        get { return _enemydata; }
        set { _enemydata = value; }
    }

    public DefaultDataUser DefaultDataUser
    {
        get { return _defaultDataUser; }
        set { _defaultDataUser = value; }
    }

    public Constant ConstantValue
    {
        get { return _constantValue; }
        set { _constantValue = value; }
    }

    public Dictionary<int, CharacterSkillData> CharacterSkillData
    {
        get { return _characterSkillData; }
        set { _characterSkillData = value; }
    }

    public PopupDataBase LastPopup
    {
        get { return _lastPopup; }
        set { _lastPopup = value; }
    }

	#endregion

	#region Delay spawn param

	/// <summary>
	/// Radius of the ring used for multi-unit cards. The ring centre is also shifted one radius
	/// away from the spawn point: back to pos.x - spacing for enemies and forward to pos.x +
	/// spacing for players. With spacing 1, an enemy group therefore spans x from pos.x-2 to pos.x.
	/// </summary>
	public float DefaultSpaceBetweenCharacter = 1f;

	#endregion

	#endregion

	[SerializeField] private Transform rootCanvasPopup;
    [SerializeField] private Transform rootCanvasProgressNotify;
    [HideInInspector] public int currentgenID;
    public NotificationConsole Console;

    #region Create game plan

    /// <summary>
    /// Shared by every campaign turn coroutine. It is set when a card was still cooling after its
    /// random wait, so the next run moves on to the following plan entry instead of retrying.
    /// </summary>
    bool _isSkipTurn = false;
    /// <summary>
    /// Chooses the cooling-card strategy in the campaign loop: true waits a random delay and may
    /// skip the turn, false waits until that card's cooldown ends.
    /// </summary>
    bool _isCheckSkipTurn = true;
    /// <summary>
    /// Card id to "reload countdown running". It is set to true when a card is spawned and back to
    /// false when that card's countdown observable completes. Both StartGamePlan overloads rebuild
    /// it.
    /// </summary>
    public Dictionary<int, bool> StatusCooldownCardEnemys;

    public bool IsBattleEnd { get; set; }
    /// <summary>
    /// Per card id, holds the published countdown, its subscription and the last emitted value in
    /// CurrentCooldown. DisposeBattle disposes these subscriptions in campaign and bot modes.
    /// </summary>
    public Dictionary<int, DisposeEnemyData> disposableCooldownEnemy = new Dictionary<int, DisposeEnemyData>();
    #endregion

    private PopupDataBase _lastPopup;

    #region Override method

    /// <summary>
    /// The obscured-type crypto keys are changed first, before anything else reads obscured values,
    /// then the saved language file is loaded. DontDestroyOnLoad then keeps this manager through
    /// scene changes.
    /// </summary>
    protected override void Awake()
    {
        RandomizeObscuredVars(100, 1000);
        InitLanguage();
        DontDestroyOnLoad(gameObject);

        //Khoi tao jni resource android
        TouchScreenKeyboard.hideInput = true;
    }

    /// <summary>
    /// Rebuilds both registries from scratch, with one empty list per land in CharacterTarget. The
    /// earlier Clear calls matter: Add throws on a key that already exists, so a second call would
    /// fail without them.
    /// </summary>
    private void SetUp()
    {
        EnemyDataPosition.Clear();
        PlayerDataPosition.Clear();
        for (int i = 0; i < StaticDatagame.CharacterTarget.Length; i++)
        {
            EnemyDataPosition.Add(StaticDatagame.CharacterTarget[i], new List<Transform>());
            PlayerDataPosition.Add(StaticDatagame.CharacterTarget[i], new List<Transform>());
        }
    }

	#endregion

	#region Getter setter custom method

	/// <summary>
	/// Must run before Clear, AcceptBattle or any method that indexes EnemyDataPosition or
	/// PlayerDataPosition.
	/// </summary>
	public void Initialization()
    {
        SetUp();
    }

    /// <summary>
    /// Empties the lists but keeps their keys, so references to the dictionaries stay valid. It
    /// throws KeyNotFoundException if SetUp has not run yet.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < StaticDatagame.CharacterTarget.Length; i++)
        {
            EnemyDataPosition[StaticDatagame.CharacterTarget[i]].Clear();
            PlayerDataPosition[StaticDatagame.CharacterTarget[i]].Clear();
        }
    }

    #endregion

    #region Init GamePlan
    /// <summary>
    /// Scripted enemy plan. Fresh cooldown flags and holders are created for each entry that
    /// UniqueItem returns; Add throws if that result repeats a characterId. The plan is walked in
    /// order starting at entry 0, wrapping around at the end.
    /// </summary>
    public void StartGamePlan(List<GamePlan> gp)
    {
        disposableCooldownEnemy = new Dictionary<int, DisposeEnemyData>();
        StatusCooldownCardEnemys = new Dictionary<int, bool>();
        var _distinct = gp.ToArray().UniqueItem();
        foreach (var item in _distinct)
        {
            StatusCooldownCardEnemys.Add(item.characterId, false);
            DisposeEnemyData _disposeEnemy = new DisposeEnemyData();
            disposableCooldownEnemy.Add(item.characterId, _disposeEnemy);
        }
        // gp[0] is read directly, so an empty plan throws here. The coroutine is tagged with this
        // object's instance id and the game-plan tag, which lets killers match it.
        MEC.Timing.RunCoroutine(PlayTurn((List<GamePlan>)gp, 0, gp[0].characterId, gp[0].characterLevel), Singleton<Gamemanager>.Instance.gameObject.GetInstanceID(), StaticDatagame.GetTagGamePlan());
    }

    /// <summary>
    /// Bot deck mode. Each deck slot gets a cooldown flag and a holder, and a coroutine picks the
    /// highest-scored ready card each turn. A 500 ms loop also keeps re-choosing the player unit
    /// that the scoring aims at.
    /// </summary>
    public void StartGamePlan(List<SlotDeckBot> slotDeckBots)
    {
        disposableCooldownEnemy = new Dictionary<int, DisposeEnemyData>();
        StatusCooldownCardEnemys = new Dictionary<int, bool>();
        foreach (var item in slotDeckBots)
        {
            UltiGenerics.Add(StatusCooldownCardEnemys, item.characterId, false);
            DisposeEnemyData _disposeEnemy = new DisposeEnemyData();
            UltiGenerics.Add(disposableCooldownEnemy, item.characterId, _disposeEnemy);
        }
        // container is the same list object as slotDeckBots, so PlayTurn receives one list as both
        // the candidate list and the ready list. Removing a card from the ready list also removes
        // it from the candidates until its cooldown adds it back.
        var container = slotDeckBots;
        var containerCooldown = new List<SlotDeckBot>();

        MEC.Timing.RunCoroutine(
            PlayTurn(
                (List<SlotDeckBot>)slotDeckBots,
                container,
                containerCooldown,
                0
                ),
            Singleton<Gamemanager>.Instance.gameObject.GetInstanceID(),
            StaticDatagame.GetTagGamePlan()
        );

        Singleton<GuiLevelController>.Instance.PointCompetitor.Clear();
        Singleton<GuiLevelController>.Instance.ContainerCompetitor.Clear();
        // Every 500 ms, the player units are copied from PlayerDataPosition and their points are
        // reset to 0. The points are then scored by distance to the nearest enemy, by health and
        // by damage, and the highest scorer becomes CurrentTargetOfGod. The subscription is kept
        // so DisposeBattle can stop it.
        disposeCheckDistance = Observable
            .Interval(TimeSpan.FromMilliseconds(500))
            .Subscribe(x =>
            {
                Transform target1 = null;
                Singleton<GuiLevelController>.Instance.ContainerCompetitor = UltiGenerics.GetValuesDictionary<IECharacterLand, Transform>(Singleton<Gamemanager>.Instance.PlayerDataPosition);
                Singleton<GuiLevelController>.Instance.PointCompetitor.Clear();
                for (int i = 0; i < Singleton<GuiLevelController>.Instance.ContainerCompetitor.Count; i++)
                {
                    Singleton<GuiLevelController>.Instance.PointCompetitor.Add(0f);
                }
                target1 = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.GetNearestEnemy().Item2;
                Singleton<GuiLevelController>.Instance.EvalutePointDistance(Singleton<GuiLevelController>.Instance.PointCompetitor, Singleton<GuiLevelController>.Instance.ContainerCompetitor, target1, 0f, 10f, 1f, 2f);
                Singleton<GuiLevelController>.Instance.EvalutePointHealth(Singleton<GuiLevelController>.Instance.PointCompetitor, Singleton<GuiLevelController>.Instance.ContainerCompetitor, 0f, 10f);
                Singleton<GuiLevelController>.Instance.EvalutePointDamage(Singleton<GuiLevelController>.Instance.PointCompetitor, Singleton<GuiLevelController>.Instance.ContainerCompetitor, 0f, 10f);
                int maxV = 0;
                // The guard skips the assignment when MaxIndex reports a negative index. The
                // previous CurrentTargetOfGod then stays in place.
                maxV = Singleton<GuiLevelController>.Instance.PointCompetitor.MaxIndex().Item1;
                if (maxV >= 0)
                {
                    Singleton<GuiLevelController>.Instance.CurrentTargetOfGod = Singleton<GuiLevelController>.Instance.ContainerCompetitor[maxV]; /// point to god
                }
            });
    }
    #endregion

    /// <summary>
    /// Time scale goes back to 1 before the timers start, so the battle and double-energy schedules
    /// begin at normal speed. Both durations come from ConstantValue.
    /// </summary>
    public void StartClockTime()
    {
        StaticDatagame.SetScaleTime(1f);
        Singleton<GuiLevelController>.Instance.TimeBattle.StartScheduleTimeDoubleEnergy(Singleton<Gamemanager>.Instance.ConstantValue.time_start_double_energy);
        Singleton<GuiLevelController>.Instance.TimeBattle.StartScheduleTimeBattle(Singleton<Gamemanager>.Instance.ConstantValue.time_battle);
        Singleton<GuiLevelController>.Instance.EnergyBarController.EnergyStart();
    }

    IDisposable disposeCheckDistance;

    /// <summary>
    /// Marks the battle ended and stops the battle timers and effects. In campaign and bot modes it
    /// also stops the bot target loop and every card cooldown subscription. The PlayTurn coroutines
    /// are not killed here; QuitBattle kills them through Timing.KillCoroutines.
    /// </summary>
    public void DisposeBattle()
    {
        Singleton<Gamemanager>.Instance.IsBattleEnd = true;
        Singleton<GuiLevelController>.Instance.CardToMove.gameObject.SetActive(false);
        Singleton<GuiLevelController>.Instance.MapWeather.DisposeWakeupEffect();
        Singleton<GuiLevelController>.Instance.TimeBattle.DisposableAll();
        if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN || Config.GameplayType == GAMEPLAY_TYPE.BOT)
        {
            disposeCheckDistance?.Dispose();
            foreach (var key in disposableCooldownEnemy.Keys)
            {
                disposableCooldownEnemy[key].DisposableEnemy?.Dispose();
            }
        }
    }
    /// <summary>
    /// Handles one campaign turn, then starts a new coroutine for the next one and ends; the loop
    /// is this chain, not a while. There are three outcomes: spawn and advance, skip and advance,
    /// or start the same turn again. The last outcome makes low energy a one-frame polling loop.
    /// </summary>
    IEnumerator<float> PlayTurn(List<GamePlan> gamePlan, int turn, int enemyId, int levelEnemy, bool active = true)
    {
        while (IsPauseGamePlan)
        {
            yield return Timing.WaitForOneFrame;
        }
        // A cooling card means the plan's next card cannot be played yet. The wait below decides
        // whether to keep waiting for it or give the turn up.
        if (StatusCooldownCardEnemys[enemyId])
        {
            /// Hên có thể đánh liên tiếp mà ko cần chờ quá trình spawm thẻ bài từ người chơi.
            if (_isCheckSkipTurn)
            {
                int indexCharacter = (int)this.Enemydata[enemyId].CharacterCard;
                // RangeTime is indexed by the card's CharacterCard value. The float drawn between
                // x and y is truncated, so a range of (2,5) waits 2, 3 or 4 whole seconds, and 5
                // only on an exact draw.
                int _timeDelay = (int)Random.Range(Singleton<GuiLevelController>.Instance.GameplaySetting.RangeTime[indexCharacter].x, Singleton<GuiLevelController>.Instance.GameplaySetting.RangeTime[indexCharacter].y);
                yield return Timing.WaitForSeconds(_timeDelay);
                if (!StatusCooldownCardEnemys[enemyId])
                {
                    _isSkipTurn = false;
                }
                else
                {
                    _isSkipTurn = true;
                }

            }
            else
            {
                yield return Timing.WaitUntilTrue(() => !StatusCooldownCardEnemys[enemyId]);
            }
        }
        else
        {
            yield return Timing.WaitForOneFrame;
        }

        // Spawns only if the truncated energy covers the Mana, the card is not cooling and no skip
        // is pending. For example, 5.8 energy counts as 5, which is enough for a card costing 5.
        if ((int)this.EnergyEnemy.CurrentEnergy >= this.Enemydata[enemyId].Mana && !StatusCooldownCardEnemys[enemyId] && !_isSkipTurn)
        {
            var _data = Singleton<Gamemanager>.Instance.Enemydata[enemyId];

            StatusCooldownCardEnemys[enemyId] = true;
            // Countdown length is TimeReloadCard divided by the time scale, with a scale of 0
            // treated as 1 to avoid dividing by zero. The result is truncated, so reload 5 at
            // scale 2 gives 2, and at scale 0 gives 5. Publish makes it connectable, so the
            // subscription below is attached before Connect starts it.
            var CooldownConnectableObservable = UltiGenerics
                .CreateCountDownObservable((int)((_data.TimeReloadCard) / (StaticDatagame.GetScaleTime() == 0 ? 1 : StaticDatagame.GetScaleTime()))).Publish();
            disposableCooldownEnemy[enemyId].CooldownObservable = CooldownConnectableObservable;
            // Each tick stores the remaining value. On completion the card is released for play,
            // the subscription is disposed, and the connection Connect hands back is disposed to
            // stop the source.
            disposableCooldownEnemy[enemyId].DisposableEnemy = disposableCooldownEnemy[enemyId].CooldownObservable.Subscribe(
                a => disposableCooldownEnemy[enemyId].CurrentCooldown = a,
                () =>
                {
                    StatusCooldownCardEnemys[enemyId] = false;
                    disposableCooldownEnemy[enemyId].DisposableEnemy?.Dispose();
                    CooldownConnectableObservable.Connect().Dispose();
                }
            );
            CooldownConnectableObservable.Connect();

            Energy temp = Singleton<Gamemanager>.Instance.EnergyEnemy;
            temp.CurrentEnergy = temp.CurrentEnergy - _data.Mana;
            var randomTarget = 0f;
            var nearestazd = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.GetNearestEnemy();
            randomTarget = nearestazd.Item1;
            // The spawn x is the nearest enemy distance negated, mirroring it to the enemy side.
            // The y comes from the card and the z from enemy_start_point[2].
            GamePlayDataController.Instance.RequestSpawnCard(enemyId, levelEnemy, new Vector3(-1 * randomTarget, Singleton<GuiLevelController>.Instance.GetPositionY(enemyId), ConstantValue.enemy_start_point[2]), false, false);
            turn += 1;
            // The turn wraps around the plan: with 3 entries, turn 2 becomes 3 % 3 = 0.
            turn %= gamePlan.Count;
            MEC.Timing.RunCoroutine(PlayTurn(gamePlan, turn, gamePlan[turn].characterId, gamePlan[turn].characterLevel), Singleton<Gamemanager>.Instance.gameObject.GetInstanceID(), StaticDatagame.GetTagGamePlan());
        }
        else if (_isSkipTurn)
        {
            // Clearing the shared skip flag here keeps the next turn from skipping as well.
            _isSkipTurn = false;
            turn += 1;
            turn %= gamePlan.Count;
            MEC.Timing.RunCoroutine(PlayTurn(gamePlan, turn, gamePlan[turn].characterId, gamePlan[turn].characterLevel), Singleton<Gamemanager>.Instance.gameObject.GetInstanceID(), StaticDatagame.GetTagGamePlan());
        }
        else
        {
            // Nothing was spawned, so the same turn runs again. It waits one frame first when the
            // card is not cooling, or waits on the cooldown or random delay otherwise.
            MEC.Timing.RunCoroutine(PlayTurn(gamePlan, turn, gamePlan[turn].characterId, gamePlan[turn].characterLevel), Singleton<Gamemanager>.Instance.gameObject.GetInstanceID(), StaticDatagame.GetTagGamePlan());
        }
    }


    #region AI TURN, Store variables turns

    /// <summary>
    /// Bot turn. It waits for at least one ready card, rescores the ready cards against
    /// CurrentTargetOfGod, and plays the best one once energy allows. It then starts the next turn
    /// as a new coroutine.
    /// </summary>
    IEnumerator<float> PlayTurn(List<SlotDeckBot> container, List<SlotDeckBot> containerSpawn, List<SlotDeckBot> containerCooldown, int turn)
    {
        while (IsPauseGamePlan)
        {
            yield return Timing.WaitForOneFrame;
        }
        if (containerSpawn.IsNullOrEmpty())
        {
            // StartGamePlan passes one list as both container and containerSpawn, so this wait
            // also guarantees Aggregate below has at least one element.
            yield return Timing.WaitUntilTrue(() => (containerSpawn.Count > 0));

        }
        Singleton<GuiLevelController>.Instance.PointOfMaxtrix(Singleton<GuiLevelController>.Instance.CurrentTargetOfGod, containerSpawn);
        // Aggregate keeps the first card when points are equal, because the comparison is strict.
        // FindAll then gathers every card with the top score and one is chosen at random. With
        // points 3, 5, 5, the two cards scoring 5 each have an even chance.
        var turnElement = container.Aggregate((i1, i2) => (i1.point > i2.point ? i1 : i2));
        var pointMax = turnElement.point;
        var responseContainer = container.FindAll(a => a.point == pointMax).ToList();
        turnElement = responseContainer.GetRandomItemInList();

        if (turnElement != null)
        {
            // Waits for the chosen card's Mana against the truncated energy. A card costing 4 is
            // not played at 3.9 energy.
            if (Singleton<Gamemanager>.Instance.Enemydata[turnElement.characterId].Mana > (int)this.EnergyEnemy.CurrentEnergy)
            {
                yield return Timing.WaitUntilTrue(
                    () =>
                    (Singleton<Gamemanager>.Instance.Enemydata[turnElement.characterId].Mana <= (int)this.EnergyEnemy.CurrentEnergy));
            }
            else
            {
                yield return Timing.WaitForOneFrame;
            }


            // The played card's point and queue count are reset, and it moves from the ready list
            // to the cooldown list. Every card still ready then has numberInQueue increased, so
            // that field counts how many plays a card has waited through.
            turnElement.point = 0;
            turnElement.numberInQueue = 0;
            containerSpawn.Remove(turnElement);
            containerCooldown.Add(turnElement);

            foreach (var element in containerSpawn)
            {
                element.numberInQueue++;
            }
            var _data = Singleton<Gamemanager>.Instance.Enemydata[turnElement.characterId];
            Singleton<Gamemanager>.Instance.StatusCooldownCardEnemys[turnElement.characterId] = true;

            var cooldownConnectableObservable = UltiGenerics
                .CreateCountDownObservable((int)((_data.TimeReloadCard) / (StaticDatagame.GetScaleTime() == 0 ? 1 : StaticDatagame.GetScaleTime()))).Publish();
            disposableCooldownEnemy[turnElement.characterId].CooldownObservable = cooldownConnectableObservable;
            disposableCooldownEnemy[turnElement.characterId].DisposableEnemy = disposableCooldownEnemy[turnElement.characterId].CooldownObservable
                .Subscribe(
                a => disposableCooldownEnemy[turnElement.characterId].CurrentCooldown = a,
                () =>
                {
                    // Completion puts the card back in the ready list, which releases the wait at
                    // the start of a turn that found the list empty. The rest mirrors the campaign
                    // loop: clear the flag, drop the subscription and stop the source.
                    containerSpawn.Add(turnElement);
                    containerCooldown.Remove(turnElement);
                    StatusCooldownCardEnemys[turnElement.characterId] = false;
                    disposableCooldownEnemy[turnElement.characterId].DisposableEnemy?.Dispose();
                    cooldownConnectableObservable.Connect().Dispose();
                });
            cooldownConnectableObservable.Connect();

            Energy temp = Singleton<Gamemanager>.Instance.EnergyEnemy;
            temp.CurrentEnergy = temp.CurrentEnergy - _data.Mana;
            var randomTarget = 0f;
            var nearestazd = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.GetNearestEnemy();
            randomTarget = nearestazd.Item1;
            GamePlayDataController.Instance.RequestSpawnCard(turnElement.characterId, turnElement.characterLevel, new Vector3(-1 * randomTarget, Singleton<GuiLevelController>.Instance.GetPositionY(turnElement.characterId), ConstantValue.enemy_start_point[2]), false, false);
            turn += 1;


            // One frame passes before the next turn begins, so each frame plays at most one card.
            yield return Timing.WaitForOneFrame;
            MEC.Timing.RunCoroutine(PlayTurn(container, containerSpawn, containerCooldown, turn), Singleton<Gamemanager>.Instance.gameObject.GetInstanceID(), StaticDatagame.GetTagGamePlan());
        }
        else
        {
            // Used when no card could be picked. The AI waits time_wait_play_turn seconds before
            // trying again.
            yield return Timing.WaitForSeconds(Singleton<Gamemanager>.Instance._constantValue.time_wait_play_turn);
            MEC.Timing.RunCoroutine(PlayTurn(container, containerSpawn, containerCooldown, turn), Singleton<Gamemanager>.Instance.gameObject.GetInstanceID(), StaticDatagame.GetTagGamePlan());
        }
    }
    #endregion

    #region Spawn

    /// <summary>
    /// Enemy spawn. x is mirrored, while y and z come from the card and enemy_start_point. Troop
    /// spawns are placed relative to the nearest opposing unit, and multi-unit cards are laid out
    /// in a ring. Summons start their AI at once; other troops get a deploy clock through
    /// CreateDeploy. For groups the last member created is returned.
    /// </summary>
    public Transform SpawnEnemyUnit(int level, int id, Vector3 pos, int genID, float delay, bool isLinear, bool isSummon = false)
    {
        pos.x *= -1;
        pos.y = Singleton<GuiLevelController>.Instance.GetPositionY(id);
        pos.z = ConstantValue.enemy_start_point[2];
        Transform target = null;
        List<Transform> groupSpawning = null;
        if (!UltiGenerics.ExistInSpellCollection(id) && !isSummon)
        {
            float distanceTarget = 0f;
            var targetnearest = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.GetNearestEnemy();
            distanceTarget = targetnearest.Item1;
            target = targetnearest.Item2;
            // The spawn cannot land short of the nearest opposing unit: with that unit at 6, a
            // request at 4 moves to 6.
            if (pos.x < distanceTarget)
            {
                pos.x = distanceTarget;
            }

            // If the nearest opposing unit is more than 5 beyond the enemy start x, the spawn
            // snaps to the start x. For example, start 8 and nearest 14 gives x = 8.
            if (distanceTarget > (ConstantValue.enemy_start_point[0] + 5))
            {
                pos.x = ConstantValue.enemy_start_point[0];
            }
        }

        Transform temp = null;
        if (!isSummon)
        {
            // Multi-unit cards are placed evenly on a circle of radius
            // DefaultSpaceBetweenCharacter. For example, NumberSpam 4 with spacing 1 gives offsets
            // (1,0), (0,1), (-1,0), (0,-1), and delayMoveAnimRate values 0, 0.25, 0.5 and 0.75.
            // Each unit's attack range is changed by its x offset so the group reaches the same
            // line: enemies face -x, so a member further back (+x) gets that much more range.
            // genID is pre-incremented, so group members get consecutive ids after the passed one.
            if (Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam > 1)
            {
                groupSpawning = new List<Transform>();
                for (int i = 0; i < Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam; i++)
                {
                    var _temp_x = DefaultSpaceBetweenCharacter * Mathf.Cos(Mathf.Deg2Rad * i * 360 / Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam);
                    var _temp_y = DefaultSpaceBetweenCharacter * Mathf.Sin(Mathf.Deg2Rad * i * 360 / Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam);
                    var temp_pos = new Vector3(pos.x - DefaultSpaceBetweenCharacter + _temp_x, pos.y + _temp_y, pos.z);
                    temp = CreateGameObject(enemyId: id, level, startPoint: temp_pos, genID: ++genID, MovingDirection.Right, KindOfEnemy.Enemy);
                    groupSpawning.Add(temp);

                    var _char = temp?.GetComponent<Character>();
                    var dataChar = _char.Data;
                    dataChar.RangeAttack += _temp_x;
                    _char.delayMoveAnimRate = i * 1f / Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam;
                }
            }
            else
            {
                temp = CreateGameObject(id, level, pos, genID, MovingDirection.Right, KindOfEnemy.Enemy);
            }
        }
        else
        {
            // Summons skip placement and the deploy clock. The AI is started directly, and its
            // end-of-summon event is wired to the controller's own handler.
            temp = CreateGameObject(id, level, pos, genID, MovingDirection.Right, KindOfEnemy.Enemy);
            var aiController = temp.GetComponent<AiEnemyController>();
            aiController.Start();
            aiController.CharacterEventHandler.ActionEndSummon += aiController.OnEnDeployVirtualSummon;
        }
       
        if (!UltiGenerics.ExistInSpellCollection(id) && !isSummon)
        {
            // Spells and summons get no deploy clock. Troops are only registered in battle once
            // CreateDeploy does it, directly or after the clock.
            CreateDeploy(temp, delay, target, isLinear, groupSpawning);
        }
        
        return temp;
    }

    /// <summary>
    /// Player spawn, mirroring SpawnEnemyUnit with the opposite direction and clamps. pos is first
    /// tested as a screen point against the choose area and the max summon area. A point outside
    /// both returns null before anything is created.
    /// </summary>
    public Transform SpawnPlayerUnit(int level, int id, Vector3 pos, int genID, float delay, bool isLinear, bool isSummon = false)
    {
        Transform result = null;
        if (!RectTransformUtility.RectangleContainsScreenPoint(Singleton<GuiLevelController>.Instance.ChooseArea, pos)
            && !RectTransformUtility.RectangleContainsScreenPoint(Singleton<GuiLevelController>.Instance.MaxSummonArea, pos))
        {
            return result;
        }

        Transform temp = null;
        Transform target = null;
        List<Transform> groupSpawning = null;
        if (!UltiGenerics.ExistInSpellCollection(id) && !isSummon)
        {
            float distanceTarget = 0f;
            var targetnearest = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.GetNearestPlayer();
            distanceTarget = targetnearest.Item1;
            target = targetnearest.Item2;
            // The mirror of the enemy clamp: a player spawn cannot pass the nearest opposing unit.
            // It snaps to the player start x when that unit is more than 5 behind it.
            if (pos.x > distanceTarget)
            {
                pos.x = distanceTarget;
            }

            if (distanceTarget < (ConstantValue.player_start_point[0] - 5))
            {
                pos.x = ConstantValue.player_start_point[0];
            }
        }

        ///Spawn
        if (!isSummon)
        {
            // Non-positive ids are rejected only on the non-summon path. A summon reaches
            // CreateGameObject with whatever id it was given.
            if (id <= 0) { return null; }
            if (Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam > 1)
            {
                groupSpawning = new List<Transform>();
                for (int i = 0; i < Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam; i++)
                {
                    var _temp_x = DefaultSpaceBetweenCharacter * Mathf.Cos(Mathf.Deg2Rad * i * 360 / Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam);
                    var _temp_y = DefaultSpaceBetweenCharacter * Mathf.Sin(Mathf.Deg2Rad * i * 360 / Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam);
                    var temp_pos = new Vector3(pos.x + DefaultSpaceBetweenCharacter + _temp_x, pos.y + _temp_y, pos.z);
                    temp = CreateGameObject(enemyId: id, level, startPoint: temp_pos, genID: ++genID, MovingDirection.Left, KindOfEnemy.Player);
                    groupSpawning.Add(temp);
                    var _char = temp?.GetComponent<Character>();
                    var dataChar = _char.Data;
                    // The group centre sits one radius ahead at pos.x + spacing, and range is
                    // reduced by the x offset. With NumberSpam 2 and spacing 1, the members sit at
                    // pos.x+2 and pos.x with range changes of -1 and +1.
                    dataChar.RangeAttack -= _temp_x;
                    _char.delayMoveAnimRate = i * 1f / Singleton<Gamemanager>.Instance.Enemydata[id].NumberSpam;
                }
            }
            else
            {
                temp = CreateGameObject(id, level, pos, genID, MovingDirection.Left, KindOfEnemy.Player);
            }
        }
        else /// Hiện tại mới chỉ dành cho Slime (1 tích trứng thành 2 con).
        {
            temp = CreateGameObject(id, level, pos, genID, direction: MovingDirection.Left, KindOfEnemy.Player);
            var aiController = temp.GetComponent<AiEnemyController>();
            aiController.Start();
            aiController.CharacterEventHandler.ActionEndSummon += aiController.OnEnDeployVirtualSummon;
        }

        if (!UltiGenerics.ExistInSpellCollection(id) && !isSummon)
        {
            CreateDeploy(temp, delay, target, isLinear, groupSpawning);
        }
        return temp;
    }

    #endregion

    #region CreateGameObject

    /// <summary>
    /// Builds a unit's stats from its base card data and the per-level row at index level-1. Any
    /// exception, such as an unknown id or level 0, which would read index -1, returns null instead
    /// of throwing.
    /// </summary>
    public CharacterData GetCharacterData(int enemyId, int level, MovingDirection direction = MovingDirection.Left, KindOfEnemy kindOfEnemy = KindOfEnemy.Player)
    {
        try
        {

            var enemyData = Singleton<Gamemanager>.Instance.Enemydata[enemyId];
            var enemyDataLevels = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[enemyId][level - 1];
            return new CharacterData(level,
                enemyDataLevels.health,
                enemyData.CountDown,
                enemyDataLevels.damage,
                enemyData.MoveSpeed,
                enemyData.RangeAttack,
                enemyData.CharacterCard,
                enemyData.CharacterTargetAttacks,
                enemyData.CharacterLand,
                enemyData.CharacterType,
                enemyData.CharacterSubType,
                enemyData.IsAttackMultiTarget, enemyId,
                direction: direction, kind: kindOfEnemy);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Creates one unit or spell from the pools. For a spell, the target and start point are chosen
    /// first; in campaign or bot mode an enemy spell with no target returns null. Position, scale,
    /// stats, spell activation, health and skills are then set up in that order.
    /// </summary>
    public Transform CreateGameObject(int enemyId,
        int level,
        Vector3 startPoint,
        int genID,
        MovingDirection direction = MovingDirection.Left,
        KindOfEnemy kinfofEnemy = KindOfEnemy.Player)
    {
        GameObject temp = null;
        var targetPoint = Vector3.zero;
        //trường hợp là phép thuật
        if (UltiGenerics.ExistInSpellCollection(enemyId))
        {
            if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN || Config.GameplayType == GAMEPLAY_TYPE.BOT)
            {
                if (kinfofEnemy == KindOfEnemy.Enemy)
                {
                    // SetupForSpell may move startPoint onto the chosen target. The unit is then
                    // spawned at the target rather than the requested point.
                    if (!SetupForSpell(enemyId, ref targetPoint, ref startPoint))
                    {
                        return null; //neu tra ve false thi ket thuc
                    }
                }
                
                else
                {
                    targetPoint = startPoint;
                    if (enemyId == 44)
                    {
                        // GetTowerTranform(KindOfEnemy.Enemy) searches PlayerDataPosition, so this
                        // start x is the tower registered on the player side. The height is a
                        // fixed 3.78.
                        startPoint = new Vector3(GetTowerTranform(KindOfEnemy.Enemy).localPosition.x, 3.78f, 0);
                    }
                }
            }
            else if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
            {
                targetPoint = startPoint;
                if (enemyId == 44)
                {
                    startPoint = new Vector3(GetTowerTranform(KindOfEnemy.Enemy).localPosition.x, 3.78f, 0);
                }
            }
        }
        Lean.Pool.LeanPoolExecutable _prefabTemp = null;
        // The pool for this id is initialised before each fetch, on the side's own pool. Both
        // sides look the executable up under the "Enemy" key.
        if (kinfofEnemy == KindOfEnemy.Enemy)
        {
            Singleton<GuiLevelController>.Instance.PoolEnemyGameplan.InitObjectPoolEnemyArena(enemyId);
            Singleton<GuiLevelController>.Instance.poolEnemyGameplanExe.Init(Singleton<GuiLevelController>.Instance.PoolEnemyGameplan);
            _prefabTemp = Singleton<GuiLevelController>.Instance.poolEnemyGameplanExe.GetPoolExecutable(enemyId, "Enemy");
        }
        else if (kinfofEnemy == KindOfEnemy.Player)
        {
            Singleton<GuiLevelController>.Instance.PoolPlayer.InitObjectPoolPlayerArena(enemyId);
            Singleton<GuiLevelController>.Instance.poolPlayerExe.Init(Singleton<GuiLevelController>.Instance.PoolPlayer);
            _prefabTemp = Singleton<GuiLevelController>.Instance.poolPlayerExe.GetPoolExecutable(enemyId, "Enemy");
        }

        temp = _prefabTemp.SpawnPrefab(_prefabTemp.transform, startPoint + new Vector3(0, Singleton<Gamemanager>.Instance.Enemydata[enemyId].YOffset, 0), kinfofEnemy);
        // After SpawnPrefab, localPosition is set to the same point plus YOffset. The unit ends
        // there relative to its parent, whatever SpawnPrefab did with the position.
        temp.transform.localPosition = startPoint + new Vector3(0, Singleton<Gamemanager>.Instance.Enemydata[enemyId].YOffset, 0);
        temp.transform.localScale = new Vector3((float)UltiGenerics.LocalScaleEnemy(kinfofEnemy, enemyId), 1, 1);
        // For id 44, only the z component of the current rotation is kept, multiplied by the
        // integer value of direction.
        if (enemyId == 44)
        {
            temp.transform.localRotation = new Quaternion(0,
                0,
                (int)direction * temp.transform.localRotation.z,
                0);
        }

        Character temp_char = temp.GetComponent<Character>();
        temp_char.GenID = genID;

        if (kinfofEnemy == KindOfEnemy.Enemy)
        {
            CallEffectTowerEnemy();
            // Data must be set before ActiveSpell and SetUpSkill below, since both read the unit's
            // data. The tower effect on the spawning side is triggered first.
            temp_char.Data = GetCharacterData(enemyId, level, MovingDirection.Right, KindOfEnemy.Enemy);
        }
        else
        {
            CallEffectTowerPlayer();
            temp_char.Data = GetCharacterData(enemyId, level, MovingDirection.Left, KindOfEnemy.Player);
        }

        ///khi gọi spell

        ActiveSpell(enemyId, temp, targetPoint, kinfofEnemy);

        ChangeLocalScaleDamageTextFloat(temp);

        temp_char.SetLifeTimeEnd();

        // IsInitData is raised only after data, spell, damage text and lifetime are in place.
        temp_char.IsInitData = true;

        var health = temp.GetComponent<Health>();
        if (health != null)
        {
            health.Initialization();
            // Towers keep their own bars; only non-tower units have their health bar and progress
            // bar initialised here.
            if (!health.IsTower)
            {
                health.HealthBar.Initiation();
                health.HealthBar._progressBar?.Initiation();
            }
        }
        // Skills are set up from the card's SkillDatas at the unit's level. Spells and ids listed
        // in EnemySkipSetupSkill are left out.
        if (temp_char.Data.CharacterLand != IECharacterLand.Spell &&
            !UltiGenerics.ExistIdInList((int)temp_char.Data.IdEnemy, StaticDatagame.EnemySkipSetupSkill))
            temp_char.SetUpSkill(Enemydata[enemyId].SkillDatas, (int)temp_char.Data.EnemyLevel);
        return temp.transform;
    }

    /// <summary>
    /// Registers a deployed unit: its id goes into the side's battle id list, which keeps
    /// duplicates. Non-spells are also added to the side's registry under their land, and that
    /// side's cached positions are recalculated. OnEndDeploy runs last, after registration.
    /// </summary>
    public void AcceptBattle(AiEnemyController aiEnemy)
    {
        if (aiEnemy.Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
        {
            IdBattleEnemy.Add((int)aiEnemy.Character.Data.IdEnemy);
            if (aiEnemy.Character.Data.CharacterLand != IECharacterLand.Spell)
            {
                EnemyDataPosition[aiEnemy.Character.Data.CharacterLand].Add(aiEnemy.transform);
                Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.CaculatePositionEnemyCollect();
            }
        }
        else
        {
            IdBattlePlayer.Add((int)aiEnemy.Character.Data.IdEnemy);
            if (aiEnemy.Character.Data.CharacterLand != IECharacterLand.Spell)
            {
                Singleton<Gamemanager>.Instance.PlayerDataPosition[aiEnemy.Character.Data.CharacterLand].Add(aiEnemy.transform);
                Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.CaculatePositionPlayerCollect();
            }
        }

        aiEnemy.OnEndDeploy();
    }

    void CallEffectTowerEnemy()
    {
        // Rotates the tower's child at index 1 for 1.5, so it depends on the tower's child order.
        // It runs on every enemy-side spawn.
        Singleton<GuiLevelController>.Instance.GetTowerEnemy.transform.GetChild(1).GetComponent<ETFXRotation>().StartRotate(1.5f);
    }

    void CallEffectTowerPlayer()
    {
        Singleton<GuiLevelController>.Instance.GetTower.transform.GetChild(1).GetComponent<ETFXRotation>().StartRotate(1.5f);
    }

    /// <summary>
    /// Keeps floating damage text unmirrored. A unit at scale x 1 gets a positive text scale, and
    /// any other scale gets a negative one, so a parent at -1 times a child at -|x| stays positive.
    /// </summary>
    static void ChangeLocalScaleDamageTextFloat(GameObject temp)
    {
        var _ui = temp.GetComponent<CharacterUI>();
        if (_ui)
        {
            var _tranform = _ui.RootDamageTextFloat;

            if (temp.transform.localScale.x == 1)
                _tranform.localScale =
                    new Vector3(Math.Abs(_tranform.localScale.x), _tranform.localScale.y, _tranform.localScale.z);
            else
                _tranform.localScale =
                    new Vector3(-Math.Abs(_tranform.localScale.x), _tranform.localScale.y, _tranform.localScale.z);
        }
    }

    #endregion


    #region Get Data


    #region Upgrade, Show Card In Bag

    public int GetCoinNeedUpgradeNextLevel(int enemyId, int currentLevel)
    {
        // Level rows are 1-based at index level-1, so index currentLevel is the next level's row
        // and its cost. With 3 levels, currentLevel 2 reads the level-3 cost, and currentLevel 3
        // returns 0.
        if (currentLevel < Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[enemyId].Count)
        {
            return Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[enemyId][currentLevel].coinUpgrade;
        }
        else
            return 0;
    }

    public int GetCardMaxLevel(int enemyId)
    {
        // The number of level rows is the card's highest level.
        return Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[enemyId].Count;
    }
    #endregion

    #region Init data

    public void PreIniData()
    {
        // InitDataDone is false while this runs and true after. The FirstInit key is written and
        // saved only when it still reads 0.
        StaticDatagame.InitDataDone = false;

        if (PlayerPrefs.GetInt("FirstInit") == 0)
        {
            PlayerPrefs.SetInt("FirstInit", 1);
            PlayerPrefs.Save();
        }

        StaticDatagame.InitDataDone = true;
    }
    #endregion

    #endregion

    #region Active Spell

    /// <summary>
    /// Weighted pick of a troop subtype to aim at, using cumulative thresholds. With rates 2, 3 and
    /// 5, the bounds are 2, 5 and 10 and rand falls in [0,10). If the drawn band has no units, the
    /// next checks fall through, ending with tank then range. None is returned only when all three
    /// counts are zero.
    /// </summary>
    int AiActiveSpellForEnemy(int tankcount, int rangecount, int fightcount)
    {
        var rate_tank = Singleton<Gamemanager>.Instance.ConstantValue.rate_select_tank;
        var rate_range = rate_tank + Singleton<Gamemanager>.Instance.ConstantValue.rate_select_range;
        var rate_fight = rate_range + Singleton<Gamemanager>.Instance.ConstantValue.rate_select_fight;
        var rand = UnityEngine.Random.Range(0f, rate_fight);

        if (rate_tank > rand && tankcount > 0) return (int)IECharacterSubType.Tank;
        else if (rate_range > rand && rangecount > 0) return (int)IECharacterSubType.Range;
        else if (fightcount > 0) return (int)IECharacterSubType.Fight;
        else
        {
            if (tankcount > 0) return (int)IECharacterSubType.Tank;
            if (rangecount > 0) return (int)IECharacterSubType.Range;
        }
        return (int)IECharacterSubType.None;
    }

    /// <summary>
    /// Spell target among player units; only KindOfEnemy.Enemy fills the candidate list, any other
    /// kind returns null. Troops not of the picked subtype are removed, while non-troops stay. The
    /// entry with the lowest UltiGenerics.Value against this manager's local position wins.
    /// </summary>
    Transform GetTargetForSpell(IECharacterLand[] characterTargetAttacks, KindOfEnemy _kindOfEnemy)
    {
        var _tranform = transform;
        List<Transform> listEnemyInDirection = new List<Transform>();
        //đặt phép cho player
        if (_kindOfEnemy == KindOfEnemy.Enemy)
        {
            FindingTargetForSpellEnemy(listEnemyInDirection, characterTargetAttacks);
        }

        if (listEnemyInDirection.Count == 0)
        {
            return null;
        }

        int countTank = 0;
        int countRange = 0;
        int countFight = 0;
        
        //So sánh nhóm, số lượng lớn hơn
        foreach (var temp in listEnemyInDirection)
        {
            if (temp.GetComponent<Character>().Data.CharacterSubType == IECharacterSubType.Tank)
            {
                countTank++;
            }
            else if (temp.GetComponent<Character>().Data.CharacterSubType == IECharacterSubType.Range)
            {
                countRange++;
            }
            else if (temp.GetComponent<Character>().Data.CharacterSubType == IECharacterSubType.Fight)
            {
                countFight++;
            }
        }

        var _typeSpell = AiActiveSpellForEnemy(countTank, countRange, countFight);
        
        switch (_typeSpell)
        {
            case (int)IECharacterSubType.Tank:
                foreach (var element in listEnemyInDirection.ToArray())
                {
                    Character _data_element = element.GetComponent<Character>();
                    if (_data_element.Data.CharacterType == IECharacterType.Troop && _data_element.Data.CharacterSubType != IECharacterSubType.Tank)
                    {
                        listEnemyInDirection.Remove(element);
                    }
                }
                break;
            case (int)IECharacterSubType.Range:
                foreach (var element in listEnemyInDirection.ToArray())
                {
                    Character _data_element = element.GetComponent<Character>();
                    if (_data_element.Data.CharacterType == IECharacterType.Troop && _data_element.Data.CharacterSubType != IECharacterSubType.Range)
                    {
                        listEnemyInDirection.Remove(element);
                    }
                }
                break;
            case (int)IECharacterSubType.Fight:
                foreach (var element in listEnemyInDirection.ToArray())
                {
                    Character _data_element = element.GetComponent<Character>();
                    if (_data_element.Data.CharacterType == IECharacterType.Troop && _data_element.Data.CharacterSubType != IECharacterSubType.Fight)
                    {
                        listEnemyInDirection.Remove(element);
                    }
                }
                break;
            default:
                break;
        }
        // Sorting descending and taking the last entry selects the minimum value.
        listEnemyInDirection = listEnemyInDirection.OrderByDescending(foo =>
        {
            //tìm thằng gần nhất
            return UltiGenerics.Value(foo.localPosition, _tranform.localPosition);
        }).ToList();
        return listEnemyInDirection.LastOrDefault();
    }

    ///<summary>
    ///Tìm target cho enemy đặt phép thuật
    ///characterLand: mục tiêu, có thể là cha1 cái
    ///</summary>
    void FindingTargetForSpellEnemy(List<Transform> list, IECharacterLand[] characterLand)
    {
        // Appends every player-side transform for each listed land. A land listed twice adds its
        // units twice, and a land without a registry key throws.
        for (int i = 0; i < characterLand.Length; i++)
        {
            foreach (var item in Singleton<Gamemanager>.Instance.PlayerDataPosition[characterLand[i]])
            {
                list.Add(item);
            }
        }
    }

    ///<summary>
    /// Tìm target cho player đặt phép thuật
    ///</summary>
    Transform GetTargetForSpell(int _EnemyId, KindOfEnemy _kindOfEnemy = KindOfEnemy.Enemy)
    {
        // Targets enemy-side ground units that are not towers; the kind argument is not read. For
        // id 26, units below half health are preferred, so at max 100 health, 49 qualifies and 50
        // does not. If none qualify, every target is used; id 27 and all other ids use every
        // target directly.
        var _tranform = transform;
        // 1. Tìm target
        List<Transform> listTarget = new List<Transform>();

        foreach (var item in Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground])
        {
            if (item.gameObject.tag != "Tower")
                listTarget.Add(item);
        }

        if (listTarget.Count == 0)
        {
            return null;
        }
        List<Transform> listTarget2 = new List<Transform>();
        switch (_EnemyId)
        {
            case 26:
                foreach (var item in listTarget)
                {
                    if ((float)item.GetComponent<Character>().Data.CurrentHealth <
                        (float)item.GetComponent<Character>().Data.MaxHealth * 0.5f)
                    {
                        listTarget2.Add(item);
                    }
                }

                if (listTarget2.Count > 0)
                {
                    return GetTransformSpellFormList(_tranform, ref listTarget2);
                }

                return GetTransformSpellFormList(_tranform, ref listTarget);
            case 27:
                return GetTransformSpellFormList(_tranform, ref listTarget);
            default:
                return GetTransformSpellFormList(_tranform, ref listTarget);
        }
    }

    /// <summary>
    /// Same subtype pick as the other overload, but only troops are counted. The filter drops every
    /// entry whose subtype differs, troop or not, removing from the caller's list object. Through
    /// ref, the caller's variable is then replaced with the sorted copy.
    /// </summary>
    Transform GetTransformSpellFormList(Transform _tranform, ref List<Transform> list)
    {
        int countTank = 0, countRange = 0, countFight = 0;

        //So sánh nhóm, số lượng lớn hơn
        foreach (var temp in list)
        {
            if (temp.GetComponent<Character>().Data.CharacterType == IECharacterType.Troop)
            {
                switch (temp.GetComponent<Character>().Data.CharacterSubType)
                {
                    case IECharacterSubType.None:
                        break;
                    case IECharacterSubType.Tank:
                        countTank++;
                        break;
                    case IECharacterSubType.Range:
                        countRange++;
                        break;
                    case IECharacterSubType.Fight:
                        countFight++;
                        break;
                    default:
                        break;
                }
            }
        }

        var randType = AiActiveSpellForEnemy(countTank, countRange, countFight);
        switch (randType)
        {
            case (int)IECharacterSubType.Tank:
                foreach (var element in list.ToArray())
                {
                    Character _data_element = element.GetComponent<Character>();
                    if (_data_element.Data.CharacterSubType != IECharacterSubType.Tank)
                    {
                        list.Remove(element);
                    }
                }
                break;
            case (int)IECharacterSubType.Range:
                foreach (var element in list.ToArray())
                {
                    Character _data_element = element.GetComponent<Character>();
                    if (_data_element.Data.CharacterSubType != IECharacterSubType.Range)
                    {
                        list.Remove(element);
                    }
                }
                break;
            case (int)IECharacterSubType.Fight:
                foreach (var element in list.ToArray())
                {
                    Character _data_element = element.GetComponent<Character>();
                    if (_data_element.Data.CharacterSubType != IECharacterSubType.Fight)
                    {
                        list.Remove(element);
                    }
                }
                break;
            default:
                break;
        }

        list = list.OrderByDescending(foo =>
        {
            //tìm thằng gần nhất
            return UltiGenerics.Value(foo.localPosition, _tranform.localPosition);
        }).ToList();

        return list.LastOrDefault();
    }

    bool SetupForSpell(int _enemyId, ref Vector3 targetPoint, ref Vector3 startPoint)
    {
        // Enemy spell placement by id group. A false result makes CreateGameObject return null.
        // Ids in no group return true with both points unchanged, so targetPoint stays zero.
        if (UltiGenerics.ExistIdInList(_enemyId, new List<int>() { 17, 25, 45 }))
        {
            var x = GetTargetForSpell(new IECharacterLand[] { IECharacterLand.Ground, IECharacterLand.Fly }, KindOfEnemy.Enemy);
            if (x == null)
            {
                return false;
            }
            // The target's world x is used, with the card's row height and z 0. The spell then
            // starts on the target itself.
            targetPoint = new Vector3(x.position.x, Singleton<GuiLevelController>.Instance.GetPositionY(_enemyId), 0);
            startPoint = targetPoint;
        }
        else if (UltiGenerics.ExistIdInList(_enemyId, new List<int>() { 26, 27 }))
        {
            var x = GetTargetForSpell(_enemyId);
            if (x == null)
            {
                return false;
            }
            targetPoint = new Vector3(x.position.x, Singleton<GuiLevelController>.Instance.GetPositionY(_enemyId), 0);
            startPoint = targetPoint;
        }
        else if (UltiGenerics.ExistIdInList(_enemyId, new List<int>() { 44 }))
        {
            var x = GetTargetForSpell(new[] { IECharacterLand.Ground }, KindOfEnemy.Enemy);
            if (x == null)
            {
                return false;
            }
            targetPoint = new Vector3(x.position.x, Singleton<GuiLevelController>.Instance.GetPositionY(_enemyId), 0);
            // This group lands on the target but starts from the tower found by
            // GetTowerTranform(KindOfEnemy.Player), which searches EnemyDataPosition. The height
            // is a fixed 3.78.
            startPoint = new Vector3(GetTowerTranform(KindOfEnemy.Player).position.x, 3.78f, 0);
        }

        return true;
    }

    void ActiveSpell(int _enemyId, GameObject temp, Vector2 pointClickTarget, KindOfEnemy kindOfEnemy)
    {
        //call hàm active spell
        if (UltiGenerics.ExistIdInList(_enemyId, StaticDatagame.SpellCardCollection))
        {
            // Only ids in SpellCardCollection are activated. The target converts to Vector2 here,
            // dropping z.
            temp.GetComponent<BaseSpell>().Active(kindOfEnemy, pointClickTarget);
        }
    }

    #endregion

    #region Trạng thái của nhân vật (bại trận, câm)

    public void RemoveStatus(EnemyStates.CharacterStatus status, Character _char)
    {
        // Removes a single occurrence, and only if the status is present.
        if (CheckStatus(status, _char))
        {
            _char.Data.Status.Remove(status);
        }
    }

    public void AddStatus(EnemyStates.CharacterStatus status, Character _char)
    {
        // Keeps the status list free of duplicates. An empty list takes the status directly, and
        // otherwise it is added only when absent.
        if (_char == null) return;
        if (_char.Data.Status == null || _char.Data.Status.Count == 0)
        {
            _char.Data.Status.Add(status);
            return;
        }

        foreach (var item in _char.Data.Status.ToArray())
        {
            if (item == status) return;
        }

        _char.Data.Status.Add(status);
    }

    public bool CheckStatus(EnemyStates.CharacterStatus status, Character _char)
    {
        // Scans a copy of the list, so changes made to the list while scanning do not break the
        // loop.
        foreach (var item in _char.Data.Status.ToArray())
        {
            if (item == status) return true;
        }

        return false;
    }

    #endregion

    #region Event change scale time

    /// <summary>
    ///     Lấy index skeleton animation để set Event change time scale qua lại
    /// </summary>
    /// <param name="nameAniamtion"></param>
    /// <returns></returns>
    public int GetIndexAnimationSpine(string nameAniamtion, Spine.Unity.SkeletonAnimation _skeleton)
    {
        // Linear search by animation name. When no name matches, the result is 0, the same as a
        // match on the first animation.
        for (int i = 0; i < _skeleton.skeletonDataAsset.GetSkeletonData(true).animations.Items.Length; i++)
        {
            if (_skeleton.skeletonDataAsset.GetSkeletonData(true).animations.Items[i].name == nameAniamtion)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    ///     Lấy duration animation
    /// </summary>
    /// <param name="animationName"></param>
    /// <returns></returns>
    public float GetDurationAnimation(string animationName, Spine.Unity.SkeletonAnimation _skeleton)
    {
        int nameA = GetIndexAnimationSpine(animationName, _skeleton);
        // Duration in real time: 2 seconds at timeScale 0.5 gives 4 seconds. A timeScale of 0
        // gives an infinite result under float division.
        return (((float)_skeleton.skeletonDataAsset.GetSkeletonData(true).animations.Items[nameA].duration) / _skeleton.timeScale);
    }

    #endregion

    #region Get Tower

    public Transform GetTowerTranform(KindOfEnemy kindEnemy)
    {
        // The argument names the opponent: Enemy searches the player registry and any other value
        // searches the enemy registry. The first Ground entry tagged "Tower" is returned, or null
        // if there is none.
        if (kindEnemy == KindOfEnemy.Enemy)
        {
            foreach (var element in Singleton<Gamemanager>.Instance.PlayerDataPosition[IECharacterLand.Ground].ToArray())
            {
                if (element.gameObject.tag == "Tower")
                {
                    return element;
                }
            }
        }
        else
        {
            foreach (var element in Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground].ToArray())
            {
                if (element.gameObject.tag == "Tower")
                {
                    return element;
                }
            }
        }
        return null;
    }

    #endregion

    #region Luu, Giai Phong Nhan vat

    public void FrozenAllMap()
    {
    }

    public void ReleaseCharacter(List<Transform> _transforms)
    {
    }

    public void ReleaseAllMap()
    {
    }

    public void ShowCharacterInMap(Transform _tranformCharacter)
    {
        // Throws if the transform lacks a MeshRenderer or BoxCollider2D.
        _tranformCharacter.GetComponent<MeshRenderer>().enabled = true;
        _tranformCharacter.GetComponent<BoxCollider2D>().enabled = true;
    }

    public void ShowCharaterAllMap()
    {
        foreach (IECharacterLand item in StaticDatagame.CharacterTarget)
        {
            foreach (Transform player in Singleton<Gamemanager>.Instance.PlayerDataPosition[item])
            {
                ShowCharacterInMap(player);
            }

            foreach (Transform enemy in Singleton<Gamemanager>.Instance.EnemyDataPosition[item])
            {
                ShowCharacterInMap(enemy);
            }
        }
    }

    public void TurnOffHitAttackAllMap()
    {
        foreach (IECharacterLand item in StaticDatagame.CharacterTarget)
        {
            foreach (Transform player in Singleton<Gamemanager>.Instance.PlayerDataPosition[item])
            {
                // For every registered unit on both sides, the children of its endLightning
                // transform are removed.
                UltiGenerics.RemoveChildOfTransform(player.GetComponent<CharacterUI>().endLightning);
            }

            foreach (Transform enemy in Singleton<Gamemanager>.Instance.EnemyDataPosition[item])
            {
                UltiGenerics.RemoveChildOfTransform(enemy.GetComponent<CharacterUI>().endLightning);
            }
        }
    }

    public void HideCharacter(Transform characterTransform, KindOfEnemy kindEnemy)
    {
        if (kindEnemy == KindOfEnemy.Enemy)
        {
            // Only the Ground list is searched, so a hidden unit of another land stays registered
            // while its renderer, collider and health bar are turned off.
            Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground].Remove(characterTransform);
        }
        else
        {
            Singleton<Gamemanager>.Instance.PlayerDataPosition[IECharacterLand.Ground].Remove(characterTransform);
        }
        characterTransform.GetComponent<MeshRenderer>().enabled = false;
        characterTransform.GetComponent<BoxCollider2D>().enabled = false;
        characterTransform.GetComponent<Health>().HideHealthBar();

    }

    public void ReleaseCharacter(Transform characterTransform, KindOfEnemy kindEnemy)
    {
        if (kindEnemy == KindOfEnemy.Enemy)
        {
            // Re-adds the unit to the side's Ground list, appended at the end, and turns its
            // renderer and collider back on.
            Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground].Add(characterTransform);
        }
        else
        {
            Singleton<Gamemanager>.Instance.PlayerDataPosition[IECharacterLand.Ground].Add(characterTransform);
        }
        characterTransform.GetComponent<MeshRenderer>().enabled = true;
        characterTransform.GetComponent<BoxCollider2D>().enabled = true;
        characterTransform.GetComponent<Health>().HideHealthBar();

    }

    #endregion

    #region Init Energy

    public void InitEnergy(int maxEP, int currentEP, float speedChargeEP, float timeChargeOneEP, int maxEE, int currentEE, float speedChargeEE, float timeChargeOneEE)
    {
        // Both pools are replaced with new objects, so values from an earlier battle do not carry
        // over.
        this.EnergyPlayer = new Energy(maxEP, currentEP, speedChargeEP, timeChargeOneEP);
        this.EnergyEnemy = new Energy(maxEE, currentEE, speedChargeEE, timeChargeOneEE);
    }
    #endregion

    #region Battle

    public void StartBattleType(GAMEPLAY_TYPE type)
    {
        // The mode is set before Clear and before energy, since later code branches on
        // Config.GameplayType. Both sides start with max 10, current 4 and speed 1, and the scene
        // loads last.
        Config.GameplayType = type;
        Singleton<Gamemanager>.Instance.Clear();
        StaticDatagame.SetScaleTime(1f);
        switch (type)
        {
            case GAMEPLAY_TYPE.CAMPAIGN:
            case GAMEPLAY_TYPE.BOT:
                Singleton<Gamemanager>.Instance.InitEnergy(10, 4, 1, Singleton<Gamemanager>.Instance.ConstantValue.time_charge_one_energy, 10, 4, 1f, Singleton<Gamemanager>.Instance.ConstantValue.time_charge_one_energy);
                break;
            default:
                Singleton<Gamemanager>.Instance.InitEnergy(10, 4, 1, Singleton<Gamemanager>.Instance.ConstantValue.time_charge_one_energy, 10, 4, 1, Singleton<Gamemanager>.Instance.ConstantValue.time_charge_one_energy);
                break;
        }
        Config.LoadLevel(StaticDatagame.GetNameSceneGamePlay());
    }

    #region Hiển thị đồng hồ đếm ngược khi deploy
    /// <summary>
    /// Puts a unit on the deploy wait list. With a positive duration, a Spine clock is attached,
    /// and for linear spawns the unit or its group is kept level with a followed unit each frame.
    /// With zero or less, the AI starts and the unit or whole group enters battle immediately.
    /// </summary>
    void CreateDeploy(Transform characterTransform, float duration, Transform followTransform = null, bool isLinear = false, List<Transform> groupSpawn = null)
    {
        Singleton<GuiLevelController>.Instance
                    .WaitCharacter.Add(characterTransform);
        var lowercaseNameDeploy = "Clock";
        var health = characterTransform.GetComponent<Health>();
        Vector3 offset = Vector3.zero;
        Transform transformOfGroupSpawn = null;
        if (health.Character.Data.KindOfEnemy == KindOfEnemy.Enemy)
        {
            offset = health.HealthBar.HealthBarOffsetEnemy;
            if (groupSpawn != null)
            {
                // The group leader is the member furthest along the side's direction: the largest
                // x for enemies, the smallest for players.
                transformOfGroupSpawn = groupSpawn.OrderByDescending(a => a.position.x).FirstOrDefault();
            }
        }
        else
        {
            offset = health.HealthBar.HealthBarOffset;
            if (groupSpawn != null)
            {
                transformOfGroupSpawn = groupSpawn.OrderBy(a => a.position.x).FirstOrDefault();
            }
        }

        if (duration > 0f)
        {
            var deployClockPrefab = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.DeployClockPrefab, offset, Quaternion.identity);
            deployClockPrefab.name = "ClockDeploy";
            var skeletonAnimation = deployClockPrefab.GetComponent<Spine.Unity.SkeletonAnimation>();
            skeletonAnimation.AnimationName = lowercaseNameDeploy;
            // Clock speed scales with the deploy time: 2 seconds gives timeScale 0.25.
            skeletonAnimation.timeScale = 0.5f / duration;
            deployClockPrefab.transform.SetParent(characterTransform, false);
            deployClockPrefab.transform.localScale = characterTransform.localScale;
            if (followTransform != null && isLinear)
            {
                // Each frame, the whole group shifts by the gap between Follow's x and the
                // leader's x. The leader lands on that x and the others keep their offsets. AddTo
                // ties the subscription to the unit's GameObject, so it ends when that object is
                // destroyed.
                deployClockPrefab.FollowDispose = Observable.EveryUpdate().Subscribe(_ =>
                {
                    ///Moi quai spawn ra o cung 1 thoi diem se dc gan transform de di theo quai spawn truoc.
                    if (groupSpawn != null && transformOfGroupSpawn != null)
                    {
                        var xc = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.Follow(followTransform, health.Character.Data.KindOfEnemy) - transformOfGroupSpawn.position.x;
                        for (int i = 0; i < groupSpawn.Count; i++)
                        {
                            groupSpawn[i].position = new Vector3(groupSpawn[i].position.x + xc, groupSpawn[i].position.y, groupSpawn[i].position.z);
                        }
                    }
                    else if (followTransform != null)
                    {
                        var x = Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.Follow(followTransform, health.Character.Data.KindOfEnemy);
                        characterTransform.position = new Vector3(x, characterTransform.position.y, characterTransform.position.z);
                    }

                }).AddTo(characterTransform.gameObject);
            }
        }
        else
        {
            var aiController = characterTransform.GetComponent<AiEnemyController>();
            aiController.Start();
            if (Singleton<Gamemanager>.Instance.Enemydata[(int)aiController.Character.Data.IdEnemy].NumberSpam > 1)
            {
                // Group members got consecutive genIDs, so rounding down to the hundred finds
                // their shared base. GenID 1203 looks up group 1200 under the same parent.
                var list = Singleton<GuiLevelController>.Instance.GetGroupSummonCharacterByGenID(aiController.Character.GenID - (aiController.Character.GenID % 100), aiController.transform.parent);
                foreach (var element in list.ToArray())
                {
                    Singleton<Gamemanager>.Instance.AcceptBattle(element);
                }
            }
            else
            {
                Singleton<Gamemanager>.Instance.AcceptBattle(aiController);
            }
        }
    }
    #endregion

    #region Pause, Defeat, Restart

    /// <summary>
    /// Clears popups, resets in-game data and shows the quit message. Teardown happens only in the
    /// OK callback: load the menu, kill every MEC coroutine including the AI turn chains, dispose
    /// battle state and cards, then clear the registries.
    /// </summary>
    public void QuitBattle()
    {
        UltiGenerics.RemoveChildOfTransform(Singleton<Gamemanager>.Instance.RootCanvasPopup); //Bỏ giao diện của người chơi đang defeat đi

        GamePlayDataController.Instance.ResetGamePlayDataInGame();
        Singleton<PopupImagniationController>.Instance.ShowMessage("TxtArenaPlayerQuit", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
        {
            Config.LoadLevel(StaticDatagame.GetNameSceneMenu());

            UltiGenerics.RemoveChildOfTransform(Singleton<Gamemanager>.Instance.RootCanvasPopup);
            Singleton<PopupImagniationController>.Instance.HideRoot();
            StopAllCoroutines();
            Timing.KillCoroutines(StaticDatagame.GetTagFloatingEnergybar());
            Timing.KillCoroutines();
            Singleton<Gamemanager>.Instance.DisposeBattle();
            Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.DisposeAllCard();
            Singleton<Gamemanager>.Instance.FrozenAllMap();
            Singleton<Gamemanager>.Instance.Clear();
        });
    }
    #endregion

    #region Opponent disconnect
    public void OpponentDisconnect()
    {
        if (!isBattleStart)
        {
            // QuitBattle is called by name after 3 seconds; OpponentConnect cancels it if the
            // opponent returns first.
            Invoke("QuitBattle", 3);
        }
    }

    public void OpponentConnect()
    {
        CancelInvoke("QuitBattle");
    }
    #endregion

    #endregion

    #region LANGUAGE
    /// <summary>
    /// Hỗ trợ tìm file path language
    /// </summary>
    public void InitLanguage()
    {
        // Loads the language file that matches the saved language number.
        LanguageManager.LoadLanguageFile(UltiGenerics.ConvertIntToLanguage(Config.GetLanguage()));
    }
    #endregion
    #region common
    public void RandomizeObscuredVars(int min, int max)
    {
        // Unity's integer Random.Range excludes max, so with 100 and 1000 each key is between 100
        // and 999. The int, float and long types each get their own key.
        ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(min, max));
        ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(min, max));
        ObscuredLong.SetNewCryptoKey(UnityEngine.Random.Range(min, max));
    }
    #endregion

    #region Show Quest Complete

    public void ShowQuestNotify(Quest oldQ, Quest newQ, Action last = null)
    {
        // The canvas camera is updated first. Each call then loads the notification prefab from
        // Resources, creates it under the notify root without keeping world position, and hands it
        // both quests and the callback.
        Config.UpdateCamera(this.rootCanvasProgressNotify.GetComponent<Canvas>());
        Instantiate(Resources.Load("PrefabsData/Popup/questNotifi") as GameObject,
                this.rootCanvasProgressNotify, false).GetComponent<QuestNotification>()
            .Init(oldQ, newQ, last);
    }

    public Transform RootCanvasProgressNotify
    {
        get { return rootCanvasProgressNotify; }
        set { rootCanvasProgressNotify = value; }
    }

    #endregion
}
