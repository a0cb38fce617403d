/*
 * Drives the end-of-battle screen. Initialize runs first: it picks the win, lose or draw Spine
 * asset and sound, fills the reward texts and player names for the current gameplay mode, and
 * hooks Hide to the spine's NextStep event. ShowCrown then reveals each team's crowns in two
 * parallel timed chains. When both chains finish, it either restarts the MoveResultTop tween or,
 * on a draw, goes straight to ActiveReward. ActiveReward reveals the reward rows one after another
 * and records the outcome in the user database, with _blueCrownNumber, _redCrownNumber and
 * _numberTrophy carrying Initialize's arguments to these later steps.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA;

public class ResultBattleController : MonoBehaviour
{
    [SerializeField]
    private StateResultBattle state;
    [SerializeField]
    private SpineEventHandleBattleResult spineHandle;
    [SerializeField]
    private List<SkeletonAnimation> skeletonWin;
    public List<SkeletonAnimation> SkeletonWin { get => skeletonWin; set => skeletonWin = value; }

    [SerializeField]
    private SkeletonAnimation main;
    [SerializeField]
    private SkeletonAnimation top2;
    [SerializeField]
    private SkeletonAnimation top1;

    [SerializeField]
    private SkeletonDataAsset assetWin;
    [SerializeField]
    private SkeletonDataAsset assetLose;
    [SerializeField]
    private SkeletonDataAsset assetDrawn;

    [SerializeField]
    private AudioSEStruct AudioWin;
    [SerializeField]
    private AudioSEStruct AudioLose;
    [SerializeField]
    private AudioSEStruct AudioDrawn;
    [SerializeField]
    private Button button;


    [SerializeField]
    private GameObject[] BlueTeams;
    [SerializeField]
    private GameObject BlueSpark;
    [SerializeField]
    private TextMeshProUGUI blueWinner;
    [SerializeField]
    private TextMeshProUGUI drawn;
    [SerializeField]
    private GameObject[] RedTeams;
    [SerializeField]
    private GameObject RedSpark;
    [SerializeField]
    private TextMeshProUGUI redWinner;
    [SerializeField]
    private GameObject result;
    [SerializeField]
    private Image iconChestReward;
    [SerializeField]
    private TextMeshProUGUI valueCoinReward;
    [SerializeField]
    private TextMeshProUGUI nameChestReward;
    [SerializeField]
    private TextMeshProUGUI valueTrophyReward;
    [SerializeField]
    private TextMeshProUGUI valueExpReward;

    public TextMeshProUGUI usernameTxt;
    public TextMeshProUGUI enemyNameTxt;
    [SerializeField]
    private AudioSEStruct CrownOne;
    [SerializeField]
    private AudioSEStruct CrownTwo;
    [SerializeField]
    private AudioSEStruct CrownThree;

    /// <summary>
    /// ShowCrown expects these crown counts to be 0 to 3. The third crown shows only when a count
    /// equals 3, and each team array is read at indexes 0 to 2.
    /// </summary>
    private int _blueCrownNumber;
    private int _redCrownNumber;
    /// <summary>
    /// Seconds each reward row waits after appearing before the next one starts, so a full five-row
    /// win sequence takes 1.5 seconds.
    /// </summary>
    private float timeActiveReward = 0.3f;
    /// <summary>
    /// Trophy change kept for ActiveReward, where the win path shows the trophy row only when this
    /// value is positive.
    /// </summary>
    private int _numberTrophy = 0;


    /// <summary>
    /// Must run before ShowCrown and ActiveReward, because it stores the state and crown counts
    /// they read. The defaults give a zero-crown result with a FullSlot chest and no rewards.
    /// </summary>
    public void Initialize(StateResultBattle state,int blueCrown = 0, int redCrown = 0, KindOfChest chest = KindOfChest.FullSlot, int coin = 0, int trophyChange = 0, int exp = 0)
    {
        // Battle music is stopped before the result sound starts.
        Singleton<ELRERIA.SoundManager>.Instance.StopBGM();
        this.state = state;
        switch (this.state)
        {
            case StateResultBattle.Win:
                {
                    main.skeletonDataAsset = assetWin;
                    main.Initialize(true);
                   
                        Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(AudioWin.Name, AudioWin.Volume, AudioWin.TimeDelay);

                    // Map progress advances only when the campaign level just won is the user's
                    // current map, so winning an earlier level again does not move ahead.
                    if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN && StaticDatagame.LevelCampaignId == UserDatabaseController.GetCurrentMap())
                    {
                        UserDatabaseController.IncreaseMapLevel();
                    }

                    break;
                }
            case StateResultBattle.Lose:
                {
                    main.skeletonDataAsset = assetLose;
                    main.Initialize(true);
                    // On a loss or a draw every win skeleton is hidden, while the win path leaves
                    // them as they are.
                    for (int i = 0; i < SkeletonWin.Count; i++)
                    {
                        SkeletonWin[i].gameObject.SetActive(false);
                    }
                   
                        Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(AudioLose.Name, AudioWin.Volume, AudioWin.TimeDelay);

                    break;
                }
            case StateResultBattle.Draw:
                {
                    main.skeletonDataAsset = assetDrawn;
                    main.Initialize(true);
                    for (int i = 0; i < SkeletonWin.Count; i++)
                    {
                        SkeletonWin[i].gameObject.SetActive(false);
                    }
                   
                        Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(AudioDrawn.Name, AudioWin.Volume, AudioWin.TimeDelay);
                    break;
                }
            default:
                break;
        }

        _blueCrownNumber = blueCrown;
        _redCrownNumber = redCrown;

        iconChestReward.sprite = Singleton<GuiLevelController>.Instance.ParseIEChest(chest);
        valueCoinReward.text = coin.ToString();
        nameChestReward.text = chest.ToString();
        valueTrophyReward.text = trophyChange.ToString();
        valueExpReward.text = exp.ToString();
        _numberTrophy = trophyChange;

        // Subscribes to the spine's animation events so that its NextStep event reaches Hide.
        spineHandle.OnEnable();
        spineHandle.ActionNextStep += Hide;

        if (Config.GameplayType == GAMEPLAY_TYPE.ARENA)
        {
            // In arena mode the two-entry player list is read by ID, and whichever entry is not
            // the local user is shown as the enemy.
            if (Config.RTBattlePlayers[0].ID != Config.userID)
            {
                enemyNameTxt.text = Config.RTBattlePlayers[0].name;
                usernameTxt.text = Config.RTBattlePlayers[1].name;
            }
            else
            {
                enemyNameTxt.text = Config.RTBattlePlayers[1].name;
                usernameTxt.text = Config.RTBattlePlayers[0].name;
            }
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.CAMPAIGN)
        {
            ELRERIA.Firebase.BeCastleAnalytics.LogCampaignReward(StaticDatagame.LevelCampaignId, chest.ToString(), coin, exp);
            enemyNameTxt.text = "Barrier Monster";
            // An empty stored name is shown as Guest, and bot and tutorial games use the same
            // fallback.
            usernameTxt.text = (UserDatabaseController.GetUserName().Equals("") == true) ? "Guest": UserDatabaseController.GetUserName();
        }
        else if (Config.GameplayType == GAMEPLAY_TYPE.BOT)
        {
            enemyNameTxt.text = Singleton<GuiLevelController>.Instance.CurrentBot.displayName;
            usernameTxt.text = (UserDatabaseController.GetUserName().Equals("") == true) ? "Guest" : UserDatabaseController.GetUserName();
        }
        else
        {
            enemyNameTxt.text = "Trainer";
            usernameTxt.text = (UserDatabaseController.GetUserName().Equals("") == true) ? "Guest" : UserDatabaseController.GetUserName();

            // The tutorial step is started only when a TutorialController instance exists.
            if (Singleton<TutorialController>.Instance != null)
            {
                Singleton<TutorialController>.Instance.StartTutorialStep(6);

            }
        }
        // The result button hides both crown tops and hands control to the gameplay data
        // controller to redirect after the battle.
        button.onClick.AddListener(() =>
        {
            top1.gameObject.SetActive(false);
            top2.gameObject.SetActive(false);
            GamePlayDataController.Instance.ReDirectAfterBattle();
        }) ;
    }

    /// <summary>
    /// Runs on the spine NextStep event. It hides the spine animation and the top crown strip, then
    /// shows the result panel.
    /// </summary>
    private void Hide()
    {
        spineHandle.gameObject.SetActive(false);
        top1.gameObject.SetActive(false);
        spineHandle.gameObject.SetActive(false);
        result.gameObject.SetActive(true);
    }

    public void ActiveReward()
    {
        // Each outcome chains its reveals with SelectMany, so every row waits for the previous
        // coroutine to finish. The database call runs at once, not after the animation. AddTo
        // disposes the chain if this GameObject is destroyed partway through.
        switch (state)
        {
            case StateResultBattle.Win:
                {
                    // Win order is coin, chest, exp, the button and then trophy. The trophy step
                    // ends at once without showing anything when the change is zero or negative.
                    Observable.FromCoroutine(() => IEActivate(valueCoinReward.transform.parent.gameObject, timeActiveReward))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(nameChestReward.transform.parent.gameObject, timeActiveReward)))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(valueExpReward.transform.parent.gameObject, timeActiveReward)))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(button.gameObject, timeActiveReward)))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(valueTrophyReward.transform.parent.gameObject, timeActiveReward, _numberTrophy > 0)))
                        .Subscribe(m => { }).AddTo(gameObject);
                    UserDatabaseController.WinBattle();

                    break;
                }
            case StateResultBattle.Lose:
                {
                    // A loss shows only the trophy row and then the button.
                    valueTrophyReward.text = _numberTrophy.ToString();
                    Observable.FromCoroutine(() => IEActivate(valueTrophyReward.transform.parent.gameObject, timeActiveReward))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(button.gameObject, timeActiveReward)))
                        .Subscribe(m => { }).AddTo(gameObject);
                    UserDatabaseController.LoseBattle();
                    break;
                }
            case StateResultBattle.Draw:
                {
                    // A draw shows only the button.
                    Observable.FromCoroutine(() => IEActivate(button.gameObject, timeActiveReward))
                        .Subscribe(m => { }).AddTo(gameObject);
                    UserDatabaseController.DrawnBattle();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Reveals both teams' crowns side by side and then marks the winner. The animation argument
    /// supplies the tween that is restarted when one side has won.
    /// </summary>
    public void ShowCrown(DOTweenAnimation animation)
    {
        float timeOneCrown = 0.7f;

        top1.gameObject.SetActive(true);
        top2.gameObject.SetActive(true);
        // isStatus picks which side plays crown sounds: blue on a blue win or a tie, red only on a
        // red win. For example, blue 2 and red 1 give true. BlueTeams[0] and [1] then appear with
        // the first and second crown sounds, BlueTeams[2] is skipped, blueWinner shows, and
        // RedTeams[0] appears without sound.
        bool isStatus = _blueCrownNumber >= _redCrownNumber;

        // A spark marks the side with more crowns, and a tie shows neither.
        if(_blueCrownNumber > _redCrownNumber)
        {
            BlueSpark.gameObject.SetActive(true);
        }
        else if (_blueCrownNumber < _redCrownNumber)
        {
            RedSpark.gameObject.SetActive(true);
        }

        // WhenAll waits for both chains. With blue 2 and red 1, the blue chain takes 0.7 + 0.7 + 0
        // + 0.35 = 1.75 seconds, because a skipped step adds no wait.
        Observable.WhenAll(
            Observable.FromCoroutine(() => IEActivate(BlueTeams[0], timeOneCrown, _blueCrownNumber >= 1, isStatus, 1))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(BlueTeams[1], timeOneCrown, _blueCrownNumber >= 2, isStatus, 2)))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(BlueTeams[2], timeOneCrown, _blueCrownNumber == 3, isStatus, 3)))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(blueWinner.gameObject, timeOneCrown / 2, _redCrownNumber < _blueCrownNumber))),
            Observable.FromCoroutine(() => IEActivate(RedTeams[0], timeOneCrown, _redCrownNumber >= 1, !isStatus, 1))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(RedTeams[1], timeOneCrown, _redCrownNumber >= 2, !isStatus, 2)))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(RedTeams[2], timeOneCrown, _redCrownNumber == 3, !isStatus, 3)))
                        .SelectMany(Observable.FromCoroutine(() => IEActivate(redWinner.gameObject, timeOneCrown / 2, _redCrownNumber > _blueCrownNumber)))
              ).Subscribe(_ => {

                  // A draw shows the drawn label and goes straight to the rewards, while any other
                  // state restarts the MoveResultTop tween.
                  if (state == StateResultBattle.Draw)
                  {
                      drawn.gameObject.SetActive(true);
                  }

                  if (state != StateResultBattle.Draw)
                  {
                      animation.DORestartById("MoveResultTop");
                  }
                  else
                  {
                      ActiveReward(); 
                  }
              });
    }

    /// <summary>
    /// Timed reveal step. When isCanActive is false it ends at once without waiting. Otherwise it
    /// plays the crown sound for index if asked, activates the object and waits the given seconds.
    /// Index values outside 1 to 3 fall back to the first crown sound.
    /// </summary>
    private IEnumerator IEActivate(GameObject go,float time, bool isCanActive = true,bool isPlaySoundOfTeamBlue = false, int index = 1)
    {
        if (!isCanActive)
            yield break;

        if (isPlaySoundOfTeamBlue)
            switch (index)
            {
                case 1:
                    {
                        Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(CrownOne.Name, CrownOne.Volume, CrownOne.TimeDelay);
                        break;
                    }
                case 2:
                    {
                        Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(CrownTwo.Name, CrownTwo.Volume, CrownTwo.TimeDelay);
                        break;
                    }
                case 3:
                    {
                        Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(CrownThree.Name, CrownThree.Volume, CrownThree.TimeDelay);
                        break;
                    }
                default:
                    {
                        Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(CrownOne.Name, CrownOne.Volume, CrownOne.TimeDelay);
                        break;
                    }
            }
        go.SetActive(true);
        yield return new WaitForSeconds(time);
    }
}
