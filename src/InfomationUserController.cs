/*
 * Drives the menu header: level, experience bar, trophy count and name read from
 * UserDatabaseController, plus coin and gem blocks whose add buttons open the shop on the coin or
 * gem page. Screen-change methods (ToViewCard, ToSellectMap, ToPrebattle, ToHome, ToIndex) switch
 * which header blocks are visible. The isGroupCoinGemInHome flag tracks whether the coin and gem
 * background image is in its home state. OpenShopCoin and OpenShopGem record the screen to return
 * to in GuiMenuController.PreviousIndex, and ToIndex later reads it. UpdateData animates trophy
 * and experience changes frame by frame and opens a level-up popup when the bar fills;
 * ShowProfileUser opens another player's profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MEC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA.Firebase;
using ELRERIA.Firebase.Infrastructure;

public class InfomationUserController : MonoBehaviour
{
  public TextMeshProUGUI LevelProfile;
  public TextMeshProUGUI ExpDetail;
  public TextMeshProUGUI ArenaPoint;
  public TextMeshProUGUI CoinText;
  public TextMeshProUGUI GemText;
  public TextMeshProUGUI NameProfile;
  public RectTransform ExpBarRect;
  public Image IconProfile;
  public GameObject Profile;
  public GameObject Gem;
  public GameObject Coin;
  public Image GroupCoinGem;
  /// <summary>
  /// Length in seconds of the trophy and experience count-up animations; each frame advances by
  /// Time.deltaTime toward it.
  /// </summary>
  public float duration = 0.5f;
  public LevelUpController LevelUpPrefab;
  /// <summary>
  /// Experience value the bar animates from in UpdateEXP; it is assigned only in OnEnable.
  /// </summary>
  long currentExp = 0;
  /// <summary>
  /// Trophy value UpdateTrophy animates from; it is assigned only in OnEnable.
  /// </summary>
  long currentTrophy = 0;
  /// <summary>
  /// Experience needed for the next level, refreshed in OnEnable and again at the start of
  /// UpdateEXP.
  /// </summary>
  private long expNeedUpgrade = 0;
  /// <summary>
  /// True while the coin and gem background image is in its home state. ToViewCard and ToSellectMap
  /// turn the image off only on the way out of home, and ToHome turns it back on only when the flag
  /// says the header had left.
  /// </summary>
  private bool isGroupCoinGemInHome = true;
  [NaughtyAttributes.BoxGroup("")]
  public AddButtonInInformaiton AddGem;
  [NaughtyAttributes.BoxGroup("")]
  public AddButtonInInformaiton AddCoin;

  /// <summary>
  /// Picks a header block for SetActive and ActiveCanvas; both methods do nothing for Arena.
  /// </summary>
  public enum IndexInfomation
  {
    Profile,
    Arena,
    Gem,
    Coin
  }



  /// <summary>
  /// Each handler is removed before it is added, so this code leaves at most one subscription of
  /// OpenShopCoin and OpenShopGem on each button's OpenEvent.
  /// </summary>
  void Awake()
  {
    AddCoin.OpenEvent -= OpenShopCoin;
    AddGem.OpenEvent -= OpenShopGem;

    AddCoin.OpenEvent += OpenShopCoin;
    AddGem.OpenEvent += OpenShopGem;
  }

  private void OnEnable()
  {
    LevelProfile.text = UserDatabaseController.GetLevel() + "";
    currentExp = UserDatabaseController.GetEXP();
    expNeedUpgrade = UserDatabaseController.GetExpNeedUpgrade();

    ExpDetail.text = currentExp + " / " + expNeedUpgrade;
    // The bar's x scale is the fill ratio capped at 1: 50 of 100 exp gives 0.5, and 150 of 100
    // gives 1.
    ExpBarRect.transform.localScale = new Vector3((((float)currentExp / (float)expNeedUpgrade) > 1) ? 1 : ((float)currentExp / (float)expNeedUpgrade), 1, 1);

    currentTrophy = UserDatabaseController.GetTrophy();
    ArenaPoint.text = currentTrophy + "";

    // An empty stored name is shown as Guest.
    NameProfile.text = UserDatabaseController.GetUserName().Equals("") ? "Guest" : UserDatabaseController.GetUserName();
  }

  /// <summary>
  /// Opens the shop on page 1; OpenShopGem runs the same flow on page 0. It does nothing while a
  /// tutorial instance exists.
  /// </summary>
  public void OpenShopCoin()
  {
    if (TutorialController.Instance != null) return;
    if (GuiMenuController.Instance.QuestUI != null && GuiMenuController.Instance.QuestUI.gameObject.activeSelf)
    {
      GuiMenuController.Instance.QuestUI.gameObject.SetActive(false);
    }
    if (GuiMenuController.Instance.FreeUI != null && GuiMenuController.Instance.FreeUI.gameObject.activeSelf)
    {
      GuiMenuController.Instance.FreeUI.gameObject.SetActive(false);
    }
    // If the shop is already showing, only the page changes, and the method returns before the
    // analytics log.
    if (GuiMenuController.Instance.ShopUI.gameObject.activeSelf)
    {
      GuiMenuController.Instance.ShopUI.SnapTo(1);
      return;
    }
    // PreviousIndex is stored before the header switches, because ToIndex reads it to restore the
    // header when the shop closes.
    SetupPrevious();
    ToViewCard();
    // An open shop has already returned above, so only whether ViewCardUI exists decides the
    // branch here.
    if (GuiMenuController.Instance.ViewCardUI != null && !GuiMenuController.Instance.ShopUI.gameObject.activeSelf)

    {
      GuiMenuController.Instance.ViewCardUI.UnEnable();
      GuiMenuController.Instance.ViewCardUI.Exit(true);
      GuiMenuController.Instance.CardUI.HidePopup();
      if (GuiMenuController.Instance.CurrentIndex == IEButtonMenu.HOME)
      {
        GuiMenuController.Instance.HideSkill();
        // The shop click is deferred by 0.08 seconds, so the scroll target and InitDataShop below
        // run before this click does.
        Timing.CallDelayed(0.08f, () =>
        {
          if (GuiMenuController.Instance.PreparationBattleUI != null)
          {
            GuiMenuController.Instance.PreparationBattleUI.gameObject.SetActive(false);
          }
          if (GuiMenuController.Instance.RegionControllers != null)
          {
            GuiMenuController.Instance.RegionControllers.gameObject.SetActive(false);
          }
          GuiMenuController.Instance.Shop_Button.TaskOnClick();
        });
      }
      else
      {
        Timing.CallDelayed(0.08f, () =>
        {

          GuiMenuController.Instance.Shop_Button.TaskOnClick();
        });
      }


    }
    else
    {
      // With no card view, the scroll target is set and the shop button is clicked at once.
      if (GuiMenuController.Instance.CardUI.gameObject.activeSelf)
      {
        GuiMenuController.Instance.CardUI.HidePopup();
      }
      GuiMenuController.Instance.Shop_Button.SetUpScrollTo(1);
      GuiMenuController.Instance.Shop_Button.TaskOnClick();

    }
    GuiMenuController.Instance.Shop_Button.SetUpScrollTo(1);
    GuiMenuController.Instance.ShopUI.InitDataShop(true);

    // Logs a snapshot of the player's account with the event; the long counters are cast to int
    // for the call.
    BeCastleAnalytics.LogShopOpenCoin(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
    UserDatabaseController.GetCurrentMap(), (int)UserDatabaseController.GetCoin(), (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(), (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(),
    UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"), UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
    UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(), (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(),
    (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
  }

  /// <summary>
  /// Records where the shop should return to. Quest and free-reward screens map to HOME, and the
  /// listed menu screens map to themselves; any other CurrentIndex leaves PreviousIndex as it was.
  /// </summary>
  private static void SetupPrevious()
  {
    // On the map selection screen the root map is hidden here; ToIndex shows it again for
    // SELECTMAP.
    if (GuiMenuController.Instance.CurrentIndex ==
        IEButtonMenu.SELECTMAP)
      GuiMenuController.Instance.RegionControllers.RootMap.gameObject
          .SetActive(false);
    switch (GuiMenuController.Instance.CurrentIndex)
    {
      case IEButtonMenu.HOME:
      case IEButtonMenu.CARDS:
      case IEButtonMenu.ARENA:
      case IEButtonMenu.CAMPAIGN:
      case IEButtonMenu.SETTING:
      case IEButtonMenu.CLAN:
      case IEButtonMenu.PREBATTLE:
      case IEButtonMenu.SELECTMAP:
        GuiMenuController.Instance.PreviousIndex =
            GuiMenuController.Instance.CurrentIndex;
        break;
      case IEButtonMenu.QUEST:
      case IEButtonMenu.FREEREWARD:
        GuiMenuController.Instance.PreviousIndex = IEButtonMenu.HOME;
        break;
    }
  }

  /// <summary>
  /// Same flow as OpenShopCoin but on shop page 0, with a 0.01-second delay instead of 0.08 before
  /// the click when coming from HOME.
  /// </summary>
  public void OpenShopGem()
  {
    if (TutorialController.Instance != null) return;
    if (GuiMenuController.Instance.QuestUI != null && GuiMenuController.Instance.QuestUI.gameObject.activeSelf)
    {
      GuiMenuController.Instance.QuestUI.gameObject.SetActive(false);
    }
    if (GuiMenuController.Instance.FreeUI != null && GuiMenuController.Instance.FreeUI.gameObject.activeSelf)
    {
      GuiMenuController.Instance.FreeUI.gameObject.SetActive(false);
    }
    if (GuiMenuController.Instance.ShopUI.gameObject.activeSelf)
    {
      GuiMenuController.Instance.ShopUI.SnapTo(0);
      return;
    }
    SetupPrevious();
    ToViewCard();
    if (GuiMenuController.Instance.ViewCardUI != null && !GuiMenuController.Instance.ShopUI.gameObject.activeSelf)

    {
      GuiMenuController.Instance.ViewCardUI.UnEnable();
      GuiMenuController.Instance.ViewCardUI.Exit(true);
      GuiMenuController.Instance.CardUI.HidePopup();
      if (GuiMenuController.Instance.CurrentIndex == IEButtonMenu.HOME)
      {
        GuiMenuController.Instance.HideSkill();
        Timing.CallDelayed(0.01f, () =>
        {
          if (GuiMenuController.Instance.PreparationBattleUI != null)
          {
            GuiMenuController.Instance.PreparationBattleUI.gameObject.SetActive(false);
          }
          if (GuiMenuController.Instance.RegionControllers != null)
          {
            GuiMenuController.Instance.RegionControllers.gameObject.SetActive(false);
          }

          GuiMenuController.Instance.Shop_Button.TaskOnClick();
        });
      }
      else
      {
        Timing.CallDelayed(0.08f, () =>
        {
          GuiMenuController.Instance.Shop_Button.TaskOnClick();
        });

      }

    }
    else
    {
      if (GuiMenuController.Instance.CardUI.gameObject.activeSelf)
      {
        GuiMenuController.Instance.CardUI.HidePopup();
      }
      GuiMenuController.Instance.Shop_Button.SetUpScrollTo(0);
      GuiMenuController.Instance.Shop_Button.TaskOnClick();

    }


    GuiMenuController.Instance.Shop_Button.SetUpScrollTo(0);
    GuiMenuController.Instance.ShopUI.InitDataShop(true);


    BeCastleAnalytics.LogShopOpenGem(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(),
    UserDatabaseController.GetCurrentMap(), (int)UserDatabaseController.GetCoin(), (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(), (int)UserDatabaseController.GetTrophy(), UserDatabaseController.CountChestSlot(),
    UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"), UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
    UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(), (int)UserDatabaseController.GetCrown(), (int)UserDatabaseController.GetUserArenaWins(),
    (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(), (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
  }
  /// <summary>
  /// Shows or hides one header block. Hiding a block always takes effect. Showing Profile is
  /// refused while the quest or free-reward panel is open together with the shop, or while both of
  /// those panels are open.
  /// </summary>
  public void SetActive(InfomationUserController.IndexInfomation index, bool active)
  {
    switch (index)
    {
      case IndexInfomation.Profile:
        if (!active)
        {
          Profile?.SetActive(active);
        }
        else
        {
          if (GuiMenuController.Instance.QuestUI != null && GuiMenuController.Instance.QuestUI.gameObject.activeSelf && GuiMenuController.Instance.ShopUI.gameObject.activeSelf)
            return;
          if (GuiMenuController.Instance.FreeUI != null && GuiMenuController.Instance.FreeUI.gameObject.activeSelf && GuiMenuController.Instance.ShopUI.gameObject.activeSelf)
            return;
          if (GuiMenuController.Instance.QuestUI != null && GuiMenuController.Instance.FreeUI != null && GuiMenuController.Instance.FreeUI.gameObject.activeSelf && GuiMenuController.Instance.QuestUI.gameObject.activeSelf)
            return;
        }
        Profile?.SetActive(active);
        break;

      case IndexInfomation.Arena:
        break;

      case IndexInfomation.Gem:
        Gem?.SetActive(active);
        break;

      case IndexInfomation.Coin:
        Coin?.SetActive(active);
        break;
    }
  }

  /// <summary>
  /// Only turns blocks on and skips those already active; it never hides anything.
  /// </summary>
  public void ActiveCanvas(IndexInfomation index)
  {
    switch (index)
    {
      case IndexInfomation.Profile:
        if (Profile != null && !Profile.activeSelf)
          Profile.SetActive(true);
        break;

      case IndexInfomation.Arena:
        break;

      case IndexInfomation.Gem:
        if (Gem != null && !Gem.activeSelf)
          Gem.SetActive(true);
        break;

      case IndexInfomation.Coin:
        if (Coin != null && !Coin.activeSelf)
          Coin.SetActive(true);
        break;
    }

  }

  /// <summary>
  /// Card view layout: profile hidden, coin and gem shown, and the shared background image turned
  /// off when leaving the home layout.
  /// </summary>
  public void ToViewCard()
  {
    SetActive(IndexInfomation.Profile, false);
    SetActive(IndexInfomation.Coin, true);
    SetActive(IndexInfomation.Gem, true);
    if (isGroupCoinGemInHome)
      GroupCoinGem.enabled = false;
    isGroupCoinGemInHome = false;
  }

  /// <summary>
  /// Same layout as ToViewCard, used for the map and campaign screens.
  /// </summary>
  public void ToSellectMap()
  {
    SetActive(IndexInfomation.Profile, false);
    SetActive(IndexInfomation.Coin, true);
    SetActive(IndexInfomation.Gem, true);
    if (isGroupCoinGemInHome)
      GroupCoinGem.enabled = false;
    isGroupCoinGemInHome = false;
  }

  /// <summary>
  /// Hides all three blocks and leaves the background image as it is; clearing the flag makes the
  /// next ToHome turn the image on.
  /// </summary>
  public void ToPrebattle()
  {
    ActiveInfomation(false);
    isGroupCoinGemInHome = false;
  }

  /// <summary>
  /// Shows all three blocks, with Profile still subject to SetActive's checks, and turns the
  /// background image back on whenever the flag says the header had left home.
  /// </summary>
  public void ToHome()
  {
    ActiveInfomation(true);
    if (!isGroupCoinGemInHome)
      GroupCoinGem.enabled = true;
    isGroupCoinGemInHome = true;
  }

  private void ActiveInfomation(bool check)
  {
    SetActive(IndexInfomation.Profile, check);
    SetActive(IndexInfomation.Coin, check);
    SetActive(IndexInfomation.Gem, check);
  }
  /// <summary>
  /// Restores the header for the screen stored in PreviousIndex. PREBATTLE also brings back the
  /// battle button, and SELECTMAP brings back the root map that SetupPrevious hid. ARENA, CLAN and
  /// any other value fall to the home layout.
  /// </summary>
  public void ToIndex()
  {
    switch (GuiMenuController.Instance.PreviousIndex)
    {
      case IEButtonMenu.CAMPAIGN:
        ToSellectMap();
        break;

      case IEButtonMenu.CARDS:
        ToViewCard();
        break;

      case IEButtonMenu.PREBATTLE:
        ToPrebattle();
        GuiMenuController.Instance.PreparationBattleUI.BattleButton.gameObject.SetActive(true);
        break;

      case IEButtonMenu.SETTING:
      case IEButtonMenu.HOME:
        ToHome();
        break;
      case IEButtonMenu.SELECTMAP:
        ToSellectMap();
        GuiMenuController.Instance.RegionControllers.RootMap.gameObject.SetActive(true);
        break;


      default:
        ToHome();
        break;
    }
  }

  public void SetToPrevousIndex()
  {
    GuiMenuController.Instance.CurrentIndex = GuiMenuController.Instance.PreviousIndex;
  }

  /// <summary>
  /// Shows all header blocks, hides the region view and sets CurrentIndex to HOME before the
  /// chapter button's click runs.
  /// </summary>
  public void BackToChapterFromSelectMap()
  {
    ActiveInfomation(true);
    GuiMenuController.Instance.RegionControllers.gameObject.SetActive(false);
    GuiMenuController.Instance.CurrentIndex = IEButtonMenu.HOME;
    GuiMenuController.Instance.Chapter_Button.TaskOnClick();
  }

  /// <summary>
  /// Starts both animations; the EXP one is tagged updateEXP, and UpdateEXP uses that tag to end
  /// itself on level-up.
  /// </summary>
  public void UpdateData()
  {
    Timing.RunCoroutine(UpdateTrophy());
    Timing.RunCoroutine(UpdateEXP(), "updateEXP");
    LevelProfile.text = UserDatabaseController.GetLevel() + "";
  }
  /// <summary>
  /// Counts the trophy label from currentTrophy up to the stored value over duration seconds, one
  /// step per frame, then writes the exact stored value. Example: from 100 to 200 with duration
  /// 0.5, the label shows 150 at 0.25 s.
  /// </summary>
  public IEnumerator<float> UpdateTrophy()
  {
    long timeshow = 0;
    for (float timer = 0; timer < duration; timer += Time.deltaTime)
    {
      float progress = timer / duration;
      timeshow = (long)Mathf.Lerp(currentTrophy, UserDatabaseController.GetTrophy(), progress);
      ArenaPoint.text = $"{timeshow}";
      yield return Timing.WaitForOneFrame;
    }
    timeshow = UserDatabaseController.GetTrophy();
    ArenaPoint.text = $"{timeshow}";

  }

  /// <summary>
  /// Animates the experience label and bar from currentExp. If the stored value is still below the
  /// requirement, it counts up to that value. Otherwise it fills the bar to the requirement and
  /// calls LevelUp.
  /// </summary>
  public IEnumerator<float> UpdateEXP()
  {
    // A level at or past the number of DataTowers entries shows Max level and skips the animation.
    if (UserDatabaseController.GetLevel() >= Gamemanager.Instance.DataTowers.Count)
    {
      ExpDetail.text = "Max level";
      yield break;
    }

    long timeshow = 0;
    long showEXP = UserDatabaseController.GetEXP();
    expNeedUpgrade = UserDatabaseController.GetExpNeedUpgrade();
    if (showEXP < expNeedUpgrade)
    {
      for (float timer = 0; timer < (duration); timer += Time.deltaTime)
      {
        float progress = timer / duration;
        // Example: from 40 toward 70 with 100 needed, the halfway point of duration shows 55 / 100
        // and a 0.55 bar.
        timeshow = (int)Mathf.Lerp(currentExp, showEXP, progress);
        ExpDetail.text = $"{timeshow} / {expNeedUpgrade}";
        ExpBarRect.transform.localScale = new Vector3((((float)timeshow / (float)expNeedUpgrade) > 1) ? 1 : ((float)timeshow / (float)expNeedUpgrade), 1, 1);
        // If the shown value reaches the requirement during the animation, coroutines under the
        // updateEXP tag are ended and the level-up popup opens.
        if (timeshow >= expNeedUpgrade)
        {
          Timing.KillCoroutines("updateEXP");
          LevelUp();

        }
        yield return Timing.WaitForOneFrame;
      }
      timeshow = UserDatabaseController.GetEXP();
      ExpDetail.text = $"{timeshow} / {expNeedUpgrade}";
      ExpBarRect.transform.localScale = new Vector3((((float)timeshow / (float)expNeedUpgrade) > 1) ? 1 : ((float)timeshow / (float)expNeedUpgrade), 1, 1);

    }
    else
    {
      // The stored value already meets the requirement, so the bar is driven to full rather than
      // to that value.
      for (float timer = 0; timer < duration; timer += Time.deltaTime)
      {
        float progress = timer / duration;
        timeshow = (int)Mathf.Lerp(currentExp, expNeedUpgrade, progress);
        ExpBarRect.transform.localScale = new Vector3((((float)timeshow / (float)expNeedUpgrade) > 1) ? 1 : ((float)timeshow / (float)expNeedUpgrade), 1, 1);
        ExpDetail.text = $"{timeshow} / {expNeedUpgrade}";
        yield return Timing.WaitForOneFrame;
      }
      timeshow = expNeedUpgrade;
      ExpDetail.text = $"{timeshow} / {expNeedUpgrade}";
      ExpBarRect.transform.localScale = new Vector3(((timeshow / expNeedUpgrade) > 1) ? 1 : (timeshow / expNeedUpgrade), 1, 1);
      LevelUp();
    }


  }
  /// <summary>
  /// Creates the level-up popup under the menu root. It passes current health, the health gain at
  /// the next level, current damage and the damage gain, read from DataTowers at the current level
  /// and the one after. This needs an entry at level + 1.
  /// </summary>
  public void LevelUp()
  {
    LevelUpController levelup = Instantiate(LevelUpPrefab);
    levelup.transform.SetParent(GuiMenuController.Instance.transform, false);
    Config.UpdateCamera(levelup.GetComponent<Canvas>());
    levelup.SetUpView(UserDatabaseController.GetHealth(), Gamemanager.Instance.DataTowers[UserDatabaseController.GetLevel() + 1].health - UserDatabaseController.GetHealth(),
      Gamemanager.Instance.DataTowers[UserDatabaseController.GetLevel()].damage, Gamemanager.Instance.DataTowers[UserDatabaseController.GetLevel() + 1].damage - Gamemanager.Instance.DataTowers[UserDatabaseController.GetLevel()].damage);
  }

  /// <summary>
  /// Prefab and parent for the shared profile viewer, which ShowProfileUser creates on first use.
  /// </summary>
  [SerializeField]
  private ViewUserInfoController viewUserPrefab;
  [SerializeField]
  private Transform CanvasViewUser;

  /// <summary>
  /// Shows another player's profile in a viewer cached on GuiMenuController, and optionally closes
  /// the rank popup first.
  /// </summary>
  public void ShowProfileUser(int currentArena, string keyNameArena, string userName, int userLevel, long userTrophy, long totalBattleWin, long numberCardFound, long highestTrophies, long totalDonations, List<CharacterFound> battleDeck, string clanName = "", string rankInClan = "", bool isTurnOffSyncInRank = false)
  {
    if (isTurnOffSyncInRank)
    {
      GuiMenuController.Instance.RankUI.HidePopup();
    }
    // The viewer is built only once and later calls reuse it; the arena name canvas is switched on
    // only at creation.
    if (GuiMenuController.Instance.ViewUserUI == null)
    {
      GuiMenuController.Instance.ViewUserUI = Instantiate(viewUserPrefab, Vector3.zero, Quaternion.identity);

      GuiMenuController.Instance.ViewUserUI.transform.SetParent(CanvasViewUser, false);
      GuiMenuController.Instance.ViewUserUI.CanvasArenaName.gameObject.SetActive(true);



    }

    // currentArena indexes IslandSke on the ViewCastleController attached to the menu controller.
    GuiMenuController.Instance.ViewUserUI.SetupViewProfile(GuiMenuController.Instance.GetComponent<ViewCastleController>().IslandSke[currentArena], keyNameArena, userName, userLevel, userTrophy, totalBattleWin, numberCardFound, highestTrophies, totalDonations, battleDeck, clanName, rankInClan);
    GuiMenuController.Instance.ViewUserUI.ShowPopupAka();
  }
}
