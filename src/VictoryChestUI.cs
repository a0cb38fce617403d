using ELRERIA.Firebase;
using TMPro;
using UnityEngine;

/// <summary>
/// The crown chest beside the chest slots: crowns won toward it (out of 10) and, when no crown
/// chest is waiting, the time until the next one. With a crown chest and 10 crowns a tap opens it
/// through the server.
/// </summary>
public class VictoryChestUI : SelectItemController
{
    private const int CrownsToOpen = 10;

    public TextMeshProUGUI CrownText;
    public TextMeshProUGUI TimeText;
    public GameObject OpenObject;

    private Chest _chest;
    private long _timeToNext;

    public void UpdateCurrentUnlock()
    {
        _chest = UserDatabaseController.GetVictoryChest();
        int crowns = (int)UserDatabaseController.GetCrown();
        CrownText.text = crowns + "/" + CrownsToOpen;
        TimeText.gameObject.SetActive(_chest == null);
        CancelInvoke(nameof(UpdateTimeText));
        if (_chest == null)
        {
            _timeToNext = Config.ConvertTime(UserDatabaseController.GetTimeCrown());
            InvokeRepeating(nameof(UpdateTimeText), 0f, 1);
        }
        OpenObject.SetActive(CanOpen());
    }

    private void UpdateTimeText()
    {
        TimeText.text = Config.SecondToDateTime((int)_timeToNext);
        if (_timeToNext > 0) _timeToNext -= 1;
    }

    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod || !DoChecking() || !CanOpen())
            return;

        ClientRequest.UpdateChestStatus(_chest.id, ChestStatus.OPEN);
        BeCastleAnalytics.LogChestOpen(UserDatabaseController.GetCurrentArena().code, _chest.chestType, _chest.chestLocation, _chest.coins, _chest.gems,
            UserDatabaseController.GetCountTypeCard(IECharacterCard.Common), UserDatabaseController.GetCountTypeCard(IECharacterCard.Rare),
            UserDatabaseController.GetCountTypeCard(IECharacterCard.Epic), UserDatabaseController.GetCountTypeCard(IECharacterCard.Legendary),
            UserDatabaseController.GetUserID());
    }

    private bool CanOpen()
    {
        return _chest != null && UserDatabaseController.GetCrown() >= CrownsToOpen;
    }
}
