using Minevik;
using UnityEngine;

/// <summary>
/// Rank screen: the global or the country leaderboard, asked from the server page by page; Sync
/// shows while a page is on its way. Tapping a player opens their profile.
/// </summary>
public class RankController : PopupDataBase
{
    public GameObject Sync;
    public RankPlayerController PlayerController;
    public BaseButton GlobalButton;
    public BaseButton LocalButton;
    public BaseButton ExitButton;

    private void Awake()
    {
        GlobalButton.TaskClick = ShowGlobal;
        LocalButton.TaskClick = ShowLocal;
        ExitButton.TaskClick = HidePopup;
    }

    public void SetupView()
    {
        ShowGlobal();
    }

    public override void HidePopup()
    {
        Sync.SetActive(false);
        gameObject.SetActive(false);
    }

    private void ShowGlobal()
    {
        Sync.SetActive(true);
        ClientRequest.GetRankPlayerGlobal(0);
    }

    private void ShowLocal()
    {
        Sync.SetActive(true);
        ClientRequest.GetRankPlayerLocal(UserDatabaseController.GetCurrentCounty(), 0);
    }
}
