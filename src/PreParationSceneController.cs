using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Campaign battle preparation: the player's deck against the cards of the chosen level
/// (StaticDatagame.LevelCampaignId), the fight button, and the close button back to the map.
/// </summary>
public class PreParationSceneController : MonoBehaviour
{
    public FightButton BattleButton;
    public Button XButton;
    public BattleDeckController battleDeckController;
    public BattleDeckController battleDeckEnemyController;

    private void Awake()
    {
        XButton.onClick.AddListener(Close);
    }

    public void Setup()
    {
        BattleButton.gameObject.SetActive(true);
        battleDeckController.SetUpCard();
        battleDeckEnemyController.SetUpEnemyFormGamePlan(Singleton<Gamemanager>.Instance.DataCampaign[StaticDatagame.LevelCampaignId].mapLevelTurns.UniqueItem());
    }

    private void Close()
    {
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.SELECTMAP;
        Singleton<GuiMenuController>.Instance.InfomationUserController.ToSellectMap();
        Singleton<GuiMenuController>.Instance.RegionControllers.RootMap.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
