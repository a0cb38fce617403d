/*
 * Runs the battle scene's interface and flow. On wake it creates both towers, binds their health
 * UI, picks the map weather and opponent label for the gameplay mode, and starts music. StartGame
 * and StartGamePlan then wait on the tower-summon and card-showcase flags before the battle clock
 * and game plan begin. During play, Update keeps the summon and prohibited zones sized to the
 * nearest player unit unless a spell is being dragged. Pause, resume, quit, replay and the result
 * panels stop or restart the shared timers, card countdowns and tower arrow coroutines. Scoring
 * helpers add distance, health, damage and matrix points to parallel score lists and bot deck
 * slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Minevik.Battle;
using CodeStage.AntiCheat.ObscuredTypes;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using GameSparks.Platforms;
using MEC;
using NaughtyAttributes;
using Spine;
using Spine.Unity;
using TMPro;
using UniRx;
using UniRx.Async;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ELRERIA;
using ELRERIA.Firebase;

public class GuiLevelController : Singleton<GuiLevelController>
{
    
    [BoxGroup] public GameplaySetting GameplaySetting;
    
    [BoxGroup] public Transform BackgroundTransform;

    [BoxGroup("Character Prefabs")] public GameObject[] CharacterPrefabs;
    /// <summary>
    /// Created in Awake from the player tower prefab; SetPlayerTowerLevel fills its stats later and
    /// activates it.
    /// </summary>
    private AiTowerController Tower;
    /// <summary>
    /// Created in Awake from the enemy tower prefab; it is also the fallback target in
    /// EvalutePointDistance.
    /// </summary>
    private AiTowerController TowerEnemy;
    /// <summary>
    /// Transforms of characters still waiting to deploy. OnApplicationPause ends their deploy
    /// clocks in arena mode.
    /// </summary>
    public List<Transform> WaitCharacter { get { return waitCharacter; } set { waitCharacter = value; } }
    private List<Transform> waitCharacter = new List<Transform>();

    [BoxGroup] public EnemyPositionBattleManager enemyPositionBattleManager;
    [BoxGroup] public TimerBattleController TimeBattle;
    
    public EnergybarController EnergyBarController;

    public UIGamePlayController PlayerUI;
    public UIGamePlayController EnemyUI;
    public Camera UICamera;
    
    [BoxGroup("Panel")] public RectTransform CanvasPanel;
    private PauseController PausePanel;
    public GameObject CanvasBG;
    
    [BoxGroup("Zone Limit")] public RectTransform ChooseArea;
    [BoxGroup("Zone Limit")] public ControlScaleFollowRangeAttack SpellDisplayArea;
    [BoxGroup("Zone Limit")] public RectTransform DeckArea;
    [BoxGroup("Zone Limit")] public RectTransform CanvasCardTransform;
    [BoxGroup("Zone Limit")] public RectTransform MaxSummonArea;
    [BoxGroup("Zone Limit")] public RectTransform ProhibitedZone;
    [BoxGroup("Zone Limit")] public OpacityCharacter OpacityCharacterManager;

    public Transform EffectLongLifeTime;

    public EnemyButtonClickController CardToMove;

    public DotweenController MainGamePlay;
    public DotweenController Top;

    [BoxGroup] public EnemySixModeButtonController EnemyButtonControllerSixMode;
    /// <summary>
    /// Score list paired by index with ContainerCompetitor. The EvalutePoint methods add to
    /// points[k] for container[k], so it needs at least as many entries as the container.
    /// </summary>
    public List<float> PointCompetitor { get; set; } = new List<float>();
    public List<Transform> ContainerCompetitor { get; set; } = new List<Transform>();
    [BoxGroup("Setup-PoolExecute")] public PoolEnemyGameplanExecutables poolEnemyGameplanExe;
    [BoxGroup("Setup-PoolExecute")] public PoolEnemyGameplanExecutables poolPlayerExe;
    [BoxGroup("Pool")] public PoolEnemyGameplan PoolEnemyGameplan;
    [BoxGroup("Pool")] public PoolEnemyGameplan PoolPlayer;

    #region Variable Battle

    public AiTowerController GetTower
    {
        get { return Tower; }
    }

    public AiTowerController GetTowerEnemy
    {
        get { return TowerEnemy; }
    }
    [Space] public GameObject DoubleEnergyIcon;
    public TextMeshProUGUI StatusNotification;
    /// <summary>
    /// Summon area width and height in canvas units, used when no player unit is ahead of the start
    /// point.
    /// </summary>
    private const float MIN_WIDTH_SUMMON_AREA = 40;
    private const float MIN_HEIGHT_SUMMON_AREA = 40;
    /// <summary>
    /// Extra width taken off the prohibited zone on top of the summon area width; see
    /// ChangeSummonAreaSize.
    /// </summary>
    private const float THETA_WIDTH_HEAD_AREA_SUMMON = 64;
    /// <summary>
    /// Total canvas width split between the summon area, this head margin and the prohibited zone.
    /// </summary>
    private const float DEFAULT_CANVAS_SCALER_X = 800;
    public GameObject ReadyFight;
    public FadeWaitOpponent WaitOpponent;
    public TextMeshProUGUI TimeCountdown;
    public TextMeshProUGUI TimeBattleText;

    public TextMeshProUGUI damageInfomation;
    public TextMeshProUGUI healthInfomation;
    public RectTransform infomationHealthDamage;

    [HideInInspector] public GameObject tempClick;
    public MapWeatherManager MapWeather;
    public TextMeshProUGUI pingLabel;
    public TextMeshProUGUI readyFightUserName;
    public TextMeshProUGUI readyFightEnemy;
    public GameObject emojiCanvas;
    private RoboData currentBot;
    public RoboData CurrentBot { get { return currentBot; } set { currentBot = value; } }
    /// <summary>
    /// Set elsewhere once the towers are summoned; StartGamePlan and StartGame poll it every
    /// Update.
    /// </summary>
    public bool IsDoneSummonTower { get; set; }
    /// <summary>
    /// Polled together with IsDoneSummonTower by StartGame before the battle clock starts.
    /// </summary>
    public bool IsDoneShowCaseCard { get; set; }
    public bool IsCameraZooming { get; set; }
    public Transform CurrentTargetOfGod { get; set; }

    #endregion
    
    //---- Main Method----------
    protected override void Awake()
    {
        base.Awake();
        // Fits the camera to the loading canvas before any battle UI is created.
        Config.UpdateCamera(Singleton<LoadingController>.Instance.GetComponent<Canvas>());
        // Both towers must exist before the InitUI calls below, because each UI is bound to its
        // tower and that tower's EnemyFollowTowerState.
        Tower = Instantiate(GameplaySetting.towerPlayerPrefab);
        TowerEnemy = Instantiate(GameplaySetting.towerEnemyPrefab);
        
        Singleton<GuiLevelController>.Instance.EnemyUI.InitUI(Singleton<GuiLevelController>.Instance.GetTowerEnemy, Singleton<GuiLevelController>.Instance.GetTowerEnemy.GetComponent<EnemyFollowTowerState>());
        Singleton<GuiLevelController>.Instance.PlayerUI.InitUI(Singleton<GuiLevelController>.Instance.GetTower, Singleton<GuiLevelController>.Instance.GetTower.GetComponent<EnemyFollowTowerState>());

        
        // Clears leftover battle state held by Gamemanager before this scene sets up its own.
        Singleton<Gamemanager>.Instance.Clear();
        
        UltiGenerics.RemoveChildOfTransform(Singleton<Gamemanager>.Instance.RootCanvasPopup);

        Arena current = UserDatabaseController.GetCurrentArena();
        
        // An empty user name is shown as "Guest".
        readyFightUserName.text = UserDatabaseController.GetUserName().Equals("") ? "Guest" : UserDatabaseController.GetUserName();
        
        if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            Singleton<GuiLevelController>.Instance.MapWeather.Setup(current.id);
            WaitOpponent.Setup(current.code, $"ARENA {current.id}");
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.BOT)
        {
            // The int overload of Random.Range excludes the upper bound, so the index lies in
            // 0..Count-1; roboData must hold at least one entry.
            int randomBot = UnityEngine.Random.Range(0, Config.roboData.Count);
            CurrentBot = Config.roboData[randomBot];
            Singleton<GuiLevelController>.Instance.MapWeather.Setup(current.id);
            WaitOpponent.Setup(current.code, $"ARENA {current.id}");
            readyFightEnemy.text = CurrentBot.displayName;
        }
        else if(Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL) 
        {
            // Tutorial battles hide emotes and pass -1 as the weather id instead of the arena id.
            emojiCanvas.SetActive(false);
            Singleton<GuiLevelController>.Instance.MapWeather.Setup(-1);
            readyFightEnemy.text = "Trainer";
            WaitOpponent.Setup(current.code, $"ARENA {current.id}");
            
        }
        else
        {
            //Single mode
            Singleton<GuiLevelController>.Instance.MapWeather.Setup((StaticDatagame.LevelCampaignId-1) / 20 + 2);
            readyFightEnemy.text = "Barrier Monster";
            WaitOpponent.Setup(current.code, $"ARENA {current.id}");
        }

        Singleton<ELRERIA.SoundManager>.Instance.InitSoundAssetInScene(GameplaySetting.SoundGameplay);
        Singleton<ELRERIA.SoundManager>.Instance.PlayBackgroundMusic(Singleton<ELRERIA.SoundManager>.Instance.RandomBGM(), Singleton<Gamemanager>.Instance.ConstantValue.volume_bgm );
    }

    private void Start()
    {
        // StaticDatagame fields are static and keep their values across scene loads, so these
        // fetch flags and the battle-end flag are reset for every new battle.
        StaticDatagame.IsFetchCards = false;
        StaticDatagame.IsFetchCardsNotFound = false;
        StaticDatagame.IsFetchEmote = false;
        Singleton<Gamemanager>.Instance.IsBattleEnd = false;
        // Restarts generated unit ids from zero for this battle.
        Singleton<Gamemanager>.Instance.currentgenID = 0;
        CanvasBG.SetActive(false);
    }

    private void Update()
    {
        // Set by OnApplicationPause in bot mode, so the app quits on the first frame after it
        // resumes.
        if (isForceExit)
        {
            Application.Quit();
        }

        // While a spell card is being dragged the zones keep their size; otherwise they are
        // recomputed every frame.
        if (!isSpellClick)
        {
            ChangeSummonAreaSize();
        }
    }

    /// <summary>
    /// Async void, so callers cannot await it and exceptions are not returned to them. The
    /// tutorial's first step starts before the wait, so it runs while the towers are still being
    /// summoned.
    /// </summary>
    async public void StartGamePlan()
    {
        GamePlayDataController.Instance.PrepareStartBattle();
        if(Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL)
        {
            Singleton<TutorialController>.Instance.StartTutorialStep(1);
        }

        // Polls the summon flag once per Update. The token comes from a new source that nothing
        // else holds, so this wait ends only when the flag turns true.
        await UniTask.WaitUntil(() => Singleton<GuiLevelController>.Instance.IsDoneSummonTower, PlayerLoopTiming.Update, new CancellationTokenSource().Token);
        GamePlayDataController.Instance.StartGamePlan(StaticDatagame.LevelCampaignId);
    }

    public void UpdateHealthBar(KindOfEnemy kind, float currentHealth)
    {
        // Negative health is shown as zero. The int casts below truncate, so 12.7 is shown as 12.
        if (currentHealth < 0)
        {
            currentHealth = 0;
        }
        // Any kind other than Player updates the enemy bar.
        if ( kind == KindOfEnemy.Player)
        {
            PlayerUI.UpdateHealth((int)currentHealth);
        }
        else {
            EnemyUI.UpdateHealth((int)currentHealth);
        }
        
    }

    /// <summary>
    /// Shared first step of the win, lose and draw panels. It stops gameplay and hides the gameplay
    /// and top UI before the delayed result panel appears.
    /// </summary>
    public void EndBattle()
    {
        Singleton<Gamemanager>.Instance.DisposeBattle();
        
        Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.DisposeAllCard();
        Singleton<Gamemanager>.Instance.TurnOffHitAttackAllMap();
        // Restores normal speed in case the battle slowed time, so the hide animations and the
        // delayed panel run at real speed.
        Time.timeScale = 1;
        MainGamePlay.RestartAnimation("HideGameplay");
        Top.RestartAnimation("HideTop");
        // With no argument, MEC stops every running coroutine, including tower arrows and timers.
        Timing.KillCoroutines();
        Singleton<GuiLevelController>.Instance.Shake(KindShake.ShakeExplosion);
    }


    /// <summary>
    /// Gathers every transform on both sides for each land type in StaticDatagame.CharacterTarget.
    /// It then plays death on the losing side's tower and idle on every other unit. IsWin picks
    /// which side's tower dies.
    /// </summary>
    private static void DoingDoneMission(bool IsWin = true)
    {
        var mylistPlayerPosition = new List<Transform>();
        var mylistEnemiesPosition = new List<Transform>();

        foreach (var item in StaticDatagame.CharacterTarget)
        {
            foreach (var k in Singleton<Gamemanager>.Instance.EnemyDataPosition[item])
            {
                mylistEnemiesPosition.Add(k);
            }
        }

        foreach (var item in StaticDatagame.CharacterTarget)
        {
            foreach (var k in Singleton<Gamemanager>.Instance.PlayerDataPosition[item])
            {
                mylistPlayerPosition.Add(k);
            }
        }
        // On a win, only enemy transforms tagged "Tower" play death; all player units idle.
        if (IsWin)
        {
            {
                foreach (var e in mylistEnemiesPosition)
                {
                    if (e.gameObject.tag == "Tower")
                    {
                        e.GetComponent<AnimationController>().PlayDeath(true);
                    }
                    else
                    {
                        e.GetComponent<AnimationController>().PlayIdle();
                    }

                }

                foreach (var m in mylistPlayerPosition)
                {
                    m.GetComponent<AnimationController>().PlayIdle();
                }
            }
        }
        else
        {
            // On a loss the roles are mirrored: enemies idle and the player's tower plays death.
            foreach (var e in mylistEnemiesPosition)
            {
                e.GetComponent<AnimationController>().PlayIdle();
            }

            foreach (var m in mylistPlayerPosition)
            {
                if (m.gameObject.tag == "Tower")
                {
                    m.GetComponent<AnimationController>().PlayDeath(true);
                }
                else
                {
                    m.GetComponent<AnimationController>().PlayIdle();
                }

            }
        }

    }

    public void ShowWinPanel()
    {       
        EndBattle();
        // The panel is built only after the configured delay, giving EndBattle's hide animations
        // and camera shake time to play.
        Timing.CallDelayed(Singleton<Gamemanager>.Instance.ConstantValue.time_delay_show_win_lose_draw, () =>
        {
            CanvasBG.SetActive(true);
            //Show win panel
            var prefabWin = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.WinPrefabs);
            prefabWin.transform.SetParent(Singleton<GuiLevelController>.Instance.CanvasPanel, false);
            //initialize result panel
            var addedData = UserDatabaseController.GetAddedData();
            // Crown counts are read from the two UI reactive values when the panel is built, not
            // when the battle ended.
            prefabWin.Initialize(
                state: StateResultBattle.Win,
                blueCrown: (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value,
                redCrown: (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value,
                
                chest: addedData.addedChest == null ? KindOfChest.FullSlot : Config.GetKindOfChest(addedData.addedChest.chestType),
                coin:  addedData.addedCoins,
                trophyChange: addedData.addedTrophies,
                exp:   addedData.addedEXP

                );
            
        }, gameObject);
    }


    public void ShowDefeatPanel()
    {
        EndBattle();
        // Same delayed build as the win panel. Here the chest is always Wood, while coins,
        // trophies and EXP still come from the added data.
        Timing.CallDelayed(Singleton<Gamemanager>.Instance.ConstantValue.time_delay_show_win_lose_draw, () =>
        {
            CanvasBG.SetActive(true);
            var prefabLost = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.WinPrefabs);
            prefabLost.transform.SetParent(Singleton<GuiLevelController>.Instance.CanvasPanel, false);
            //initialize result panel
            var addedData = UserDatabaseController.GetAddedData();
            prefabLost.Initialize(
                state: StateResultBattle.Lose, 
                blueCrown: (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value,
                redCrown: (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value,
                
                chest: KindOfChest.Wood,                           //default chest lose
                coin:  addedData.addedCoins,                               //result from battle
                trophyChange: addedData.addedTrophies,
                exp:   addedData.addedEXP  
                
                );;

        });

    }

    public void ShowDrawnPanel()
    {
        EndBattle();
        Timing.CallDelayed(Singleton<Gamemanager>.Instance.ConstantValue.time_delay_show_win_lose_draw, () =>
        {
            CanvasBG.SetActive(true);
            // This Instantiate overload parents to CanvasPanel directly, with worldPositionStays
            // false, like the SetParent calls in the other two panels.
            var prefabWin = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.WinPrefabs, Singleton<GuiLevelController>.Instance.CanvasPanel, false);
            //initialize result panel
            var addedData = UserDatabaseController.GetAddedData();
            prefabWin.Initialize(
                state: StateResultBattle.Draw, 
                blueCrown: (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value,
                redCrown: (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value,
                
                chest: KindOfChest.Wood,
                coin: addedData.addedCoins,
                trophyChange: addedData.addedTrophies,
                exp: addedData.addedEXP    
                
                );
            
        }, gameObject);

    }
    
    /// <summary>
    /// The pause panel is created once, on the first pause, and later pauses only reactivate it.
    /// HidePausePanel and HidePanelWithQuit rely on this having run first.
    /// </summary>
    public void ShowPausePanel()
    {
        CanvasBG.SetActive(true);
        if (PausePanel != null)
        {
            PausePanel.gameObject.SetActive(true);
        }
        else
        {
            PausePanel = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.PausePrefabs, Singleton<GuiLevelController>.Instance.CanvasPanel, false);
        }

        SchedulePause();
    }

    /// <summary>
    /// Stops everything that advances during battle: the global pause flag, the unit manager, both
    /// towers' arrow coroutines, the battle timers and the card countdowns. UnSchedulePause
    /// restarts each of these.
    /// </summary>
    public void SchedulePause()
    {
        StaticDatagame.IsPause = true;
         
        enemyPositionBattleManager.Pause();
        
        // Kills only the coroutine stored in each tower's handleFireArrow; ScheduleFireArrow
        // starts it again on resume.
        Timing.KillCoroutines( GetTower.handleFireArrow );
        Timing.KillCoroutines( GetTowerEnemy.handleFireArrow);
        
        Singleton<GuiLevelController>.Instance.TimeBattle.DisposableAll();
        
        Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.DisposeAllCard();
    }

    /// <summary>
    /// Reverses SchedulePause. The pause flag is cleared first, so restarted routines do not see
    /// the game as still paused.
    /// </summary>
    public void UnSchedulePause()
    {
        StaticDatagame.IsPause = false;
      
        enemyPositionBattleManager.Resume();
        
        // Restarts the three timers that DisposableAll stopped: battle time, double energy and
        // enemy game plan reload.
        ResumeTimeBattle();
        Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.ContinuteAllScheduleCountdownCard();  
        GetTower.ScheduleFireArrow();
        GetTowerEnemy.ScheduleFireArrow();
    }

    public void HidePausePanel()
    {
        CanvasBG.SetActive(false);
        
        PausePanel.gameObject.SetActive(false);
        UnSchedulePause();

    }
    
    void ResumeTimeBattle()
    {
        Singleton<GuiLevelController>.Instance.TimeBattle.StartScheduleTimeBattle();
        Singleton<GuiLevelController>.Instance.TimeBattle.StartScheduleTimeDoubleEnergy();
        Singleton<GuiLevelController>.Instance.TimeBattle.StartScheduleTimeReloadEnemyGameplan();
    }

    /// <summary>
    /// Clears the pause flag and hides the panel but leaves the timers disposed, because quitting
    /// leaves the battle instead of resuming it.
    /// </summary>
    public void HidePanelWithQuit()
    {
        CanvasBG.SetActive(false);
        StaticDatagame.IsPause = false;
        PausePanel.gameObject.SetActive(false);
        Singleton<GuiLevelController>.Instance.TimeBattle.DisposableAll();
    }

    public void BackMenu(int type = 0)
    {
        // In the gameplay scene the map is frozen for either value of IsDefeat, so only the scene
        // name decides whether it freezes.
        if ( SceneManager.GetActiveScene().name == StaticDatagame.GetNameSceneGamePlay() && !Singleton<Gamemanager>.Instance.IsDefeat)
        {
           
            Singleton<Gamemanager>.Instance.FrozenAllMap();
        }
        else if (SceneManager.GetActiveScene().name == StaticDatagame.GetNameSceneGamePlay() && Singleton<Gamemanager>.Instance.IsDefeat)
        {
            Singleton<Gamemanager>.Instance.FrozenAllMap();
        }
        Singleton<Gamemanager>.Instance.Clear();
        Time.timeScale = 1f;
        StaticDatagame.IsPause = false;

        // Values 1 and 2 are passed to the menu callback as they are; any other value, including
        // the default 0, becomes 0.
        switch (type)
        {
            case 1:
                StaticDatagame.SetCallbackMenuInt(1);
                break;
            case 2:
                StaticDatagame.SetCallbackMenuInt(2);
                break;
            default:
                StaticDatagame.SetCallbackMenuInt(0);
                break;
        }

        // Speed and pause are reset before the load, because Time.timeScale and the static pause
        // flag carry over into the menu scene.
        Config.LoadLevel(StaticDatagame.GetNameSceneMenu());
    }

    /// <summary>
    /// Shows the spell range preview on the first drag call, sized by rangeAttack. After that each
    /// call only moves it horizontally.
    /// </summary>
    public void SettingPositionDragSpellArea(float rangeAttack, Vector3 position, RectTransform root)
    {
        if (SpellDisplayArea != null)
        {
            if (!SpellDisplayArea.gameObject.activeSelf)
            {
                SpellDisplayArea.Control(rangeAttack);
                SpellDisplayArea.gameObject.SetActive(true);
            }

            var temp = Vector3.zero;

            temp = Config.CalculatePlayerPosition(position).Item1;
            
            // Only x follows the finger; y and z keep the preview on its fixed line.
            SpellDisplayArea.transform.localPosition = new Vector3(temp.x, SpellDisplayArea.transform.localPosition.y,
                SpellDisplayArea.transform.localPosition.z);
        }
    }

    public void SettingPositionDragSpellSpecalArea(float rangeAttack, Vector3 position, RectTransform root, Vector2 offset)
    {
        if (SpellDisplayArea != null)
        {
            if (!SpellDisplayArea.gameObject.activeSelf)
            {
                SpellDisplayArea.Control(rangeAttack);
                SpellDisplayArea.gameObject.SetActive(true);
            }

            var temp = Vector3.zero;

            temp = Config.CalculatePlayerPosition(position).Item1;
            
            SpellDisplayArea.transform.localPosition = new Vector3(temp.x, SpellDisplayArea.transform.localPosition.y, SpellDisplayArea.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Shows a faded preview of the unit about to be summoned. On the first call it sets scale,
    /// skeleton and opacity for idEnemy and level. Every call moves it to the drag x and the unit's
    /// layer height.
    /// </summary>
    public void SettingPositionShadownMovingPreSpawnCard(int idEnemy, int levelEnemy, Vector3 position, RectTransform root)
    {
        if(OpacityCharacterManager != null)
        {
            try
            {
                if (!OpacityCharacterManager.gameObject.activeSelf)
                {
                    OpacityCharacterManager.SetupLocalScale( UltiGenerics.LocalScaleEnemy(KindOfEnemy.Player, idEnemy) );
                    OpacityCharacterManager.Skeleton.skeletonDataAsset = Singleton<SkeletonCharacterManager>.Instance.SkeletonData.GetSkeletonDataWithIdEnemy(idEnemy);
                    OpacityCharacterManager.Opacity(levelEnemy, idEnemy);
                    OpacityCharacterManager.gameObject.SetActive(true);
                }
                var temp = Vector3.zero;

                temp = Config.CalculatePlayerPosition(position, false).Item1;
            
                // The y value is the unit's layer height from GetPositionY plus that unit's own
                // YOffset from Gamemanager.Enemydata.
                OpacityCharacterManager.transform.localPosition = new Vector3(temp.x, GetPositionY(idEnemy) + Singleton<Gamemanager>.Instance.Enemydata[idEnemy].YOffset, OpacityCharacterManager.transform.localPosition.z); 

            }
            catch (Exception e)
            {
                // Any failure, such as an id with no skeleton or data entry, hides the preview
                // instead of leaving it half set up.
                OpacityCharacterManager.gameObject.SetActive(false);
            }
        }
       
    }

    /// <summary>
    /// Asks for tower levels, then waits for both the tower summon and the card showcase before the
    /// battle clock starts. If the wait throws, the battle still starts.
    /// </summary>
    async public void StartGame()
    {
        GamePlayDataController.Instance.RequestTowerLevel();

        try
        {
            await UniTask.WaitUntil(() => (Singleton<GuiLevelController>.Instance.IsDoneSummonTower && Singleton<GuiLevelController>.Instance.IsDoneShowCaseCard), PlayerLoopTiming.Update, new CancellationTokenSource().Token);
        }
        catch (Exception e) {
            // ignored
        }
        
        Singleton<Gamemanager>.Instance.isBattleStart = true;
        Singleton<Gamemanager>.Instance.StartClockTime();
    }

    /// <summary>
    /// Sizes the summon area from the start point to the nearest player unit in canvas units. The
    /// prohibited zone takes the rest of the 800-unit width minus a 64-unit margin. At the start
    /// point the summon area is 40 wide and the prohibited zone 800 - 40 - 64 = 696. With a unit
    /// 100 canvas units ahead, the summon area is 140 wide and the prohibited zone 596.
    /// </summary>
    public void ChangeSummonAreaSize()
    {
        var nearest = 0f;

        nearest = this.enemyPositionBattleManager.GetNearestPlayer().Item1;

        // A nearest unit at or behind the first start point gives the minimum area. The start
        // point's x is also the far edge used in the distance below.
        if (nearest <= Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0])
        {
            MaxSummonArea.sizeDelta = new Vector2(MIN_WIDTH_SUMMON_AREA, MIN_HEIGHT_SUMMON_AREA);
        }
        else {
            // Both x positions are projected onto the card canvas with y 0, so the distance is in
            // canvas units, not world units.
            var distance = UltiGenerics.Distance(UltiGenerics.WorldToCanvasPosition(Singleton<GuiLevelController>.Instance.CanvasCardTransform, new Vector2(nearest, 0))
                                                ,UltiGenerics.WorldToCanvasPosition(Singleton<GuiLevelController>.Instance.CanvasCardTransform, new Vector2(Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0], 0)));
            MaxSummonArea.sizeDelta = new Vector2(MIN_WIDTH_SUMMON_AREA + distance, MIN_HEIGHT_SUMMON_AREA);
        }

        ProhibitedZone.sizeDelta = new Vector2(DEFAULT_CANVAS_SCALER_X - MaxSummonArea.sizeDelta.x - THETA_WIDTH_HEAD_AREA_SUMMON, MIN_HEIGHT_SUMMON_AREA);
    }

    /// <summary>
    /// The summon area and prohibited zone always appear and hide together.
    /// </summary>
    public void ActiveSummonArea(bool active)
    {
        MaxSummonArea.gameObject.SetActive(active);
        ProhibitedZone.gameObject.SetActive(active);
    }

    public void ActiveShadownCharacterSpawn(bool active)
    {
        OpacityCharacterManager.gameObject.SetActive(active);
    }

    public void ActiveSpellArea(bool active)
    {
        SpellDisplayArea.gameObject.SetActive(active);
    }

    bool isSpellClick;

    /// <summary>
    /// While true, Update stops resizing the summon and prohibited zones.
    /// </summary>
    public void SetIsSpellClick(bool isSpell)
    {
        isSpellClick = isSpell;
    }

    /// <summary>
    /// Gives the enemy tower its stats for the given level, activates it, and registers it as a
    /// ground target. Health comes from DataCampaign and damage from DataTowers, both at the same
    /// level index. The second argument, current health, is 10.
    /// </summary>
    public void SetEnemyTowerLevel(int level, int genID, int tutorialBattle = 0)
    {
        Character enemy = TowerEnemy.GetComponent<Character>();
        EnemyUI.Load(KindOfEnemy.Enemy, level, tutorialBattle: tutorialBattle);

        Singleton<Gamemanager>.Instance.IdBattleEnemy.Clear();
        enemy.Data = new CharacterData(
                                            Singleton<Gamemanager>.Instance.DataCampaign[level].health, //maxhealth
                                            10, //current health
                                            Singleton<Gamemanager>.Instance.DataTowers[level].damage, //attack damage
                                            10, //attack speed
                                            25, //attack range
                                            IECharacterCard.Common,
                                            new IECharacterLand[] { IECharacterLand.Ground, IECharacterLand.Fly },
                                            IECharacterLand.Ground,
                                            IECharacterType.Building, //type
                                            MovingDirection.Right, //direction
                                            KindOfEnemy.Enemy
                                            );
        TowerEnemy.gameObject.SetActive(true);
        enemy.GenID = genID;
        // Adding the tower to the enemy ground list makes it targetable like other ground units.
        Singleton<Gamemanager>.Instance.EnemyDataPosition[IECharacterLand.Ground].Add(TowerEnemy.transform);

        if(Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            // RTBattlePlayers must hold at least two entries. The opponent is whichever of the
            // first two does not carry this user's id, and a null name is shown as empty text.
            if (Config.RTBattlePlayers[0].ID != Config.userID)
                readyFightEnemy.text = Config.RTBattlePlayers[0].name == null ? "" : Config.RTBattlePlayers[0].name;
            else
                readyFightEnemy.text = Config.RTBattlePlayers[1].name == null ? "" : Config.RTBattlePlayers[1].name;
        }
        else if(Config.GameplayType == GAMEPLAY_TYPE.TUTORIAL)
        {
            // Tutorial towers override the max health read from DataCampaign with 800.
            enemy.Data.MaxHealth = 800;
        }

    }
    /// <summary>
    /// Player counterpart of SetEnemyTowerLevel: health and damage both come from DataTowers, the
    /// tower faces left, and it is registered in the player ground list.
    /// </summary>
    public void SetPlayerTowerLevel(int level, int genID)
    {
        Character player = Tower.GetComponent<Character>();
        PlayerUI.Load(KindOfEnemy.Player, level);

        Singleton<Gamemanager>.Instance.IdBattlePlayer.Clear();
        player.Data = new CharacterData(
                                                        Singleton<Gamemanager>.Instance.DataTowers[level].health, //maxhealth
                                                        10, //current health
                                                        Singleton<Gamemanager>.Instance.DataTowers[level].damage, //attack damage
                                                        10, //attack speed
                                                        25, //attack range
                                                        IECharacterCard.Common,
                                                        new IECharacterLand[] { IECharacterLand.Ground, IECharacterLand.Fly },
                                                        IECharacterLand.Ground,
                                                        IECharacterType.Building, //type
                                                        MovingDirection.Left, //direction
                                                        KindOfEnemy.Player
                                                        );
        Tower.gameObject.SetActive(true);
        player.GenID = genID;
        Singleton<Gamemanager>.Instance.PlayerDataPosition[IECharacterLand.Ground].Add(Tower.transform);
    }

    /// <summary>
    /// A GenID that is a multiple of 100 names a group and returns every unit with an id from that
    /// value up to value + 9. For 300, that is ids 300 through 309. Any other id returns only units
    /// with exactly that id.
    /// </summary>
    public List<Character> GetCharacterByGenID(int genID, bool isPlayer = false)
    {
        List<Character> result = new List<Character>();
        if(genID % 100 == 0)
        {
            for(int i = genID; i < genID + 10; i++)
            {
                result.AddRange(GetExactlyCharacterByGenIDs(i, isPlayer));
            }
        }
        else
        {
            return GetExactlyCharacterByGenIDs(genID, isPlayer);
        }
        return result;
    }

    private List<Character> GetExactlyCharacterByGenIDs(int genID, bool isPlayer = false)
    {
        List<Character> result = new List<Character>();
        // isPlayer picks the player collection of the position manager; otherwise the enemy
        // collection is searched.
        List<Transform> tranfrom = isPlayer ? Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.PlayerPositionCollection
                                            : Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection;
        for (int i = 0; i < tranfrom.Count; i++)
        {
            Character model = tranfrom[i].gameObject.GetComponent<Character>();
            if(model.GenID == genID)
            {
                result.Add(model);
            }
        }
        return result;
    }

    /// <summary>
    /// Gets summoned units from the children of rootPool before they enter battle. A multiple of
    /// 100 returns every unit whose id has that hundreds prefix. Any other id returns a one-item
    /// list, whose item is null when no child matches.
    /// </summary>
    public List<AiEnemyController> GetGroupSummonCharacterByGenID(int genID, Transform rootPool)
    {
        List<AiEnemyController> result = new List<AiEnemyController>();
        if (genID % 100 == 0)
        {
            result.AddRange(GetGroupEnemySummon(genID, rootPool));
        }
        else
        {
            result.Add(GetExactlyCharacterByGenIdPreBattle(genID, rootPool));
        }
        return result;
    }

    private AiEnemyController GetExactlyCharacterByGenIdPreBattle(int genID, Transform rootPool)
    {
        // Enumerating a Transform visits its direct children only. The first child whose Character
        // has the given GenID wins.
        foreach(var item in rootPool)
        {
            AiEnemyController model = ((Transform)item).gameObject.GetComponent<AiEnemyController>();
            if (model.Character.GenID == genID)
            {
                return model;
            }
        }
        return null;
    }

    private List<AiEnemyController> GetGroupEnemySummon(int genIDPrex, Transform rootPool)
    {
        List<AiEnemyController> result = new List<AiEnemyController>();

        foreach (var item in rootPool)
        {
            try
            {
                Character model = ((Transform)item).gameObject.GetComponent<Character>();
                // Subtracting the remainder keeps only the hundreds prefix: 347 - 47 = 300, so 347
                // joins group 300. Unlike GetCharacterByGenID, this matches every id from 300 to
                // 399.
                if (model.GenID - (model.GenID % 100) == genIDPrex)
                {
                    result.Add(((Transform)item).GetComponent<AiEnemyController>());
                }
            }
            catch (Exception e)
            {
            }
        }

        return result;
    }

    /// <summary>
    /// Checks every 2 seconds whether a packet arrived since the last check. If one did, it clears
    /// the flag and schedules the next check. If none did, it shows the no-internet popup and
    /// disconnects the GameSparks real-time session, and the checks stop.
    /// </summary>
    public void CheckInternetConnection()
    {
        Timing.CallDelayed(2, () =>
        {
            if (isReceivePacket)
            {
                isReceivePacket = false;
                Singleton<GuiLevelController>.Instance.CheckInternetConnection();
            }
            else
            {
                Singleton<PopupImagniationController>.Instance.NoInternet();
                GameSparksRTUnity.Instance.Disconnect();
            }
        }, gameObject);
    }
    /// <summary>
    /// Must be set to true between checks, or CheckInternetConnection treats the link as lost.
    /// </summary>
    bool isReceivePacket;

    /// <summary>
    /// Plays the crown award. kindOfEnemy Enemy means the player scored: the crown starts at the
    /// player's tower and flies to the player UI. Player mirrors this with the enemy's tower and
    /// the enemy UI.
    /// </summary>
    public void CreateLightningStar(KindOfEnemy kindOfEnemy)
    {
        GameObject lightning = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.CrownPrefab, Vector3.zero, Quaternion.identity);
        lightning.transform.SetParent(Singleton<GuiLevelController>.Instance.CanvasPanel, false);
        Vector3 startPosition = Vector3.zero;
        UIGamePlayController ui = null;

        if(kindOfEnemy == KindOfEnemy.Enemy)
        {
            // The tower's world position is projected onto the canvas that holds CanvasPanel, so
            // the crown appears over the tower.
            startPosition = UltiGenerics.WorldToCanvasPosition(Singleton<GuiLevelController>.Instance.CanvasPanel.parent.GetComponent<RectTransform>(), Singleton<Gamemanager>.Instance.GetTowerTranform(KindOfEnemy.Player).position);
            ui = Singleton<GuiLevelController>.Instance.PlayerUI;
        }
        else if(kindOfEnemy == KindOfEnemy.Player) 
        {
            startPosition = UltiGenerics.WorldToCanvasPosition(Singleton<GuiLevelController>.Instance.CanvasPanel.parent.GetComponent<RectTransform>(), Singleton<Gamemanager>.Instance.GetTowerTranform(KindOfEnemy.Enemy).position);
            ui = Singleton<GuiLevelController>.Instance.EnemyUI;
        }
        lightning.GetComponent<Image>().sprite = ui.IconCrown;
        lightning.GetComponent<RectTransform>().anchoredPosition = startPosition;
        var dotweenAnimation = lightning.GetComponents<DOTweenAnimation>();
        for ( int i = 0; i < dotweenAnimation.Length ; i++)
        {
            // The listener goes on the animation with id "BBBBB", which the sequence below plays
            // when it completes. That animation's completion starts the final move to the crown
            // counter.
            if (dotweenAnimation[i].id.Equals("BBBBB"))
            {
                dotweenAnimation[i].onComplete.AddListener(() =>
                {
                    EndMoveCrown(lightning, ui.DestinationCrown.position, () =>
                    {
                        ui.CrownAniamtion.DOPlay();
                        ui.CrownNumber.text = ui.CrownRx.Value + "";
                    });
                });
            }
        }

        var event4 = DOTween.Sequence();
        // Rises 180 units above its start over 1 second while x moves to 0, easing out.
        event4.Append(lightning.transform.DOLocalMove(new Vector3(0, startPosition.y + 180, startPosition.z), 1).SetEase(Ease.OutQuad));
        event4.OnStart(() =>
        {
            // Assumes the crown prefab has at least one DOTweenAnimation; index 0 plays the
            // animations by id.
            dotweenAnimation[0].DOPlayById("AAAAA");
        });
        event4.OnComplete(() =>
        {
            dotweenAnimation[0].DOPlayById("BBBBB");
        });
        event4.Play();
    }

    /// <summary>
    /// Moves go to destination in world space over 0.5 seconds. It runs the callback before
    /// destroying go, so the crown counter updates as the crown arrives.
    /// </summary>
    private void EndMoveCrown(GameObject go, Vector3 destination, Action actionComplete)
    {
        var event1 = DOTween.Sequence();
        event1.Append(go.transform.DOMove(destination, 0.5f).SetEase(Ease.Linear));
        event1.OnComplete(() =>
        {
            actionComplete?.Invoke();
            Destroy(go);
        });
        event1.Play();
    }

    /// <summary>
    /// Adds points by closeness to farthestEnemy; the nearest unit gets the most. p runs from 1 for
    /// the nearest to 0 for the farthest, and scales both the point value and its coefficient. With
    /// distances 2, 6 and 10, points 0..10 and coefficients 1..2, the middle unit gets p = 1 - 4/8
    /// = 0.5, so 5 * 1.5 = 7.5.
    /// </summary>
    public void EvalutePointDistance(List<float> points, List<Transform> container, Transform farthestEnemy, float minPoint, float maxPoint, float minCoefficient, float maxCoefficient)
    {
        if(container.IsNullOrEmpty())
        {
            return;
        }
        if(farthestEnemy == null)
        {
            // With no target given, distances are measured to the enemy tower.
            farthestEnemy = GetTowerEnemy.transform;
        }

        var temp = new List<float>();
        for(int i = 0; i < container.Count(); i++)
        {
            temp.Add(UltiGenerics.Distance(container[i].position, farthestEnemy.position));
        }

        

        var higher = 0f;
        var lower = 0f;

        // The two values taken here set the upper and lower bounds of the distance range used
        // below.
        higher = temp.MaxIndex().Item2;
        lower = temp.MinIndex().Item2;

        float middle = higher - lower;
        // When every distance is equal the range is zero; returning here avoids a division by zero
        // and adds no points.
        if(middle <= 0) return;

        // calculating...
        for (int k = 0; k < container.Count(); k++)
        {
            var p = 1 - (temp[k] - lower) / middle;
            points[k] += (p * (maxPoint - minPoint) + minPoint) * (p * (maxCoefficient - minCoefficient) + minCoefficient);
        }
    }

    /// <summary>
    /// Health fractions of max health: at or below 30 percent earns minPoint and at or above 80
    /// percent earns maxPoint.
    /// </summary>
    private const float WEAK_HEATH = 0.3f;
    private const float STRONG_HEATH = 0.8f;

    /// <summary>
    /// Adds points by current health, scaled linearly between 30 and 80 percent of max health. For
    /// max health 100, points 0..10 and health 55: (55 - 30) / 50 * 10 = 5.
    /// </summary>
    public void EvalutePointHealth(List<float> points, List<Transform> container, float minPoint, float maxPoint)
    {
        if(container.IsNullOrEmpty())
        {
            return;
        }

        for(int i = 0; i < container.Count(); i++)
        {
            var character = container[i].transform;
            if (character != null)
            {
                Character model = character.GetComponent<Character>();
                points[i] += ClampTable(WEAK_HEATH * (float)model.Data.MaxHealth, STRONG_HEATH * (float)model.Data.MaxHealth, (float)model.Data.CurrentHealth, minPoint, maxPoint, true);
            }
        }
    }

    /// <summary>
    /// Adds points by attack damage, with the strongest unit getting maxPoint and the weakest
    /// minPoint. For damages 50, 100 and 150 and points 0..30, the middle unit gets 0.5 * 30 = 15.
    /// </summary>
    public void EvalutePointDamage(List<float> points, List<Transform> container, float minPoint, float maxPoint)
    {
        if (container.IsNullOrEmpty())
        {
            return;
        }

        var temp = new List<float>();
        for (int i = 0; i < container.Count(); i++)
        {
            temp.Add(container[i].GetComponent<Character>().Data.AttackDamge);
        }

        float higher = 0f;
        float lower = 0f;

        higher = temp.MaxIndex().Item2;
        lower = temp.MinIndex().Item2;

        float middle = higher - lower;

        // Equal damage everywhere adds no points.
        if (middle <= 0) return;

        for (int k = 0; k < container.Count(); k++)
        {
            var p = (temp[k] - lower) / middle;
            points[k] += p * (maxPoint - minPoint) + minPoint;
        }
    }

    /// <summary>
    /// Maps value linearly from min..max onto minPointValue..maxPointValue. With isOutRange, values
    /// outside are clamped to the end points; without it they extrapolate. A zero or negative range
    /// returns 0.
    /// </summary>
    private float ClampTable(float min, float max, float value, float minPointValue, float maxPointValue, bool isOutRange = false)
    {
        var number = max - min;
        if (number <= 0) return 0;

        if (isOutRange)
        {
            if (value <= min)
            {
                return minPointValue;
            }
            if (value >= max)
            {
                return maxPointValue;
            }
        }

        return (value - min) / number * (maxPointValue - minPointValue) + minPointValue;
    }

    /// <summary>
    /// Mirror of ClampTable: min maps to maxPointValue and max to minPointValue. For 30..80 and
    /// points 0..10, a value of 40 gives (1 - 0.2) * 10 = 8.
    /// </summary>
    private float ClampTableReverse(float min, float max, float value, float minPointValue, float maxPointValue, bool isOutRange = false)
    {
        var number = max - min;
        if (number <= 0) return 0;

        if (isOutRange)
        {
            if (value <= min)
            {
                return maxPointValue;
            }
            if (value >= max)
            {
                return minPointValue;
            }
        }

        return (1 - (value - min) / number) * (maxPointValue - minPointValue) + minPointValue;
    }

    /// <summary>
    /// Scores each bot deck slot against the target. Each slot's point is reset to 0, then the
    /// entry for the slot's card is added from the table chosen by the target's category. A target
    /// tagged "Tower" uses the tower table.
    /// </summary>
    public void PointOfMaxtrix(Transform target, List<SlotDeckBot> containerSpawn)
    {
        try
        {
            var IdEnemy = 0;    //use for tower

            if (target == null) return;

            if (!target.gameObject.CompareTag("Tower"))
            {
                // ConvertIndexTarget turns the target's layer group into a table choice from 1 to
                // 6. Group 6 becomes -1, which matches no case, so slots stay at 0.
                IdEnemy = ConvertIndexTarget((int)target.GetComponent<Character>().Data.IdEnemy);
            }

            for (int i = 0; i < containerSpawn.Count(); i++)
            {
                containerSpawn[i].point = 0;
                switch (IdEnemy)
                {
                    case 0://idtower
                        containerSpawn[i].point += Singleton<GuiLevelController>.Instance.GameplaySetting.towerPoint.Data[ConvertIndex(containerSpawn[i].characterId)];
                        break;
                    case 1://fight
                        containerSpawn[i].point += Singleton<GuiLevelController>.Instance.GameplaySetting.fightPoint.Data[ConvertIndex(containerSpawn[i].characterId)];
                        break;
                    case 2:
                        containerSpawn[i].point += Singleton<GuiLevelController>.Instance.GameplaySetting.rangePoint.Data[ConvertIndex(containerSpawn[i].characterId)];
                        break;
                    case 3:
                        containerSpawn[i].point += Singleton<GuiLevelController>.Instance.GameplaySetting.tankPoint.Data[ConvertIndex(containerSpawn[i].characterId)];
                        break;
                    case 4://flight
                        containerSpawn[i].point += Singleton<GuiLevelController>.Instance.GameplaySetting.flyPoint.Data[ConvertIndex(containerSpawn[i].characterId)];
                        break;
                    case 5:
                        containerSpawn[i].point += Singleton<GuiLevelController>.Instance.GameplaySetting.buildingPoint.Data[ConvertIndex(containerSpawn[i].characterId)];
                        break;
                    case 6:
                        containerSpawn[i].point += Singleton<GuiLevelController>.Instance.GameplaySetting.minionPoint.Data[ConvertIndex(containerSpawn[i].characterId)];
                        break;
                    default:
                        break;
                }
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Turns a unit's layer group, from GetInDexPositionEnemy, into its column in the point tables.
    /// Groups 0 and 1 give 2, 2 gives 0, 3 gives 6, 4 gives 1, 5 stays 5, 6 gives 3 and 7 gives 4.
    /// Any other group is returned unchanged.
    /// </summary>
    private int ConvertIndex(int id)
    {
        int index = GetInDexPositionEnemy(id);

        //convert
        if (index == 0 || index == 1)
        {
            index = 2;
        }
        else if (index == 3)
        {
            index = 6;
        }
        else if (index == 2)
        {
            index = 0;
        }
        else if (index == 4)
        {
            index = 1;
        }
        else if (index == 5)
        {
            index = 5;
        }
        else if (index == 6)
        {
            index = 3;
        }
        else if (index == 7)
        {
            index = 4;
        }
        return index;
    }

    /// <summary>
    /// Turns the target's layer group into the case used in PointOfMaxtrix. Groups 0 and 1 give 3,
    /// 2 gives 1, 3 gives 5, 4 gives 2, 5 gives 6, 6 gives -1 and 7 gives 4.
    /// </summary>
    private int ConvertIndexTarget(int id)
    {
        int index = 0;

        index = GetInDexPositionEnemy(id);

        //convert
        if (index == 0 || index == 1)
        {
            index = 3;
        }
        else if (index == 3)
        {
            index = 5;
        }
        else if (index == 2)
        {
            index = 1;
        }
        else if (index == 4)
        {
            index = 2;
        }
        else if (index == 5)
        {
            index = 6;
        }
        else if (index == 6)
        {
            index = -1;
        }
        else if (index == 7)
        {
            index = 4;
        }

        return index;
    }

    /// <summary>
    /// Leaves a battle from the pause menu. It logs the quit with the player's economy, cards and
    /// crowns, stops all coroutines, and hides the pause panel and gameplay UI. After a short wait
    /// it tears down battle state and loads the menu.
    /// </summary>
    async public void QuitOK()
    {
        BeCastleAnalytics.LogCampaignBattleQuit(StaticDatagame.LevelCampaignId, (int)UserDatabaseController.GetCoin(), (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(), (int)UserDatabaseController.GetTrophy(), UserDatabaseController.GetAllChestSlot().Length, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common), UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare), UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic), UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary), UserDatabaseController.GetCurrentArena().code, Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle, UserDatabaseController.GetUserID(), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(), (int)UserDatabaseController.GetCrowns(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel(), (int)Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value, (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value);
        Singleton<Gamemanager>.Instance.StopAllCoroutines();
        // The floating energy bar coroutines are killed by their tag before every other MEC
        // coroutine is stopped.
        Timing.KillCoroutines(StaticDatagame.GetTagFloatingEnergybar());
        Timing.KillCoroutines();

        Singleton<GuiLevelController>.Instance.HidePanelWithQuit();

        Singleton<GuiLevelController>.Instance.MainGamePlay.gameObject.SetActive(false);
        Singleton<GuiLevelController>.Instance.Top.gameObject.SetActive(false);

        // Disposal and scene loading run only after this 0.02-second timer, in a later frame than
        // the hiding above.
        await Observable.Timer(TimeSpan.FromSeconds(0.02f));
        
        //Clear Information In This Battle
        Singleton<Gamemanager>.Instance.DisposeBattle();
        Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.DisposeAllCard();
        Singleton<Gamemanager>.Instance.FrozenAllMap();
        Singleton<Gamemanager>.Instance.Clear();
        
        // Resets the per-battle game plan data so the next battle starts clean.
        GamePlayDataController.Instance.ResetGamePlayDataInGame();

        Config.LoadLevel(StaticDatagame.GetNameSceneMenu());
    }
    
    /// <summary>
    /// Restarts the campaign battle: it logs the retry, tears down this battle and reloads the
    /// gameplay scene. The resets after LoadLevel still run in this call and set pause, time scale
    /// and energy for the new battle.
    /// </summary>
    public void ReplayGamePlay()
    {
        BeCastleAnalytics.LogCampaignBattleRetry(StaticDatagame.LevelCampaignId, (int)UserDatabaseController.GetCoin(), (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(), (int)UserDatabaseController.GetTrophy(), UserDatabaseController.GetAllChestSlot().Length, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common), UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare), UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic), UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary), UserDatabaseController.GetCurrentArena().code, Singleton<GuiLevelController>.Instance.TimeBattle.CurrentTimeBattle, UserDatabaseController.GetUserID(), UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(), (int)UserDatabaseController.GetCrowns(), (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel(), (int) Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value, (int)Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value);
        Singleton<Gamemanager>.Instance.DisposeBattle();
        Singleton<Gamemanager>.Instance.StopAllCoroutines();

        Timing.KillCoroutines();
        //Clear Information In This Battle
        Singleton<Gamemanager>.Instance.FrozenAllMap();
        Singleton<Gamemanager>.Instance.Clear();
        
        //load again scene game play
        Config.LoadLevel(StaticDatagame.GetNameSceneGamePlay());

        StaticDatagame.IsPause = false;
        Time.timeScale = 1f;
        StaticDatagame.SetScaleTime(1f);
        // Both halves of the argument list get the same values: 10, 4, 1 and the configured time
        // to charge one energy.
        Singleton<Gamemanager>.Instance.InitEnergy(10, 4, 
            1f, Singleton<Gamemanager>.Instance.ConstantValue.time_charge_one_energy,
            10, 4,
            1f, Singleton<Gamemanager>.Instance.ConstantValue.time_charge_one_energy);
    }

    /// <summary>
    /// Looks up the ground height for a unit from its renderer's sorting layer, trimmed and
    /// lowercased. Each known layer name maps to its slot in PositionLayerEnemy.Data, and any
    /// unknown name uses slot 0.
    /// </summary>
    public float GetPositionY(Transform t)
    {
        switch (t.GetComponent<MeshRenderer>().sortingLayerName.Trim().ToLower())
        {
            case "tankbig":
                return GameplaySetting.PositionLayerEnemy.Data[0];
            case "tanksmall":
                return GameplaySetting.PositionLayerEnemy.Data[1];
            case "fight":
                return GameplaySetting.PositionLayerEnemy.Data[2];
            case "building":
                return GameplaySetting.PositionLayerEnemy.Data[3];
            case "range":
                return GameplaySetting.PositionLayerEnemy.Data[4];
            case "minion":
                return GameplaySetting.PositionLayerEnemy.Data[5];
            case "spell":
                return GameplaySetting.PositionLayerEnemy.Data[6];
            case "fly":
                return GameplaySetting.PositionLayerEnemy.Data[7];
            default:
                return GameplaySetting.PositionLayerEnemy.Data[0];
        }
    }

    /// <summary>
    /// Same heights as above, found by id: GetInDexPositionEnemy picks the slot.
    /// </summary>
    public float GetPositionY(int idEnemy)
    {
        int index = GetInDexPositionEnemy(idEnemy);

        return GameplaySetting.PositionLayerEnemy.Data[index];
    }
    /// <summary>
    /// Returns the first group in PositionLayerEnemy.Ids whose id list contains idEnemy. An id
    /// found in no group returns 0, so it shares group 0's height and scores.
    /// </summary>
    public int GetInDexPositionEnemy(int idEnemy)
    {
        int sizeOfListInt = GameplaySetting.PositionLayerEnemy.Ids.Length;
        for (int i = 0; i < sizeOfListInt; i++)
        {
            if (UltiGenerics.ExistIdInList(idEnemy, GameplaySetting.PositionLayerEnemy.Ids[i].IdContainer.ToList()))
            {
                return i;
            }
        }
        return 0;
    }

    public void SetupInfomationCardLongTouch(int damage, int health, int index)
    {
        damageInfomation.text = string.Concat(damage);
        healthInfomation.text = string.Concat(health);

        // Aligns the info box with the card button at index horizontally and keeps its own y and
        // z.
        infomationHealthDamage.transform.position = new Vector3(Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.enemyButtonClickControllerArray[index].transform.position.x, infomationHealthDamage.transform.position.y, infomationHealthDamage.transform.position.z);
        infomationHealthDamage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits waitTime seconds of scaled time, then starts a DOTween fade to transparent over
    /// duration. It waits until 0.05 seconds before the tween ends and, if asked, destroys the text
    /// component. Destroy on a component leaves its GameObject in place.
    /// </summary>
    IEnumerator IEFadeText(float duration, float waitTime, TextMeshProUGUI text, bool isDestroy)
    {
        float time = 0;

        //wait to start
        while (time < waitTime)
        {
            time += Time.deltaTime;
            yield return null;
        }

        //fade
        time = 0;
        text.DOFade(0, duration);
        while(time < duration - 0.05f)
        {
            time += Time.deltaTime;
            yield return null;
        }

        if(isDestroy)
        {
            Destroy(text);
        }
    }

    /// <summary>
    /// Same timing as IEFadeText but fades to fully opaque and never destroys.
    /// </summary>
    IEnumerator IEFadeInText(float duration, float waitTime, TextMeshProUGUI text)
    {
        float time = 0;

        //wait to start
        while (time < waitTime)
        {
            time += Time.deltaTime;
            yield return null;
        }

        //fade in
        time = 0;
        text.DOFade(1, duration);
        while (time < duration - 0.05f)
        {
            time += Time.deltaTime;
            yield return null;
        }
    }

    public void FadeText(float duration, float waitTime, TextMeshProUGUI text, bool isDestroy)
    {
        // Runs the fade as a UniRx micro coroutine. AddTo ties the subscription to this
        // GameObject, so it is disposed when the object is destroyed.
        Observable.FromMicroCoroutine(() => IEFadeText(duration, waitTime, text, isDestroy)).Subscribe(m => { }).AddTo(gameObject);
    }

    public void FadeInText(float duration, float waitTime, TextMeshProUGUI text)
    {
        Observable.FromMicroCoroutine(() => IEFadeInText(duration, waitTime, text)).Subscribe(m => { }).AddTo(gameObject);
    }

    public void FadeInText(TextMeshProUGUI text)
    {
        // Alpha is forced to 0 first, so the half-second fade always goes from invisible to
        // opaque.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        FadeInText(0.5f, 0, text);
    }

    public void FadeText(TextMeshProUGUI text)
    {
        // Default fade out: hold for 0.4 seconds, fade over 0.4 seconds, then destroy the text
        // component.
        FadeText(0.4f, 0.4f, text, true);
    }

    public void OnClickChatButton()
    {
        // An existing chat popup instance means one is already open, so a second is not created.
        if(Singleton<ChatPopUp>.Instance != null)
        {
            return;
        }

        var temp = Instantiate(GameplaySetting.ChatPrefabs, new Vector3(0, 0, 0), Quaternion.identity);
        var canvas = temp.GetComponent<Canvas>();
        canvas.worldCamera = UICamera;
        canvas.sortingLayerName = "UI1";
        canvas.sortingOrder = 89;

        // Copies the popup root's reference resolution so the chat scales like the other popups.
        canvas.GetComponent<CanvasScaler>().referenceResolution = Singleton<Gamemanager>.Instance.RootCanvasPopup.GetComponent<CanvasScaler>().referenceResolution;

        temp.transform.SetParent(transform, false);
    }

    public Sprite ParseIEChest(KindOfChest chest)
    {
        // The chest enum's numeric value is the sprite index, so SpriteChest.Data must follow the
        // enum order.
        return GameplaySetting.SpriteChest.Data[(int)chest];
    }

    public void Shake(KindShake kindShake)
    {
        // Resets the camera's start size with a zero vector before shaking; the preset is chosen
        // by the KindShake value as an index.
        ProCamera2D.Instance.ResetStartSize( new Vector2() );
        ProCamera2DShake.Instance.Shake(ProCamera2DShake.Instance.ShakePresets[(int)kindShake]);
    }

    bool isForceExit;
    
    /// <summary>
    /// Acts only when the app goes to the background. Bot battles mark the app to quit on the next
    /// Update and log a pause with 1. Arena battles end the deploy clocks of waiting characters and
    /// log with 0. Other modes do nothing.
    /// </summary>
    void OnApplicationPause(bool pause)
    {    
        if(pause)
        {
            if( Config.GameplayType == GAMEPLAY_TYPE.BOT )
            {
                isForceExit = true;
                BeCastleAnalytics.LogArenaPause(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), 1);
            }
            else if(Config.GameplayType == GAMEPLAY_TYPE.ARENA)
            {
                //dispose clock handler
                for( int i = 0; i < WaitCharacter.Count; i++ )
                {
                    // The null-conditional skips waiting characters that have no deploy clock
                    // handler.
                    WaitCharacter[i].GetComponentInChildren<SpineEventHandlerDeployClock>()?.EndClock();
                }

                BeCastleAnalytics.LogArenaPause(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), 0);
            }
        }
    }
}
