using System;
using System.Linq;
using ELRERIA.Firebase;
using Minevik;
using TMPro;
using SIS;
using UnityEngine;

/// <summary>
/// Popup for a chest that is not open yet: its arena, coins, cards and time to open. A queued
/// chest starts its unlock timer when no other chest is unlocking; otherwise it can be opened at
/// once for one gem per min_per_gem minutes still to wait. Closing calls onClose.
/// </summary>
public class ChestInfo : MonoBehaviour
{
    public LanguageTextMeshProUGUIManager arenaKey;
    public TextMeshProUGUI coinTxT;
    public TextMeshProUGUI cardTxT;
    public TextMeshProUGUI timeTxT;
    public TextMeshProUGUI gemTxT;
    public BaseButton unlockButton;
    public BaseButton openNowButton;
    public BaseButton exitButton;

    public void Init(string arenaCode, Chest chest, int slotIndex, bool isHaveWaitChest, Action onClose)
    {
        double seconds = UserDatabaseController.GetMaxTimeOpenChest(chest.chestType);
        if (chest.chestStatus == ChestStatus.WAIT)
            seconds += (DateTime.Parse(chest.timeOpen).ToUniversalTime() - DateTime.UtcNow).TotalSeconds;
        int gems = Mathf.CeilToInt((float)(seconds / (Singleton<Gamemanager>.Instance.ConstantValue.min_per_gem * 60)));

        arenaKey.SetTerm(chest.arena);
        coinTxT.text = chest.coins.ToString();
        cardTxT.text = chest.cards.Sum(card => card.number).ToString();
        timeTxT.text = Config.SecondToDateTime((int)seconds);
        gemTxT.text = gems.ToString();

        bool canUnlock = chest.chestStatus == ChestStatus.QUEUE && !isHaveWaitChest;
        unlockButton.gameObject.SetActive(canUnlock);
        openNowButton.gameObject.SetActive(!canUnlock);
        unlockButton.TaskClick = () =>
        {
            Unlock(chest);
            BeCastleAnalytics.LogChestUnlock(arenaCode, chest.chestType);
            Close(onClose);
        };
        openNowButton.TaskClick = () =>
        {
            // The server's answer opens the chest but brings no balance, so the gems are taken here.
            if (UserDatabaseController.GetGem() < gems)
            {
                Singleton<PopupImagniationController>.Instance.ShowNotEnoughGem();
                return;
            }
            UserDatabaseController.AddGem(-gems);
            DBManager.Save();
            ClientRequest.UpdateChestStatus(chest.id, ChestStatus.OPEN);
            BeCastleAnalytics.LogChestUnlockGem(arenaCode, chest.chestType, gems, UserDatabaseController.GetUserID());
            Close(onClose);
        };
        exitButton.TaskClick = () => Close(onClose);
    }

    /// <summary>The tutorial chest (id -1000) exists only on this device, so its timer starts here.</summary>
    private static void Unlock(Chest chest)
    {
        if (chest.id != -1000)
        {
            ClientRequest.UpdateChestStatus(chest.id, ChestStatus.WAIT);
            return;
        }
        chest.chestStatus = ChestStatus.WAIT;
        chest.timeOpen = DateTime.UtcNow.ToString();
        UserDatabaseController.UpdateChest(chest);
        Singleton<ChestGroupUI>.Instance.InitListChest();
    }

    private void Close(Action onClose)
    {
        onClose?.Invoke();
        Destroy(gameObject);
    }
}
