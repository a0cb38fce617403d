/*
 * Sits on tutorial prefabs. It binds its Canvas, if any, to the camera, and when time is positive
 * destroys its object after that many seconds, through HelperCloseDisplayNpc during step 1. Its
 * destruction drives the flow. At step 16 it starts step 17 and removes its parent. At step 1 it
 * removes the parent, blocks input, sets player and enemy tower levels for the tutorial battle and
 * restarts the ShowGameplay and ShowTop tweens. When the enemy tower's summon ends, a handler
 * requests step 2 and unsubscribes itself, so it fires once.
 */
using DG.Tweening;
using MEC;
using UnityEngine;

public class TutorialHelper : MonoBehaviour
{
    public float time;
    public DOTweenAnimation animation;
    /// <summary>
    /// Handle of the delayed destroy, kept so HelperCloseDisplayNpc can kill it before destroying
    /// early.
    /// </summary>
    private CoroutineHandle _handle;

    private void Start() {
        Canvas cv = this.GetComponent<Canvas>();
        if (cv != null) {
            Config.UpdateCamera(cv);
        }
        if (time > 0) {
            _handle = Timing.CallDelayed(time, () => {
                if (Singleton<TutorialController>.Instance.GetTutorialStep() == 1) {
                    HelperCloseDisplayNpc();
                    return;
                }
                Destroy(this.gameObject);
            },this.gameObject);
        }
    }
    
    /// <summary>
    /// Reads the step at destroy time, so the same prefab acts differently at step 1 and step 16.
    /// </summary>
    private void OnDestroy() {
        if (Singleton<TutorialController>.Instance.GetTutorialStep() == 16) {//Coc
            Singleton<TutorialController>.Instance.StartTutorialStep(17);
            Destroy(this.transform.parent.gameObject);
        }
        else if (Singleton<TutorialController>.Instance.GetTutorialStep() == 1) { //Hello và đây là collect
            Destroy(this.transform.parent.gameObject);

            Singleton<TutorialController>.Instance.ActiveBlock();
            int idEnemy = 1;
            int level = UserDatabaseController.GetLevel();
            string rank = Config.userID;
            GamePlayDataController.Instance.ReceiveTowerLevelTutorial(level, 100, rank, idEnemy, 200);
            Singleton<GuiLevelController>.Instance.SetPlayerTowerLevel(level, 100);
            Singleton<GuiLevelController>.Instance.SetEnemyTowerLevel(idEnemy, 200,
                PlayerPrefs.GetInt("tutorial_battle_"));
             //Tower Summon
            Singleton<GuiLevelController>.Instance.GetTowerEnemy.towerEventHandler.ActionEndSummon +=
                StartTutorialStepDisplayTextIntroduce;
            DOTween.Restart("ShowGameplay");
            DOTween.Restart("ShowTop");
        }
    }

    public void Hide() {
        if (animation != null) {
            animation.DORestartById("HideNpcTutorial");
            
        }
    }

    /// <summary>
    /// Kills the pending timer first, then destroys this object, which runs OnDestroy.
    /// </summary>
    public void HelperCloseDisplayNpc() {
        Timing.KillCoroutines(_handle);
        Destroy(this.gameObject);
    }

    private void DestructionLambda() { //Bước 1 lên
        Singleton<TutorialController>.Instance.StartTutorialStep(2); //Start hand chỉ, ở đây xóa skip check
        Singleton<GuiLevelController>.Instance.GetTowerEnemy.towerEventHandler.ActionEndSummon -= StartTutorialStepDisplayTextIntroduce;
    }

    private void StartTutorialStepDisplayTextIntroduce() {
        DestructionLambda();
    }
}
