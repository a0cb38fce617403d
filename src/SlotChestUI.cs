/*
 * Drives one chest slot in a chest list. InitSlot stores the chest, its slot index and whether
 * another chest is already waiting. InitSlotType then sets the background, status text, mask and
 * timer from the chest's status, and InitChestType picks a Spine skin from its type. For a waiting
 * chest, a repeating one-second UpdateTimeTxT counts down the seconds and the gem cost; at zero it
 * marks the chest OPEN, saves it and rebuilds the list through ChestGroupUI. Taps pass through
 * TaskOnClick, which drops drags, to OnClickChest, which opens an info popup or the open-chest
 * flow and moves tutorial steps forward. DestroyAfter, also here, removes its object after a
 * delay.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA.Firebase;
using MEC;

public class SlotChestUI : SlotChest
{
    /// <summary>
    /// Skin names indexed by InitChestType in chest-type order, from WOOD at 0 to LEGENDARY at 7;
    /// index 0 is also the fallback for unlisted types.
    /// </summary>
    private string[] CHEST_SKIN =
    {
    "Chest 1",
    "Chest 2",
    "Chest 3",
    "Chest 4",
    "Chest 5",
    "Chest 6",
    "Chest 7",
    "Chest 8",
    };

    public GameObject infoObj;
    public GameObject timeObj;
    public TextMeshProUGUI stateTxT;
    public TextMeshProUGUI countTimeTxT;
    public TextMeshProUGUI valueTxT;
    public LanguageTextMeshProUGUIManager battleKey;
    public LanguageTextMeshProUGUIManager stateKey;
    public SkeletonAnimation chestUI;
    public Image chestBackground;
    public ChestInfo chestInfoUI;
    public GameObject mask;
    public GameObject quard;
    public LanguageTextMeshProUGUIManager textInQuard;

    public bool CanSelect { get; set; }
    /// <summary>
    /// A status change only re-applies the skin; InitSlotType is not run again, so texts and timers
    /// keep their earlier setup.
    /// </summary>
    public override void ChangeState(string status) { InitChestType(); }

    /// <summary>
    /// Remaining seconds until a WAIT chest opens, set in InitSlotType and lowered by one on each
    /// UpdateTimeTxT tick.
    /// </summary>
    private double _timeToOpen;
    public Chest thisChest;
    private int _slotIndex;
    /// <summary>
    /// True when another chest is already in WAIT; it decides the queue text and whether quard is
    /// shown.
    /// </summary>
    private bool _isHaveWaitChest;



    /// <summary>
    /// The fields are stored before InitSlotType and InitChestType because both read them. Without
    /// animation the chest is placed at rest at once. The idle interval is a random 10 to 15
    /// seconds, chosen once per call, and the earlier repeat is cancelled first so repeats do not
    /// stack.
    /// </summary>
    public override void InitSlot(Chest chest, bool _isHaveWaitChest, int _slotIndex, bool isActiveAnimation = false)
    {
        thisChest = chest;
        this._isHaveWaitChest = _isHaveWaitChest;
        this._slotIndex = _slotIndex;
        InitSlotType();
        InitChestType();
        if (!isActiveAnimation) FinishAnimation();
        else chestUI.GetComponent<DOTweenPath>().DOPlay();
        float _randomtime = UnityEngine.Random.Range(10f, 15f);
        CancelInvoke("ShowIdleAnimation");
        InvokeRepeating("ShowIdleAnimation", 0, _randomtime);
    }

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod) return;
        // A touch that moved more than 1 world unit on either axis from PositionOnTouch counts as
        // a drag. For example, 1.5 units in x skips both the click and the sound.
        if (CheckingTouch && TempGesture != null && (Math.Abs(TempGesture.GetTouchToWorldPoint(100).x - PositionOnTouch.x) > 1 || Math.Abs(TempGesture.GetTouchToWorldPoint(100).y - PositionOnTouch.y) > 1))
        {
            IsSkipPlaySound = true;
            return;
        }
        OnClickChest();
    }

    private void ShowIdleAnimation()
    {
        // Assigning "None" first means the Idle assignment always changes the name, so Idle
        // replays from its start.
        chestUI.AnimationName = "None";
        chestUI.AnimationName = "Idle";
    }
    private void InitSlotType()
    {
        // Both overlays start hidden on each init; only WAIT turns the mask on, and SetupQuard
        // alone shows quard.
        mask?.SetActive(false);
        quard?.SetActive(false);
        battleKey.SetTerm(thisChest.arena);
        switch (thisChest.chestStatus)
        {
            case ChestStatus.QUEUE:
                // The full opening time for this chest type, formatted for the queue text in both
                // branches below.
                string maxTimeFormat = Config.SecondToDateTime(UserDatabaseController.GetMaxTimeOpenChest(thisChest.chestType));
                chestBackground.sprite = Singleton<ChestGroupUI>.Instance.lockSprite;
                if (_isHaveWaitChest)
                {
                    stateKey.SetTermWithParams("ChestStatusQueue1", maxTimeFormat);
                    stateKey.gameObject.SetActive(true);
                }
                else
                {
                    stateKey.gameObject.SetActive(false);
                    textInQuard?.SetTermWithParams("ChestStatusQueue2", maxTimeFormat);
                }
                timeObj.SetActive(false);
                valueTxT.gameObject.SetActive(false);
                break;
            case ChestStatus.WAIT:
                mask?.SetActive(true);
                chestBackground.sprite = Singleton<ChestGroupUI>.Instance.countTimeSprite;
                stateKey.SetTerm("ChestStatusWait");
                stateKey.TxtText.color = Singleton<GuiMenuController>.Instance.colorTextChest.Data[1];
                // Remaining time is timeOpen minus now, plus the type's full opening time, which
                // treats timeOpen as when the countdown began. For example, started 600 s ago with
                // a 3600 s maximum gives -600 + 3600 = 3000 s.
                _timeToOpen = (DateTime.Parse(thisChest.timeOpen).ToUniversalTime() - DateTime.UtcNow).TotalSeconds + UserDatabaseController.GetMaxTimeOpenChest(thisChest.chestType);
                Debug.Log("time to open : " + _timeToOpen);
                // The first tick runs at once and then every second, until the countdown ends or
                // StopAll cancels it.
                InvokeRepeating("UpdateTimeTxT", 0f, 1);

                // Gem cost rounds up the remaining seconds over min_per_gem minutes. For example,
                // 3000 s with min_per_gem 10 gives 3000 / 600 = 5 gems.
                valueTxT.text = Mathf.CeilToInt((float)(_timeToOpen / (Singleton<Gamemanager>.Instance.ConstantValue.min_per_gem * 60))).ToString();
                break;
            case ChestStatus.OPEN:
                // An opened chest loops its animation, and the skeleton is rebuilt so loop takes
                // effect.
                chestUI.loop = true;
                chestUI.Initialize(true);
                chestBackground.sprite = Singleton<ChestGroupUI>.Instance.openSprite;
                stateKey.SetTerm("ChestStatusOpen");
                stateKey.TxtText.color = Singleton<GuiMenuController>.Instance.colorTextChest.Data[2];
                timeObj.SetActive(false);
                valueTxT.gameObject.SetActive(false);
                break;
            default:
                chestBackground.sprite = Singleton<ChestGroupUI>.Instance.lockSprite;
                stateKey.SetTerm("ChestStatusQueue1");
                stateKey.TxtText.color = Singleton<GuiMenuController>.Instance.colorTextChest.Data[0];
                timeObj.SetActive(false);
                valueTxT.gameObject.SetActive(false);
                break;
        }
    }

    public void SetupQuard()
    {
        switch (thisChest.chestStatus)
        {
            case ChestStatus.QUEUE:
                // The quard overlay shows only for a queued chest when no chest is waiting,
                // matching the ChestStatusQueue2 text set on textInQuard.
                if (_isHaveWaitChest) quard.SetActive(false);
                else quard?.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void InitChestType()
    {
        switch (thisChest.chestType)
        {
            case ChestType.WOOD:
                chestUI.initialSkinName = CHEST_SKIN[0];
                break;
            case ChestType.SILVER:
                chestUI.initialSkinName = CHEST_SKIN[1];
                break;
            case ChestType.GOLD:
                chestUI.initialSkinName = CHEST_SKIN[2];
                break;
            case ChestType.VICTORY:
                chestUI.initialSkinName = CHEST_SKIN[3];
                break;
            case ChestType.RARE:
                chestUI.initialSkinName = CHEST_SKIN[4];
                break;
            case ChestType.MAGIC:
                chestUI.initialSkinName = CHEST_SKIN[5];
                break;
            case ChestType.SUPER_MAGIC:
                chestUI.initialSkinName = CHEST_SKIN[6];
                break;
            case ChestType.LEGENDARY:
                chestUI.initialSkinName = CHEST_SKIN[7];
                break;
            default:
                chestUI.initialSkinName = CHEST_SKIN[0];
                break;
        }
        // Rebuilding the skeleton with overwrite applies the newly chosen initialSkinName.
        chestUI.Initialize(true);

    }
    private void UpdateTimeTxT()
    {
        // The text is written before the decrement, so the first tick shows the starting value.
        // The int cast drops any fraction.
        countTimeTxT.text = Config.SecondToDateTime((int)_timeToOpen);
        _timeToOpen -= 1;
        // Without a tutorial controller the gem cost is shown. Before tutorial step 10 the text
        // reads "Free". At step 10 or later with a controller present, the text is left unchanged.
        if (Singleton<TutorialController>.Instance == null) valueTxT.text = Mathf.CeilToInt((float)_timeToOpen / (Singleton<Gamemanager>.Instance.ConstantValue.min_per_gem * 60)).ToString();
        else if (Singleton<TutorialController>.Instance.GetTutorialStep() < 10) valueTxT.text = "Free";
        if (_timeToOpen <= 0)
        {
            // With no arguments, this cancels every Invoke on this behaviour, including the idle
            // animation repeat.
            CancelInvoke();
            timeObj.SetActive(false);
            thisChest.chestStatus = ChestStatus.OPEN;
            UserDatabaseController.UpdateChest(thisChest);
            // The whole list is rebuilt so every slot reflects the newly opened chest.
            Singleton<ChestGroupUI>.Instance.InitListChest();
            if (Singleton<TutorialController>.Instance != null && Singleton<TutorialController>.Instance.GetTutorialStep() < 10) Singleton<TutorialController>.Instance.StartTutorialStep(9, false);
        }
    }
    public void OnClickChest()
    {
        // CanSelect set to true blocks repeated taps; here only the popup's close callback sets it
        // back to false.
        if (CanSelect) return;
        CanSelect = true;
        switch (thisChest.chestStatus)
        {
            case ChestStatus.QUEUE:
            case ChestStatus.WAIT:
                // The popup is parented under Gamemanager, and the next lines copy the root popup
                // canvas's reference resolution so it scales the same way.
                var _newChestInfoUI = Instantiate(chestInfoUI, Singleton<Gamemanager>.Instance.transform);
                _newChestInfoUI.Init(UserDatabaseController.GetCurrentArena().code, thisChest, _slotIndex, _isHaveWaitChest, () =>
                {
                    CanSelect = false;
                });
                _newChestInfoUI.GetComponent<CanvasScaler>().referenceResolution = Singleton<Gamemanager>.Instance.RootCanvasPopup.GetComponent<CanvasScaler>().referenceResolution;
                BeCastleAnalytics.LogChestWait(UserDatabaseController.GetCurrentArena().code, thisChest.chestType);
                break;
            case ChestStatus.OPEN:
                // An id of -1000 routes the chest to ChestGroupUI's local open flow. Any other id
                // sends the OPEN status through ClientRequest and logs the opening along with card
                // counts by rarity.
                if (thisChest.id != -1000)
                {
                    // The slot does not wait for the server.
                    ClientRequest.UpdateChestStatus(thisChest.id, ChestStatus.OPEN);
                    ELRERIA.Firebase.BeCastleAnalytics.LogChestOpen(UserDatabaseController.GetCurrentArena().code,
                                                                thisChest.chestType,
                                                                thisChest.chestLocation,
                                                                thisChest.coins,
                                                                thisChest.gems,
                                                                UserDatabaseController.GetCountTypeCard(IECharacterCard.Common),
                                                                UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare),
                                                                UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic),
                                                                UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary),
                                                                UserDatabaseController.GetUserID());
                }
                else
                {

                    Singleton<ChestGroupUI>.Instance.ShowOpenChest(thisChest);
                    Singleton<ChestGroupUI>.Instance.OpenChest();
                }
                break;
            default:
                break;
        }
        // A tap at tutorial step 7 starts step 8. At step 9, the current tutorial object is kept
        // as previous before it is destroyed.
        if (Singleton<TutorialController>.Instance != null && Singleton<TutorialController>.Instance.GetTutorialStep() == 7) Singleton<TutorialController>.Instance.StartTutorialStep(8, false);
        else if (Singleton<TutorialController>.Instance != null && Singleton<TutorialController>.Instance.GetTutorialStep() == 9)
        {
            Singleton<TutorialController>.Instance.previousTutorialObject = Singleton<TutorialController>.Instance.currentTutorialObject;
            Singleton<TutorialController>.Instance.DestroyCurrentTut(0);
        }
    }

    public void StopAll()
    {
        CancelInvoke();
    }

    public void FinishAnimation()
    {
        infoObj.SetActive(true);
        chestBackground.enabled = true;
        SetupQuard();
        // These are fixed rest scale and offset values for the skeleton, and its first child is
        // hidden once the entry animation is over.
        chestUI.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        chestUI.transform.localPosition = new Vector3(-27f, -10.5f, 0);
        chestUI.transform.GetChild(0).gameObject.SetActive(false);
        // Finishing the placement at tutorial step 6 starts step 7.
        if (Singleton<TutorialController>.Instance != null && Singleton<TutorialController>.Instance.GetTutorialStep() == 6) Singleton<TutorialController>.Instance.StartTutorialStep(7, false);
    }
}
/// <summary>
/// Destroys its GameObject time seconds after Start, using a MEC delayed call tied to that
/// GameObject.
/// </summary>
public class DestroyAfter : MonoBehaviour
{
    public float time;
    // Start is called before the first frame update
    void Start()
    {
        Timing.CallDelayed(time, () =>
        {
            Destroy(gameObject);
        }, gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
