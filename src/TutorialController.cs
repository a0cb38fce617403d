/*
 * Runs the first-session tutorial as a numbered state machine. StartTutorialStep stores a step and
 * runs its switch case, which spawns a prefab from listTutorial, removes the previous one, toggles
 * a blocking canvas and logs analytics. Steps advance from button handlers, polling loops, UniTask
 * waits and calls from other classes, each calling StartTutorialStep again. In the battle steps it
 * spawns scripted units from Config.battleTutorial and pauses the level until card slots reload or
 * the player can afford a card. CheckData chooses at load whether to start, resume at a later step
 * or finish, and the reward chest is built from the same config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MEC;
using DG.Tweening;
using UniRx;
using UniRx.Async;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TutorialController : Singleton<TutorialController>
{
    /// <summary>
    /// When set, CheckData loads the home scene and finishes without running any step.
    /// </summary>
    public bool isSkipTutorial = false;

    public GameObject currentTutorialObject;
    public List<GameObject> listTutorial;

    public AudioSEStruct AudioMatchMaking;
    public Canvas blockObject;
    public RectTransform limitDragThunder;
    public GameObject blockCardTutorial;

    /// <summary>
    /// 1000 matches no case in the switch, so nothing runs until CheckData or another caller sets a
    /// real step.
    /// </summary>
    private int _currentTutorialStep = 1000;
    /// <summary>
    /// Stays true until CheckData runs; IsCheckTutorial exposes it.
    /// </summary>
    private bool _isWaitData = true;

    private List<GamePlan> _units = new List<GamePlan>();
    /// <summary>
    /// Holds the card blocker made in step 5; the step-2 reload callback in CheckCanActiveTutorial2
    /// destroys it.
    /// </summary>
    private GameObject _go;

    public bool IsCheckTutorial() {
        return _isWaitData;
    }

    public int GetTutorialStep() {
        return _currentTutorialStep;
    }

    /// <summary>
    /// Marks the tutorial complete in PlayerPrefs and destroys only this component, not its
    /// GameObject.
    /// </summary>
    public void Finish() {
        PlayerPrefs.SetInt(Config.TUTORIAL_COMPLETE, 1);
        Destroy(this);
    }

    public void ActiveBlock() {
        blockObject.gameObject.SetActive(true);
        Config.UpdateCamera(blockObject);
    }

    /// <summary>
    /// Zero or negative delay hides the block at once; otherwise a MEC delayed call tied to this
    /// GameObject hides it later.
    /// </summary>
    public void DeActiveBlock(float delay = 0.06f) {
        if (delay <= 0f) {
            blockObject.gameObject.SetActive(false);
            return;
        }

        Timing.CallDelayed(delay, () => {
            blockObject.gameObject.SetActive(false);
        }, this.gameObject);
    }

    /// <summary>
    /// A negative step reruns the current case without changing the stored step. A repeat of the
    /// current step is ignored unless isSkipCheck is true, except step 6. Example: stored 4,
    /// StartTutorialStep(4) returns at once, StartTutorialStep(4, true) runs case 4 again.
    /// </summary>
    public void StartTutorialStep(int step = -1, bool isSkipCheck = false) {
        if (step >= 0) { //Kiểm tra bé hơn 0 thì ko set cho bước đó
            if (step == _currentTutorialStep && isSkipCheck == false && step != 6) return; //Tránh trường hợp bị gọi lặp
            _currentTutorialStep = step;
        }

        switch (_currentTutorialStep) { //Đây là những bước đặc biệt dùng trực tiếp trị số thay vì phải khai báo biến đặt tên
            // Step 0 shows nothing; it stores 3 as the step and starts loading the battle.
            case 0:
                _currentTutorialStep = 3;
                Singleton<LoadingController>.Instance.LoadBattle(); //Load Battle trước để tránh giật
                ELRERIA.Firebase.BeCastleAnalytics.LogTutorialStart(UserDatabaseController.GetUserID());
                break;
            // Only here is the prefab index one less than the step: step 1 shows listTutorial[0].
            case 1:
                ActiveTutorial(_currentTutorialStep - 1);
                break;
            // Shows prefab 2 and blocks input; ActiveTutorialBattle2 then waits for the towers and
            // card showcase before requesting step 3.
            case 2:
                ActiveTutorial(_currentTutorialStep);
                ActiveBlock();
                ActiveTutorialBattle2(); //Active hand
                break;
            // Pauses the level and waits for card slot 0 to reload. It then spawns scripted unit 0
            // after 0.7 s and moves the enemy tower mesh to the Tower sorting layer. Prefab 3
            // appears after 0.1 s and the block lifts after 0.12 s.
            case 3:
                Singleton<GuiLevelController>.Instance.SchedulePause();
                CheckSpawnEnemy(0, 0.7f, () => {
                    Singleton<GuiLevelController>.Instance.GetTowerEnemy.GetComponent<MeshRenderer>().sortingLayerName = "Tower";
                }); //Xóa bỏ Active hand ở đây và active sau khi đã có thẻ Archer
                ActiveTutorial(_currentTutorialStep, 0.1f);
                DeActiveBlock(0.12f);
                break;
            // Plays the enemy tower's 100HP animation, resumes the level, drops the old prefab and
            // blocks input; the prefab for step 4 only appears once CheckCanActiveTutorial sees
            // enough mana.
            case 4:
                Singleton<GuiLevelController>.Instance.GetTowerEnemy.AnimationCharacter.PlayAnimationWithName("100HP", false, 1);
                Singleton<GuiLevelController>.Instance.UnSchedulePause();
                // Pattern used in later cases: copy current into previous so DestroyCurrentTut can
                // remove it 0.04 s later, after any new prefab has been created.
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveBlock();
                CheckCanActiveTutorial(); //Kiểm tra hiện thẻ hp nếu đủ mana
                break;
            case 5:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveBlock();
                // The blocker goes under card slot 3.
                _go = Instantiate(blockCardTutorial, Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.enemyButtonClickControllerArray[3].transform);
                // A new child is last, so index childCount-2 places it just before the slot's
                // former last child, which keeps drawing above it.
                _go.transform.SetSiblingIndex(Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.enemyButtonClickControllerArray[3].transform.childCount - 2);
                CheckCanActiveTutorial2(); //Kiểm tra hiện thẻ djin nếu đủ mana
                break;
            case 6:
                // Player crowns below the enemy's give Lose, equal give Draw, otherwise Win; the
                // result is logged with the config EXP and coin rewards and a Wood chest.
                StateResultBattle state = StateResultBattle.Win;
                if (Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value <
                    Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value) {
                    state = StateResultBattle.Lose;
                }
                else if (Singleton<GuiLevelController>.Instance.PlayerUI.CrownRx.Value ==
                         Singleton<GuiLevelController>.Instance.EnemyUI.CrownRx.Value) {
                    state = StateResultBattle.Draw;
                }
                ELRERIA.Firebase.BeCastleAnalytics.LogTutorialBattleResult(state.ToString(), UserDatabaseController.GetUserID(), GetExpRewardBattle(), GetCoinRewardBattle(), KindOfChest.Wood.ToString());
                // Resumes the level only if it is paused.
                if (StaticDatagame.IsPause) Singleton<GuiLevelController>.Instance.UnSchedulePause();
                break;
            // Lifts the block after 0.15 s. Building the chest for the log line also cancels any
            // pending Invoke retries.
            case 7:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(7);
                DeActiveBlock(0.15f);
                ELRERIA.Firebase.BeCastleAnalytics.LogTutorialReceiveChest(SetChestRewardBattle1().chestType.ToString(), UserDatabaseController.GetUserID());
                break;
            case 8:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(8);
                break;
            case 9:
                // Builds a new chest only to log its coins, gems and the player's card counts per
                // rarity; its card picks come from a fresh random draw.
                Chest chestOpen = SetChestRewardBattle1();
                ELRERIA.Firebase.BeCastleAnalytics.LogTutorialOpenChest(chestOpen.chestType, UserDatabaseController.GetUserID(), chestOpen.coins, chestOpen.gems, UserDatabaseController.GetCountTypeCard(IECharacterCard.Common), UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare), UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic), UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary));
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(9);
                DeActiveBlock();
                break;
            case 10:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(10);
                // Keeps the block up until the open-card prefab exists.
                CheckCanActiveOpenCard();
                break;
            case 11:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(11);
                break;
            case 12:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(12);
                ELRERIA.Firebase.BeCastleAnalytics.LogTutorialUpgradeCard(UserDatabaseController.GetBattleDeck(UserDatabaseController.GetCurrentDeckID())[0].id, UserDatabaseController.GetUserID());
                break;
            case 13:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(13);
                // The handler moves to step 14 and unsubscribes itself, so it fires for one close
                // only.
                Singleton<GuiMenuController>.Instance.ViewCardUI.XButton.TaskClick += TaskClickChangeCloseUpgradeCard;
                break;
            case 14:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(14);
                // Same one-shot pattern: closing the card screen leads to step 15.
                Singleton<GuiMenuController>.Instance.CardUI.exitButton.TaskClick += TaskClickChangeCloseCard;
                break;
            case 15:
                Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(15);
                DeActiveBlock();
                break;
            case 16:
                // TutorialHelper's OnDestroy moves on to step 17 while the step is 16.
                ActiveTutorial(16);
                break;
            case 17:
                // Clicking Arena runs TaskClickEndTutorial, which finishes the tutorial.
                Singleton<GuiMenuController>.Instance.Arena_Button.TaskClick += TaskClickEndTutorial;
                ActiveTutorial(17);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Polls every frame until currentTutorialObject is the instantiated TutorialStepOpenCard
    /// prefab (Unity adds "(Clone)" to copies), then disposes the subscription and lifts the block.
    /// AddTo also ends the subscription with this GameObject.
    /// </summary>
    private async void CheckCanActiveOpenCard() {
        bool check = false;
        IDisposable disposeOpenCard = Observable.EveryUpdate().Subscribe(_ => {
            if (Singleton<TutorialController>.Instance.currentTutorialObject != null && Singleton<TutorialController>.Instance.currentTutorialObject.name.Equals("TutorialStepOpenCard(Clone)")) {
                check = true;
            }
        }).AddTo(this.gameObject);

        await UniTask.WaitUntil(() => check);
        disposeOpenCard?.Dispose();
        DeActiveBlock();
    }

    /// <summary>
    /// Removes the last prefab, logs the end, unsubscribes from Arena and calls Finish.
    /// </summary>
    private void TaskClickEndTutorial() {
        Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
        DestroyCurrentTut();
        ELRERIA.Firebase.BeCastleAnalytics.LogTutorialEnd(UserDatabaseController.GetUserID());
        Singleton<GuiMenuController>.Instance.Arena_Button.TaskClick -= TaskClickEndTutorial;
        Finish(); //Tắt tutorial vì đã hoàn thành rồi
    }

    private void TaskClickChangeCloseCard() {
        StartTutorialStep(15);
        ELRERIA.Firebase.BeCastleAnalytics.LogTutorialCloseCard(UserDatabaseController.GetUserID());
        Singleton<GuiMenuController>.Instance.CardUI.exitButton.TaskClick -= TaskClickChangeCloseCard;
    }

    private void TaskClickChangeCloseUpgradeCard() {
        StartTutorialStep(14);
        ELRERIA.Firebase.BeCastleAnalytics.LogTutorialCloseUpgrade(Singleton<GuiMenuController>.Instance.ViewCardUI.EnemyId, UserDatabaseController.GetUserID());
        Singleton<GuiMenuController>.Instance.ViewCardUI.XButton.TaskClick -= TaskClickChangeCloseUpgradeCard;
    }

    /// <summary>
    /// Checks 0.1 s after each call whether the player can afford the card in slot 1. If so, it
    /// shows this step's prefab and pauses the level. Once that card reloads, unit 1 spawns and the
    /// level resumes. If not, it retries by Invoke 0.5 s later, about 0.6 s per miss, until
    /// SetChestRewardBattle1 cancels pending Invokes.
    /// </summary>
    private void CheckCanActiveTutorial() {
        Timing.CallDelayed(0.1f, () => {
            EnemyButtonClickController cardClick = Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode
                .enemyButtonClickControllerArray[1];
            if (CheckEnoughMana(cardClick.IdEnemy)) {
                Singleton<TutorialController>.Instance.previousTutorialObject =
                Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(_currentTutorialStep);
                DeActiveBlock();
                Singleton<GuiLevelController>.Instance.SchedulePause();
                CheckSpawnEnemy(1, 0.1f, () => {
                    Singleton<GuiLevelController>.Instance.UnSchedulePause();
                });
            }
            else {
                Invoke("CheckCanActiveTutorial", 0.5f);
            }
        }, this.gameObject);
    }

    /// <summary>
    /// Same polling for slot 2, plus an earlier spawn when the player is one mana short.
    /// </summary>
    private void CheckCanActiveTutorial2() {
        Timing.CallDelayed(0.1f, () => {
            EnemyButtonClickController cardClick = Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode
                .enemyButtonClickControllerArray[2];
            // Example: card costs 3, player has 2: 2+1 >= 3 passes here, but the full check below
            // still fails.
            if (CheckEnoughMana(cardClick.IdEnemy, 1) && _isCreateEnemyOntTime == false) { //Đánh dấu cho tutorial đến diu spawn 0s trước nó và ko bị bắn quái thứ 4
                // This flag makes the one-short spawn of unit 2 happen only once.
                _isCreateEnemyOntTime = true;
                Timing.CallDelayed(0.1f, () => { //Để đợi khi đủ 2
                    TutorialCreateEnemy(2);
                }, this.gameObject);
            }

            // When fully affordable, every id-28 unit's damage is set to 5. Those units and the
            // spell display move to the UI1 layer, and ChooseArea is swapped for a
            // limitDragThunder copy.
            if (CheckEnoughMana(cardClick.IdEnemy)) {
                Singleton<TutorialController>.Instance.previousTutorialObject =
                Singleton<TutorialController>.Instance.currentTutorialObject;
                DestroyCurrentTut(0.04f);
                ActiveTutorial(_currentTutorialStep);
                DeActiveBlock();
                Singleton<GuiLevelController>.Instance.SchedulePause();
                ChangeDamageEnemy28(5);
                SetLayerAllEnemy28("UI1");
                Singleton<GuiLevelController>.Instance.SpellDisplayArea.system.GetComponent<Renderer>().sortingLayerName = "UI1";
                // The old area is kept in a local so the reload callback can put it back.
                RectTransform oldTransform = Singleton<GuiLevelController>.Instance.ChooseArea;
                Singleton<GuiLevelController>.Instance.ChooseArea = Instantiate(limitDragThunder, Singleton<GuiLevelController>.Instance.CanvasCardTransform);
                // isSkipSpawn is true, so nothing spawns here. After the slot-2 reload the
                // callback restores the area and layers, removes the blocker, resumes and starts
                // SpawnLastEnemy.
                CheckSpawnEnemy(2, 0.1f, () => {
                    Destroy(Singleton<GuiLevelController>.Instance.ChooseArea.gameObject);
                    Singleton<GuiLevelController>.Instance.ChooseArea = oldTransform;
                    if (_go != null) Destroy(_go);
                    Singleton<GuiLevelController>.Instance.SpellDisplayArea.system.GetComponent<Renderer>().sortingLayerName = "Tower";
                    SetLayerAllEnemy28("Fly");
                    Singleton<GuiLevelController>.Instance.UnSchedulePause();
                    SpawnLastEnemy();

                }, true);
            }
            else {
                Invoke("CheckCanActiveTutorial2", 0.5f);
            }
        }, this.gameObject);
    }

    /// <summary>
    /// Polls each frame for any id-28 unit on the field. Once none remain, scripted unit 3 spawns
    /// one second later.
    /// </summary>
    private async void SpawnLastEnemy() {
        bool check = true;
        IDisposable dispose = Observable.EveryUpdate().Subscribe(_ => {
            check = HasExistEnemy28();
        }).AddTo(this.gameObject);
        await UniTask.WaitUntil(() => check == false);
        dispose?.Dispose();
        Timing.CallDelayed(1, () => {
            TutorialCreateEnemy(3);
        },this.gameObject);
    }

    /// <summary>
    /// Waits until the card in slot index reports IsReloadCard. Unless skipped,
    /// TutorialCreateEnemy(index) is then scheduled after delaySpawn. action runs right after the
    /// wait, before that delayed spawn.
    /// </summary>
    private async void CheckSpawnEnemy(int index, float delaySpawn, Action action = null, bool isSkipSpawn = false) {
        var cardClick = Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode
            .enemyButtonClickControllerArray[index];
        await UniTask.WaitUntil(() => cardClick.countDownTimeController.IsReloadCard);
        if (isSkipSpawn == false) { //Kiểm tra skip spawn hay không
            Timing.CallDelayed(delaySpawn, () => {
                TutorialCreateEnemy(index);
            }, this.gameObject);
        }

        action?.Invoke();
    }

    /// <summary>
    /// Reloads the scripted list each call, sets enemy energy to its maximum, then requests the
    /// index-th unit at the player start point's x and z, with y from GetPositionY. Callers use
    /// indices 0 to 3.
    /// </summary>
    public void TutorialCreateEnemy(int index) {
        _units = Config.battleTutorial.tutorialTurns.ToList();
        Singleton<Gamemanager>.Instance.EnergyEnemy.CurrentEnergy = Singleton<Gamemanager>.Instance.EnergyEnemy.MaxEnergy;
        GamePlayDataController.Instance.RequestSpawnCard(_units[index].characterId,
            _units[index].characterLevel,
            new Vector3(Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0],
                Singleton<GuiLevelController>.Instance.GetPositionY(_units[index].characterId),
                Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[2]), false, false);
    }

    /// <summary>
    /// Requests step 3 once both the tower summon and the card showcase report done.
    /// </summary>
    public async void ActiveTutorialBattle2() {
        await UniTask.WaitUntil(() => Singleton<GuiLevelController>.Instance.IsDoneSummonTower && Singleton<GuiLevelController>.Instance.IsDoneShowCaseCard);
        StartTutorialStep(3);
    }

    /// <summary>
    /// Casts current energy to int before adding delta; a fractional value truncates, e.g. 2.9 with
    /// cost 3 gives 2 &gt;= 3, false.
    /// </summary>
    private bool CheckEnoughMana(int cardID, int delta = 0) {
        return (int) Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy + delta >=
               Singleton<Gamemanager>.Instance.Enemydata[cardID].Mana;
    }

    /// <summary>
    /// With no delay the prefab is created at once; the delayed call is not tied to a GameObject.
    /// </summary>
    public void ActiveTutorial(int index, float timeDelay = 0, Action t = null, float timeToDestroy = 0) {
        if (timeDelay > 0) {
            Timing.CallDelayed(timeDelay, () => {
                CreateTutorialObject(index, t);
            });
        }
        else {
            CreateTutorialObject(index, t);
        }
        
    }

    /// <summary>
    /// Parents the copy under Gamemanager and overwrites currentTutorialObject; the old copy is
    /// only removed through previousTutorialObject.
    /// </summary>
    private void CreateTutorialObject(int index, Action t) {
        currentTutorialObject = Instantiate(listTutorial[index], Singleton<Gamemanager>.Instance.transform);
        AddMoreInfoTutorial(index);
    }

    /// <summary>
    /// Destroys previousTutorialObject, not the current one, so callers copy current into previous
    /// first; t runs after the destroy.
    /// </summary>
    public void DestroyCurrentTut(float timeDelay = 0, Action t = null) {
        if (timeDelay > 0) {
            Timing.CallDelayed(timeDelay, () => {
                if (previousTutorialObject != null) {
                    Destroy(previousTutorialObject);
                }
                t?.Invoke();
            });
        }
        else {
            if (previousTutorialObject != null) {
                Destroy(previousTutorialObject);
            }
            t?.Invoke();
        }
    }

    /// <summary>
    /// Prefabs 3, 4 and 5 aim their Follower at card slots 0, 1 and 2 (index minus 3), using
    /// CardToMove and the card canvas.
    /// </summary>
    public void AddMoreInfoTutorial(int index) {
        if (index == 3 || index == 4 || index == 5) {
            currentTutorialObject.GetComponentInChildren<Follower>().Init(
                Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode
                    .enemyButtonClickControllerArray[index - 3].transform,
                Singleton<GuiLevelController>.Instance.CardToMove.transform,
                Singleton<GuiLevelController>.Instance.CanvasCardTransform);
        }
    }

    private bool _isCreateEnemyOntTime = false;
    public GameObject previousTutorialObject;

    /// <summary>
    /// Builds a wood chest from the config reward, with coins and gems from its COIN and GEM items.
    /// Character 7 is always added as RARE. Other CARD items join a rare or epic pool only if the
    /// player does not own them, and one random card from each pool is added. Example: cards 7, a
    /// (rare, unowned), b (epic, unowned) give 7, a, b. It also cancels all pending Invokes on this
    /// component.
    /// </summary>
    public Chest SetChestRewardBattle1() {
        ChestReward chestReward = Config.battleTutorial.chestReward;
        Chest chest = new Chest();
        chest.id = -1000;
        chest.arena = "ARENA_0";
        chest.chestStatus = "QUEUE";
        chest.chestType = "WOOD";
        chest.chestLocation = "CHEST_SLOT";
        chest.timeOpen = DateTime.UtcNow.ToString();
        chest.cards = new List<CardInChest>();
        chest.coins = GetCoinRewardBattle();
        chest.gems = GetGemRewardBattle();
        List<CardInChest> cardRare = new List<CardInChest>();
        List<CardInChest> cardEpic = new List<CardInChest>();
        for (int i = 0; i < chestReward.item.Count; i++) {
            if (chestReward.item[i].type.Equals("CARD")) {
                if (chestReward.item[i].characterId == 7) {
                    chest.cards.Add(new CardInChest(chestReward.item[i].characterId,chestReward.item[i].value,"RARE"));
                }
                else {
                    IECharacterCard ieCharacterCard = Config.GetCharacterCard(chestReward.item[i].characterId);
                    if (ieCharacterCard == IECharacterCard.Rare) {
                        if (!UserDatabaseController.IsHaveCard(chestReward.item[i].characterId)) {
                            CardInChest card = new CardInChest(chestReward.item[i].characterId, chestReward.item[i].value, "RARE");
                            cardRare.Add(card);
                        }
                    }
                    else if (ieCharacterCard == IECharacterCard.Epic) {
                        if (!UserDatabaseController.IsHaveCard(chestReward.item[i].characterId)) {
                            CardInChest card = new CardInChest(chestReward.item[i].characterId, chestReward.item[i].value, "EPIC");
                            cardEpic.Add(card);
                        }
                    }
                }
            }
        }

        // The int overload of Random.Range excludes the upper bound, so the index is from 0 to
        // Count-1.
        int random = UnityEngine.Random.Range(0, cardRare.Count);
        chest.cards.Add(cardRare[random]);
        random = UnityEngine.Random.Range(0, cardEpic.Count);
        chest.cards.Add(cardEpic[random]);

        CancelAllInvoke();
        
        return chest;
    }

    /// <summary>
    /// Returns the value of the first COIN item, or 0 if there is none; the EXP and GEM lookups
    /// below work the same way.
    /// </summary>
    public int GetCoinRewardBattle() {
        ChestReward chestReward = Config.battleTutorial.chestReward;
        for (int i = 0; i < chestReward.item.Count; i++) {
            if (chestReward.item[i].type.Equals("COIN")) {
                return chestReward.item[i].value;
            }
        }

        return 0;
    }

    public int GetExpRewardBattle() {
        ChestReward chestReward = Config.battleTutorial.chestReward;
        for (int i = 0; i < chestReward.item.Count; i++) {
            if (chestReward.item[i].type.Equals("EXP")) {
                return chestReward.item[i].value;
            }
        }

        return 0;
    }

    public int GetGemRewardBattle() {
        ChestReward chestReward = Config.battleTutorial.chestReward;
        for (int i = 0; i < chestReward.item.Count; i++) {
            if (chestReward.item[i].type.Equals("GEM")) {
                return chestReward.item[i].value;
            }
        }

        return 0;
    }

    private void CancelAllInvoke() {
        CancelInvoke();
    }

    /// <summary>
    /// Level 1 with 0 EXP starts at step 0. EXP equal to the battle EXP reward loads home with a
    /// stored step that runs later: 10 or 15, or 6 after granting the chest. Any other level or EXP
    /// finishes. Example: reward EXP 20, level 1, EXP 20, six characters all at level 1 gives step
    /// 10.
    /// </summary>
    public void CheckData() {
        _isWaitData = false;
        if (isSkipTutorial == true) {
            Singleton<LoadingController>.Instance.LoadHomeScene();
            Finish();
            return;
        }

        int expRewardBattle = GetExpRewardBattle();
        if (UserDatabaseController.GetLevel() == 1) {
            if (UserDatabaseController.GetEXP() == 0) { //Chưa đánh trận nào cả thì bắt đầu tutorial
                Singleton<TutorialController>.Instance.StartTutorialStep(0);
            }
            else if (UserDatabaseController.GetEXP() == expRewardBattle) { //đánh rồi
                bool isHaveFullDeck = false;
                bool isHaveInHand = false;
                List<CharacterFound> characterFounds = UserDatabaseController.GetCharacterFounds();
                // Six or more found characters set isHaveFullDeck; any character above level 1
                // sets isHaveInHand.
                if (characterFounds.Count >= 6) isHaveFullDeck = true;
                for (int i = 0; i < characterFounds.Count; i++) {
                    if (characterFounds[i].level > 1) isHaveInHand = true;
                }

                if (isHaveFullDeck) {
                    if (isHaveInHand == false) {
                        _currentTutorialStep = 10;
                    }
                    else if (UserDatabaseController.GetUserName() == null || UserDatabaseController.GetUserName().Equals("")) {
                        _currentTutorialStep = 15;
                    }
                    else {
                        Finish();
                    }
                }
                else {
                    Chest chest = SetChestRewardBattle1();
                    // Grants the chest with zeros for the other values before resuming at step 6.
                    UserDatabaseController.SetAddedData(0, 0, 0, 0, 0, chest);
                    _currentTutorialStep = 6;
                }

                Singleton<LoadingController>.Instance.LoadHomeScene();
            }
            else {
                Singleton<LoadingController>.Instance.LoadHomeScene();
                Finish();
            }
        }
        else {
            Singleton<LoadingController>.Instance.LoadHomeScene();
            Finish();
        }
    }

    /// <summary>
    /// Sets the sorting layer of each field unit whose IdEnemy is 28.
    /// </summary>
    public void SetLayerAllEnemy28(string layer) {
        for (int i = 0; i < Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection.Count; i++)
        {
            if ((int)Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection[i].GetComponent<Character>().Data.IdEnemy == 28) {
                Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection[i]
                    .GetComponent<MeshRenderer>().sortingLayerName = layer;
            }
        }
    }

    /// <summary>
    /// True as soon as one field unit has IdEnemy 28.
    /// </summary>
    private bool HasExistEnemy28() {
        for (int i = 0; i < Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection.Count; i++)
        {
            if ((int)Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection[i].GetComponent<Character>().Data.IdEnemy == 28) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Overwrites AttackDamge on each field unit with IdEnemy 28.
    /// </summary>
    private void ChangeDamageEnemy28(int damage) {
        for (int i = 0; i < Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection.Count; i++)
        {
            if ((int)Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection[i].GetComponent<Character>().Data.IdEnemy == 28) {
                Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.EnemyPositionCollection[i].GetComponent<Character>().Data.AttackDamge = damage;
            }
        }
    }

    
}
