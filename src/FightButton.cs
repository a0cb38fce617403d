/*
 * Drives the campaign fight button. Start wires the click, OnClick may ask for confirmation in a
 * popup, and TaskOnClick locks the preparation screen and starts the campaign battle after
 * timeChangeLoadScene seconds. OnEnable and OnDisable reset the idle animation, entry tween and
 * scale so the button looks the same each time it is shown.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using MEC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ELRERIA;

public class FightButton : MonoBehaviour
{
    private Button btn;
    public AudioSEStruct Audio;

    public AudioSEStruct AudioMatchMakingSuccess;
    [SerializeField] private GameObject PlayerArea;
    [SerializeField] private GameObject Midle;
    [SerializeField] private GameObject EnemyArea;
    public SkeletonAnimation skeleton;

    public float timeChangeLoadScene;

    private RectTransform _rectTransform;

    private void Start()
    {
        // Caches the first child's RectTransform and this object's Button. btn must be set here
        // before any click reaches TaskOnClick.
        _rectTransform = gameObject.transform.GetChild(0).GetComponent<RectTransform>();
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        // When the stored current map is beyond the selected campaign level, a warning is shown
        // first. OK still proceeds to the fight.
        if (UserDatabaseController.GetCurrentMap() > StaticDatagame.LevelCampaignId)
        {
            PopupImagniationController.Instance.ShowMessage("CantgetCampaignChestWarning",
                StaticDatagame.KeyLanguageOk, StaticDatagame.KeyLanguageButtonCancel,
                Gamemanager.Instance.RootCanvasPopup,

                () =>
                {
                    TaskOnClick();
                    Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
                }, () =>
                {
                    Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
                });
            return;
        }
        if (UserDatabaseController.IsFullChest() && PlayerPrefs.GetInt("show_warning_Campaign_full_chest") == 0)
        {
            // The flag is saved before the popup, so the full-chest warning appears once per
            // device regardless of the player's choice.
            PlayerPrefs.SetInt("show_warning_Campaign_full_chest", 1);
            PlayerPrefs.Save();
            PopupImagniationController.Instance.ShowMessage("chest_slot_full","CantGetNewChestWarning",
                StaticDatagame.KeyLanguageOk, StaticDatagame.KeyLanguageButtonCancel,
                Gamemanager.Instance.RootCanvasPopup,
                () => // ok
                {
                    TaskOnClick();
                    Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
                }
                , () => // cancel
                {
                    Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
                }
            );
            return;
        }
        TaskOnClick();
    }

    private void TaskOnClick()
    {
        btn.GetComponent<DOTweenAnimation>().DORestartById("waitFight");
        // Removing all listeners makes later clicks do nothing, so the battle cannot be queued
        // twice while the delay runs.
        btn.onClick.RemoveAllListeners();
        GuiMenuController.Instance.PreparationBattleUI.XButton.interactable = false;

        // Card selection is disabled on both the player's and the enemy's deck, so neither deck
        // can change during the wait.
        foreach (var card in GuiMenuController.Instance.PreparationBattleUI.battleDeckController.CardButton)
        {
            card.GetComponent<SelectCardController>().enabled = false;
        }
        foreach (var card in GuiMenuController.Instance.PreparationBattleUI.battleDeckEnemyController.CardButton)
        {
            card.GetComponent<SelectCardController>().enabled = false;
        }
        // The battle starts only after timeChangeLoadScene seconds, leaving time for the waitFight
        // tween. The analytics call below runs at once, before this delay ends.
        Timing.CallDelayed(timeChangeLoadScene, () =>
        {
            SoundManager.Instance.PlaySoundEffect(AudioMatchMakingSuccess.Name, AudioMatchMakingSuccess.Volume,
                AudioMatchMakingSuccess.TimeDelay);
            Gamemanager.Instance.StartBattleType(GAMEPLAY_TYPE.CAMPAIGN);
            PlayerArea.SetActive(false);
            Midle.SetActive(false);
            EnemyArea.SetActive(false);
        }, gameObject);
        ELRERIA.Firebase.BeCastleAnalytics.LogCampaignPreBattle(StaticDatagame.LevelCampaignId, UserDatabaseController.GetCurrentDeckID());
    }

    private void OnEnable()
    {
        ChangeNameAnimationFightIdle();
        GetComponent<DOTweenAnimation>().DORestartById("firstScaleFight1");
    }

    public void PlayAudio()
    {
        SoundManager.Instance.PlaySoundEffect(Audio.Name, Audio.Volume, Audio.TimeDelay);
    }

    public void ChangeNameAnimationFightIdle()
    {
        // Idle loops, while Click below plays once.
        skeleton.loop = true;
        skeleton.AnimationName = "Idle";
    }

    public void ChangeNameAnimationFightClick()
    {
        skeleton.loop = false;
        skeleton.AnimationName = "Click";
    }

    private void OnDisable()
    {
        // Restores a 1.8 scale so the firstScaleFight1 tween replayed in OnEnable starts from the
        // same size each time.
        transform.localScale = new Vector3(1.8f, 1.8f, 1f);
    }
}
