using ELRERIA.Firebase;
using UnityEngine;

/// <summary>
/// Asks for a store rating until the player has rated once (PlayerPrefs "StateRateGame" 2). The
/// rate popup writes the chosen star (0-based) into numberStarRate.
/// </summary>
public class RateUltiamateController : MonoBehaviour
{
    [HideInInspector]
    public int numberStarRate;

    [SerializeField] private string titleTerm = "rate_title";
    [SerializeField] private string messageTerm = "rate_description_1";

    public void CheckShowRatePanel()
    {
        if (PlayerPrefs.GetInt("StateRateGame") == 2)
            return;

        numberStarRate = 0;
        BeCastleAnalytics.LogReviewOpen(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID());
        Singleton<PopupImagniationController>.Instance.ShowRateUs(titleTerm, messageTerm, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
        {
            // Four stars or more (index 3 and up) send the player to the store page.
            if (numberStarRate >= 3)
            {
                BeCastleAnalytics.LogReviewStoreOpen(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID());
            }
        });
    }
}
