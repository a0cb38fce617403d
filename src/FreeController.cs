/*
 * Runs a four-stage free reward track: a free chest, then coin, gem and a second chest, each of
 * the last three unlocked by a rewarded ad. The current stage lives in Step. It is saved as an int
 * with UserDatabaseController and sent to the server with ClientRequest.UpdateFreeReward, together
 * with the Unix millisecond time at which the first chest was claimed. Initialize restores the
 * stage and the cooldown, ActiveStep redraws all four items for the stage, and click handlers
 * start either a chest request or an ad. The ad reward handlers and the Recive methods move Step
 * forward and redraw. When the cooldown of timeReNewChest hours runs out, the track starts again
 * at the first chest.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using TMPro;
using System;
using ELRERIA.Firebase;
using Minevik;
using MEC;

public class FreeController : PopupDataBase
{
    /// <summary>
    /// Chest kind requested, upper-cased, when the first item is clicked.
    /// </summary>
    [SerializeField] private KindOfChest firstChest = KindOfChest.Wood;
    /// <summary>
    /// Cooldown length in hours, multiplied by 3600 to get seconds; the ObscuredInt keeps it masked
    /// in memory but behaves as an int in arithmetic.
    /// </summary>
    [SerializeField] private ObscuredInt timeReNewChest = 4;
    /// <summary>
    /// Chest kind requested after the ad on the fourth item, also used for that item's label.
    /// </summary>
    [SerializeField] private KindOfChest secondChest = KindOfChest.Silver;
    /// <summary>
    /// Coins added to the local balance and sent to the server when the coin ad pays out.
    /// </summary>
    [SerializeField] private ObscuredInt freeCoin;
    /// <summary>
    /// Gems added to the local balance and sent to the server when the gem ad pays out.
    /// </summary>
    [SerializeField] private ObscuredInt freeGem;
    /// <summary>
    /// The four items of the track in stage order: first chest, coin, gem, second chest.
    /// </summary>
    [SerializeField] private SelectItemFreeRewardController itemChestFirst;
    [SerializeField] private SelectItemFreeRewardController itemChestCoin;
    [SerializeField] private SelectItemFreeRewardController itemChestGem;
    [SerializeField] private SelectItemFreeRewardController itemChestSecond;
    /// <summary>
    /// Data[1] is the board sprite for the item that can be claimed now and Data[0] the sprite for
    /// every other item, so Data needs at least two entries.
    /// </summary>
    [SerializeField] private SpriteData freeSpriteData;
    /// <summary>
    /// Set to "ANDROID" in Initialize and passed to every analytics call; it stays empty until
    /// Initialize runs.
    /// </summary>
    public string os = String.Empty;
    
    /// <summary>
    /// Inspector button that writes stage 0 only; the stored timestamp is not touched. Unity also
    /// calls a method named Reset in the editor when the component is added or reset, so it runs
    /// then as well.
    /// </summary>
    [NaughtyAttributes.Button]
    public void Reset()
    {
        UserDatabaseController.UpdateStateFreeReward(0);
    }
    
    /// <summary>
    /// Current stage; each change is followed by UpdateStateFreeReward so the stored int keeps up
    /// with it.
    /// </summary>
    public StepFreeReward Step { get; set; }

    /// <summary>
    /// Seconds left until the track goes back to the first chest, counted down once per second by
    /// UpdateTimeCooldown.
    /// </summary>
    private double _timeToOpen;

    /// <summary>
    /// Has to run before the popup is used: it reads the stored stage, resets it if the cooldown is
    /// over or starts the countdown if not, fills the labels and draws the items.
    /// </summary>
    public void Initialize()
    {
        os = "ANDROID";
        Singleton<GuiMenuController>.Instance.InfomationUserController.ToViewCard();
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.FREEREWARD;
        
        // Stored values 0 to 3 map to the four claimable steps; any other value counts as Done.
        switch (UserDatabaseController.GetStateFreeReward())
        {
            case 0:
                Step = StepFreeReward.FreeChestOne;
                break;
            case 1:
                Step = StepFreeReward.FreeCoin;
                break;
            case 2:
                Step = StepFreeReward.FreeGem;
                break;
            case 3:
                Step = StepFreeReward.FreeChestSecond;
                break;
            default:
                Step = StepFreeReward.Done;
                break;
        }

        // Every stage after the first chest, Done included, has a cooldown running, because
        // claiming the first chest started it.
        if (Step != StepFreeReward.FreeChestOne)
        {
            // Remaining seconds are the hours times 3600 minus the seconds since the stored Unix
            // millisecond time. Example: 4 hours is 14400 s, and a chest claimed 7200 s ago leaves
            // 7200 s. A stored time of 0 gives a large negative result and so takes the reset
            // path.
            _timeToOpen = timeReNewChest * 3600 -
                          (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)
                                  .AddMilliseconds(UserDatabaseController.GetTimeRemainChestFreeReward()))
                          .TotalMilliseconds / 1000;
            // Cooldown over: stage and timestamp go back to 0 locally and on the server, so the
            // coin, gem and second chest are locked again whatever had been collected.
            if (_timeToOpen <= 0)
            {
                ClientRequest.UpdateFreeReward(0, 0);
                UserDatabaseController.UpdateStateFreeReward((int) StepFreeReward.FreeChestOne);
                UserDatabaseController.UpdateTimeRemainChestFreeReward(0);
                Step = StepFreeReward.FreeChestOne;
                _timeToOpen = 0;
            }
            else
            {
                // Calls UpdateTimeCooldown now and then every second until it cancels itself at
                // zero.
                InvokeRepeating("UpdateTimeCooldown", 0, 1);
            }
        }

                itemChestFirst.name.text = KindOfChest.Wood.ToString() + " Chest";
                itemChestCoin.name.text = $"{freeCoin}";
                itemChestGem.name.text = $"{freeGem}";
                // With the default kind this reads "Silver Chest".
                itemChestSecond.name.text = secondChest.ToString() + " Chest";

        // Runs after the possible reset above, so the items match the final Step.
        ActiveStep();
    }

    /// <summary>
    /// Shows the value before decrementing, so the first call shows the full remaining time. At
    /// zero it performs the same reset as Initialize, stops its own repeating call and redraws,
    /// which replaces the countdown with FREE.
    /// </summary>
    void UpdateTimeCooldown()
    {
        // The first chest's text is the countdown display, which is why ActiveStep gives that item
        // an empty string whenever it is not active.
        itemChestFirst.text.text = "<size=20>Next In:\n" + Config.SecondToDateTime((int) _timeToOpen);
        
        _timeToOpen--;
        if (_timeToOpen <= 0)
        {
            ClientRequest.UpdateFreeReward(0, 0);
            UserDatabaseController.UpdateStateFreeReward((int) StepFreeReward.FreeChestOne);
            UserDatabaseController.UpdateTimeRemainChestFreeReward(0);
            Step = StepFreeReward.FreeChestOne;
            _timeToOpen = 0;
            CancelInvoke("UpdateTimeCooldown");
            ActiveStep();
        }
    }

    /// <summary>
    /// Handles a chest granted for the first item. Step and the stored stage move to FreeCoin and
    /// the items are redrawn before the cooldown starts. The claim time is saved both locally and
    /// on the server so that Initialize can rebuild the cooldown on a later start.
    /// </summary>
    public void ReciveFirstChest(Chest chest)
    {
        itemChestFirst.imageButton.enabled = false;
        
        Step = StepFreeReward.FreeCoin;
        UserDatabaseController.UpdateStateFreeReward((int) Step);
        ActiveStep();
        _timeToOpen = timeReNewChest * 3600;
        // Current time as Unix milliseconds; this start time, not a remaining amount, is what gets
        // stored and later subtracted from now in Initialize.
        var time = (long) (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;
        UserDatabaseController.UpdateTimeRemainChestFreeReward(time);
        ClientRequest.UpdateFreeReward(time, 1);
        // The chest type is set to WOOD before the open display uses the chest.
        chest.chestType = ChestType.WOOD;
        Singleton<ChestGroupUI>.Instance.ShowOpenChest(chest, null);
        Singleton<ChestGroupUI>.Instance.OpenChest();
        
        // Up to three cards are logged, and missing slots are sent as id 0 with count 0; a chest
        // with one card logs that card and zeros for the other two.
        var firstCard = chest.cards.Count > 0 ? chest.cards[0].id : 0;
        var secondCard = chest.cards.Count > 1 ? chest.cards[1].id : 0;
        var thirdCard = chest.cards.Count > 2 ? chest.cards[2].id : 0;
        var firstCardCount = chest.cards.Count > 0 ? chest.cards[0].number: 0;
        var secondCardCount = chest.cards.Count > 1 ? chest.cards[1].number : 0;
        var thirdCardCount = chest.cards.Count > 2 ? chest.cards[2].number : 0;
        BeCastleAnalytics.LogRewardReciveChest(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), os,
            chest.coins, firstCard, firstCardCount, secondCard, secondCardCount,
            thirdCard, thirdCardCount, 0);
        
        // Starts the per-second countdown from the full duration set above.
        InvokeRepeating("UpdateTimeCooldown", 0, 1);
    }

    /// <summary>
    /// Final stage: marks the second item collected, opens the chest and sets Done. The timestamp
    /// is sent unchanged with the new stage, so the cooldown keeps running from the first chest
    /// claim.
    /// </summary>
    public void ReciveSecondChest(Chest chest)
    {
        itemChestSecond.imageButton.enabled = false;
        itemChestSecond.text.gameObject.SetActive(true);
        itemChestSecond.text.text = "<size=20>Collected</size>";
        itemChestSecond.video.SetActive(true);
        Singleton<ChestGroupUI>.Instance.ShowOpenChest(chest, null);
        Singleton<ChestGroupUI>.Instance.OpenChest();
        Step = StepFreeReward.Done;
        UserDatabaseController.UpdateStateFreeReward((int) Step);
        ClientRequest.UpdateFreeReward(UserDatabaseController.GetTimeRemainChestFreeReward(), (int) Step);
        
        var firstCard = chest.cards.Count > 0 ? chest.cards[0].id : 0;
        var secondCard = chest.cards.Count > 1 ? chest.cards[1].id : 0;
        var thirdCard = chest.cards.Count > 2 ? chest.cards[2].id : 0;
        var firstCardCount = chest.cards.Count > 0 ? chest.cards[0].number: 0;
        var secondCardCount = chest.cards.Count > 1 ? chest.cards[1].number : 0;
        var thirdCardCount = chest.cards.Count > 2 ? chest.cards[2].number : 0;
        BeCastleAnalytics.LogRewardReciveChest(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), os,
            chest.coins, firstCard, firstCardCount, secondCard, secondCardCount,
            thirdCard,thirdCardCount,3);
        ActiveStep();
    }

    /// <summary>
    /// Redraws all four items from Step: the current item becomes clickable, earlier items show
    /// Collected and later ones name the reward that unlocks them. Each branch sets or clears every
    /// item's TaskClick, so only the active item reacts to clicks.
    /// </summary>
    void ActiveStep()
    {
        switch (Step)
        {
            case StepFreeReward.FreeChestOne:
                ActiveStepFreeChestOne();
                HideStepFreeCoin("Collect free chest to unlock");
                HideStepFreeGem("Collect free coin to unlock");
                HideStepFreeChestSecond("Collect free gem to unlock");
                break;
            case StepFreeReward.FreeCoin:
                HideStepFreeChestOne("");
                ActiveStepFreeCoin();
                HideStepFreeGem("Collect free coin to unlock");
                HideStepFreeChestSecond("Collect free gem to unlock");
                // Menu notification is refreshed only when entering FreeCoin or Done.
                Singleton<GuiMenuController>.Instance.showFreeButtonNotify();
                break;
            case StepFreeReward.FreeGem:
                HideStepFreeChestOne("");
                ActiveStepFreeGem();
                HideStepFreeCoin("<size=20>Collected</size>");
                HideStepFreeChestSecond("Collect free gem to unlock");
                break;
            case StepFreeReward.FreeChestSecond:
                HideStepFreeChestOne("");
                HideStepFreeCoin("<size=20>Collected</size>");
                HideStepFreeGem("<size=20>Collected</size>");
                ActiveStepFreeChestSecond();
                break;
            case StepFreeReward.Done:
                HideStepFreeChestOne("");
                HideStepFreeCoin("<size=20>Collected</size>");
                HideStepFreeGem("<size=20>Collected</size>");
                HideStepFreeChestSecond("<size=20>Collected</size>");
                Singleton<GuiMenuController>.Instance.showFreeButtonNotify();
                break;
        }
    }

    /// <summary>
    /// Clearing TaskClick before adding keeps a single handler no matter how often this runs.
    /// </summary>
    void ActiveStepFreeChestOne()
    {
        itemChestFirst.imageButton.enabled = true;
        itemChestFirst.imageBoardItem.sprite = freeSpriteData.Data[1];
        itemChestFirst.video.SetActive(false);
        itemChestFirst.text.text = "FREE";
        itemChestFirst.TaskClick = null;
        // The click only logs and sends a chest request; Step does not change here but in
        // ReciveFirstChest.
        itemChestFirst.TaskClick += () =>
        {
            BeCastleAnalytics.LogRewardFreeChest(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), 0, os);
            ClientRequest.GetOneChest(firstChest.ToString().ToUpper(), UserDatabaseController.GetCurrentArenaCode());
        };
    }

    /// <summary>
    /// Disables the button and clears TaskClick, so a hidden item ignores clicks.
    /// </summary>
    void HideStepFreeChestOne(string text)
    {
        itemChestFirst.imageButton.enabled = false;
        itemChestFirst.imageBoardItem.sprite = freeSpriteData.Data[0];
        itemChestFirst.video.SetActive(true);
        itemChestFirst.text.text = text;
        itemChestFirst.TaskClick = null;
    }

    void ActiveStepFreeChestSecond()
    {
        itemChestSecond.imageButton.enabled = true;
        itemChestSecond.imageBoardItem.sprite = freeSpriteData.Data[1];
        itemChestSecond.text.gameObject.SetActive(false);
        itemChestSecond.video.SetActive(true);
        itemChestSecond.TaskClick = null;
        // Step is read at click time and passed on, and ShowRewardBasedVideo picks the reward
        // handler from it; 3 is the same code the second chest handler later sends to
        // LogRewardAdDone.
        itemChestSecond.TaskClick += () =>
        {
            BeCastleAnalytics.LogRewardAdPrompt(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
                    os, Singleton<AdmobController>.Instance.CurrentIdRewardVideo, 3, (int)UserDatabaseController.GetCoin(),
                    (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                    (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(),
                    UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"),
                    UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
                    UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                    (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(),
                    (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(),
                    (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
            ShowRewardBasedVideo(Step);
            };
    }

    /// <summary>
    /// Shows the given text and clears TaskClick so the item cannot be claimed.
    /// </summary>
    void HideStepFreeChestSecond(string text)
    {
        itemChestSecond.imageButton.enabled = false;
        itemChestSecond.imageBoardItem.sprite = freeSpriteData.Data[0];
        itemChestSecond.text.gameObject.SetActive(true);
        itemChestSecond.text.text = text;
        itemChestSecond.video.SetActive(false);
        itemChestSecond.TaskClick = null;
    }

    void ActiveStepFreeCoin()
    {
        itemChestCoin.imageButton.enabled = true;
        itemChestCoin.imageBoardItem.sprite = freeSpriteData.Data[1];
        itemChestCoin.text.gameObject.SetActive(false);
        itemChestCoin.video.SetActive(true);
        itemChestCoin.TaskClick = null;
        // Logs the ad prompt with code 1, matching the coin handler's LogRewardAdDone, then shows
        // the ad for the current step.
        itemChestCoin.TaskClick += () =>
        {
            BeCastleAnalytics.LogRewardAdPrompt(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
                    os, Singleton<AdmobController>.Instance.CurrentIdRewardVideo, 1, (int)UserDatabaseController.GetCoin(),
                    (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                    (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(),
                    UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"),
                    UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
                    UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                    (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(),
                    (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(),
                    (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
             ShowRewardBasedVideo(Step);
        };
    }

    void HideStepFreeCoin(string text)
    {
        itemChestCoin.imageButton.enabled = false;
        itemChestCoin.imageBoardItem.sprite = freeSpriteData.Data[0];
        itemChestCoin.text.gameObject.SetActive(true);
        itemChestCoin.text.text = text;
        itemChestCoin.video.SetActive(false);
        itemChestCoin.TaskClick = null;
    }

    void ActiveStepFreeGem()
    {
        itemChestGem.imageButton.enabled = true;
        itemChestGem.imageBoardItem.sprite = freeSpriteData.Data[1];
        itemChestGem.text.gameObject.SetActive(false);
        itemChestGem.video.SetActive(true);
        itemChestGem.TaskClick = null;
        // Logs the ad prompt with code 2, matching the gem handler's LogRewardAdDone, then shows
        // the ad for the current step.
        itemChestGem.TaskClick += () =>
        {
            BeCastleAnalytics.LogRewardAdPrompt(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
                    os, Singleton<AdmobController>.Instance.CurrentIdRewardVideo, 2, (int)UserDatabaseController.GetCoin(),
                    (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                    (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(),
                    UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"),
                    UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
                    UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                    (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(),
                    (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(),
                    (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
             ShowRewardBasedVideo(Step);
        };
    }

    void HideStepFreeGem(string text)
    {
        itemChestGem.imageButton.enabled = false;
        itemChestGem.imageBoardItem.sprite = freeSpriteData.Data[0];
        itemChestGem.text.gameObject.SetActive(true);
        itemChestGem.text.text = text;
        itemChestGem.video.SetActive(false);
        itemChestGem.TaskClick = null;
    }

    /// <summary>
    /// Restores the menu index that was current before Initialize set it to FREEREWARD, then hides
    /// the popup.
    /// </summary>
    public override void HidePopup()
    {
        Singleton<GuiMenuController>.Instance.CurrentIndex = Singleton<GuiMenuController>.Instance.PreviousIndex;
        Singleton<GuiMenuController>.Instance.InfomationUserController.ToIndex();
        UnEnable();
    }

    /// <summary>
    /// With an ad loaded, attaches the reward handler for the given step and shows the ad. Without
    /// one, it requests a new ad using the stored stage, shows a no-ads message and logs the
    /// failure with the current Step.
    /// </summary>
    public void ShowRewardBasedVideo(StepFreeReward step)
    {
        if (Singleton<AdmobController>.Instance.IsAdAvailable())
        {
            switch (step)
            {
                case StepFreeReward.FreeCoin:
                    // Removing before adding keeps at most one copy of each handler attached, so
                    // repeated clicks do not grant the reward twice.
                    Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded -= HandleRewardCoin;
                    Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded += HandleRewardCoin;
                    break;
                case StepFreeReward.FreeGem:
                    Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded -= HandleRewardGem;
                    Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded += HandleRewardGem;
                    break;
                case StepFreeReward.FreeChestSecond:
                    Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded -= HandleRewardChestSecond;
                    Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded += HandleRewardChestSecond;
                    break;
            }

            Singleton<AdmobController>.Instance.ShowRewardBasedVideo();
        }
        else
        {
            Singleton<AdmobController>.Instance.RequestRewardBasedVideo(UserDatabaseController.GetStateFreeReward());
            Singleton<PopupImagniationController>.Instance.NoAvaiableVideoAds();
            BeCastleAnalytics.LogRewardAdFail(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
                os, Singleton<AdmobController>.Instance.CurrentIdRewardVideo, (int)Step);
        }
    }

    /// <summary>
    /// Runs when the ad reports a reward; the work is delayed 0.3 s through MEC and tied to this
    /// gameObject. It adds freeCoin locally and on the server, moves to FreeGem, saves and syncs
    /// the stage with the unchanged timestamp, then redraws.
    /// </summary>
    void HandleRewardCoin(object sender, Reward args)
    {
        Timing.CallDelayed(.3f, () =>
        {
            // The new balance is the current balance plus freeCoin, for example 120 plus 50 gives
            // 170.
            UserDatabaseController.UpdateCurrency("coin", UserDatabaseController.GetCoin() + (int) freeCoin);
            Singleton<GuiMenuController>.Instance.ShowCoinEffectInShop((int) freeCoin, DBManager.Save);
            ClientRequest.IncreaseCurrency((int)freeCoin,0);
            itemChestCoin.imageButton.enabled = false;
            itemChestCoin.text.gameObject.SetActive(true);
            itemChestCoin.text.text = "Collected";
            itemChestCoin.video.SetActive(true);
            Step = StepFreeReward.FreeGem;
            UserDatabaseController.UpdateStateFreeReward((int) Step);
            ClientRequest.UpdateFreeReward(UserDatabaseController.GetTimeRemainChestFreeReward(), (int) Step);
            
            // Redraw for FreeGem sets the coin item's text again to the sized Collected text.
            ActiveStep();
            BeCastleAnalytics.LogRewardReciveCoin(UserDatabaseController.GetCurrentArena().code,
                UserDatabaseController.GetUserID(), os, (int) freeCoin, 1);
        
            BeCastleAnalytics.LogRewardAdDone(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
                os, Singleton<AdmobController>.Instance.CurrentIdRewardVideo, 1, (int)UserDatabaseController.GetCoin(),
                (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(),
                UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"),
                UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
                UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(),
                (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(),
                (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
            
            // Detached after use so a later ad for another stage does not also grant coins.
            Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded -= HandleRewardCoin;
        }, gameObject);
    }
    
    /// <summary>
    /// Only requests the second chest and logs the completed ad; Step is not changed here but in
    /// ReciveSecondChest.
    /// </summary>
    void HandleRewardChestSecond(object sender, Reward e)
    {
        Timing.CallDelayed(.3f, () =>
        {
            ClientRequest.GetOneChest(secondChest.ToString().ToUpper(), UserDatabaseController.GetCurrentArenaCode());
            
            BeCastleAnalytics.LogRewardAdDone(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
                os, Singleton<AdmobController>.Instance.CurrentIdRewardVideo, 3, (int)UserDatabaseController.GetCoin(),
                (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(),
                UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"),
                UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
                UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(),
                (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(),
                (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
            
            // Detached after use so a later ad does not request another chest.
            Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded -= HandleRewardChestSecond;
        }, gameObject);
    }

    /// <summary>
    /// Same pattern as the coin handler: adds freeGem locally and on the server, moves to
    /// FreeChestSecond, saves and syncs the stage, then redraws.
    /// </summary>
    void HandleRewardGem(object sender, Reward e)
    {
        Timing.CallDelayed(.3f, () =>
        {
            UserDatabaseController.UpdateCurrency("gem", UserDatabaseController.GetGem() + (int) freeGem);
            Singleton<GuiMenuController>.Instance.ShowGemEffectInShop((int) freeGem, DBManager.Save);
            ClientRequest.IncreaseCurrency(0, (int)freeGem);
            itemChestGem.imageButton.enabled = false;
            itemChestGem.text.gameObject.SetActive(true);
            itemChestGem.text.text = "<size=20>Collected</size>";
            itemChestGem.video.SetActive(true);
            Step = StepFreeReward.FreeChestSecond;
            UserDatabaseController.UpdateStateFreeReward((int) Step);
            ClientRequest.UpdateFreeReward(UserDatabaseController.GetTimeRemainChestFreeReward(), (int) Step);
            
            ActiveStep();
            BeCastleAnalytics.LogRewardReciveGem(UserDatabaseController.GetCurrentArena().code,
                UserDatabaseController.GetUserID(), os, (int) freeGem, 2);
            
            BeCastleAnalytics.LogRewardAdDone(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
                os, Singleton<AdmobController>.Instance.CurrentIdRewardVideo, 2, (int)UserDatabaseController.GetCoin(),
                (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(),
                (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(),
                UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"),
                UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
                UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(),
                (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(),
                (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(),
                (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
            
            // Detached after use so a later ad for another stage does not also grant gems.
            Singleton<AdmobController>.Instance.rewardBasedVideo.OnAdRewarded -= HandleRewardGem;
        }, gameObject);
    }
}
