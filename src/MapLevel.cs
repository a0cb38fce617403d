/*
 * A campaign map node. On Start it compares its Level with the player's current map to pick a
 * Locked, Clear or Battle state and animation. Clicking an unlocked node stores the level as the
 * campaign id, switches the menu and header to the pre-battle screen (creating that screen on
 * first use), hides the map and logs the campaign start.
 */
using Minevik;
using NaughtyAttributes;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA.Firebase;
using ELRERIA.Firebase.Infrastructure;


public class MapLevel : BaseButton
{
  public SkeletonAnimation LevelSpineData;
  public SkeletonAnimation MapLevelSkeleton1;
  [ShowIf("CheckLevel1")]
  public SkeletonAnimation MapLevelSkeleton2;
  [ShowIf("CheckLevel2")]
  public SkeletonAnimation MapLevelSkeleton3;
  public int Level;
  public StateMapCamplain StateMap;
  public string NameAnimLocked;
  public string NameAnimCurrentBattle;
  public string NameAnimClear;

  /// <summary>
  /// Shows the second skeleton in the inspector only when Level is 10 or more; CheckLevel2 shows
  /// the third from 100.
  /// </summary>
  protected bool CheckLevel1()
  {
    return Level > 9;
  }
  protected bool CheckLevel2()
  {
    return Level > 99;
  }

  /// <summary>
  /// Levels past the player's current map are locked, earlier ones are clear, and the current one
  /// is the battle node. For example, with current map 5, level 7 is Locked, 3 is Clear and 5 is
  /// Battle.
  /// </summary>
  private void Start()
  {
    if (UserDatabaseController.GetCurrentMap() < Level)
    {
      StateMap = StateMapCamplain.Locked;
      LevelSpineData.AnimationName = NameAnimLocked;
    }
    else if (UserDatabaseController.GetCurrentMap() > Level)
    {
      LevelSpineData.AnimationName = NameAnimClear;
      StateMap = StateMapCamplain.Clear;

    }
    if (UserDatabaseController.GetCurrentMap() == Level)
    {
      StateMap = StateMapCamplain.Battle;
      LevelSpineData.AnimationName = NameAnimCurrentBattle;
    }

    GetComponent<Button>().onClick.AddListener(() =>
    {
      TaskOnClick();
    });
  }

  public override void OnEnable()
  {
  }

  public override void TaskOnClick()
  {
    // Locked nodes ignore clicks; the state is set once in Start.
    if (StateMap == StateMapCamplain.Locked)
    {
      return;
    }
    LevelSpineData.AnimationName = NameAnimCurrentBattle;
    if (UserDatabaseController.GetCurrentMap() > Level)
    {
      LevelSpineData.AnimationName = NameAnimClear;
    }
    else if (UserDatabaseController.GetCurrentMap() == Level)
    {
      LevelSpineData.AnimationName = NameAnimCurrentBattle;
    }

    StaticDatagame.LevelCampaignId = Level;

    // The screen index is switched before the header hides its blocks and the preparation screen
    // is set up.
    GuiMenuController.Instance.CurrentIndex = IEButtonMenu.PREBATTLE;
    GuiMenuController.Instance.InfomationUserController.ToPrebattle();
    if (GuiMenuController.Instance.PreparationBattleUI == null)
    {
      GuiMenuController.Instance.PreparationBattleUI = Instantiate(GuiMenuController.Instance.PreparationPrefab, Vector3.zero, Quaternion.identity);
      GuiMenuController.Instance.PreparationBattleUI.transform.SetParent(GuiMenuController.Instance.CanvasPreparation, false);
    }

    GuiMenuController.Instance.PreparationBattleUI.gameObject.SetActive(true);

    GuiMenuController.Instance.PreparationBattleUI.Setup();
    GuiMenuController.Instance.RegionControllers.RootMap.gameObject.SetActive(false);
    BeCastleAnalytics.LogCampaignStart(Level);
    BeCastleAnalytics.SetScreenNameCampaign();

  }

  public enum StateMapCamplain
  {
    Locked,
    Clear,
    Battle,
  }
}
