using System;
using System.Collections.Generic;
using System.Linq;
using SIS;
using UnityEngine;

/// <summary>
/// The menu's chest bar (on the GuiMenuController object): the four chest slots, the crown chest,
/// and the chest opening screen. Opening a chest gives its coins, gems and cards to the profile
/// and takes it out of its slot.
/// </summary>
public class ChestGroupUI : Singleton<ChestGroupUI>
{
    /// <summary>Slot backgrounds for a chest waiting its turn, unlocking, and ready to open.</summary>
    public Sprite lockSprite;
    public Sprite countTimeSprite;
    public Sprite openSprite;

    /// <summary>The four slots, in slot order.</summary>
    public SlotChestUI[] Slots;
    public VictoryChestUI VictoryChest;

    [HideInInspector]
    public OpenChestUI OpenChestUIInstance;

    private void Start()
    {
        InitListChest();
        if (VictoryChest != null)
        {
            VictoryChest.UpdateCurrentUnlock();
        }
    }

    public void InitListChest()
    {
        InitSlots(null);
    }

    /// <summary>
    /// Rebuilds the slots after a new chest was stored; the slot that holds it plays its arrival.
    /// </summary>
    public void InitNewChest()
    {
        InitSlots(UserDatabaseController.GetNewChestReceive());
    }

    /// <summary>Stores a chest the server changed (for example one that started unlocking) and shows it.</summary>
    public void InitChest(Chest chest)
    {
        UserDatabaseController.UpdateChest(chest);
        InitListChest();
    }

    /// <summary>
    /// Shows the opening screen for chest; onClose runs when the player closes it. OpenChest then
    /// opens it.
    /// </summary>
    public void ShowOpenChest(Chest chest, Action onClose = null)
    {
        OpenChestUIInstance = Instantiate(Singleton<GuiMenuController>.Instance.OpenChestUIPrefab, Singleton<Gamemanager>.Instance.transform, false);
        OpenChestUIInstance.Setup(chest, onClose);
    }

    /// <summary>Gives the shown chest's rewards, takes the chest out of the slots, and plays the opening.</summary>
    public void OpenChest()
    {
        Chest chest = OpenChestUIInstance.Chest;
        List<int> newCardIds = chest.cards.Where(card => !UserDatabaseController.IsHaveCard(card.id)).Select(card => card.id).ToList();

        UserDatabaseController.AddCoin(chest.coins);
        UserDatabaseController.AddGem(chest.gems);
        foreach (CardInChest card in chest.cards)
        {
            UserDatabaseController.AddMoreCard(card.id, card.number);
        }

        if (chest.chestLocation == ACHIEVE_CHEST.CHEST_CROWN.ToString())
        {
            UserDatabaseController.RemoveChestVictory(chest.id);
        }
        else if (UserDatabaseController.GetAllChestSlot().Any(slot => slot != null && slot.id == chest.id))
        {
            UserDatabaseController.RemoveChestSlot(chest.id);
        }
        UserDatabaseController.UpdateQuest(QUEST_TYPE.OPEN_CHESTS);
        DBManager.Save();

        InitListChest();
        if (VictoryChest != null)
        {
            VictoryChest.UpdateCurrentUnlock();
        }
        OpenChestUIInstance.Open(newCardIds);
    }

    private void InitSlots(Chest newChest)
    {
        bool isHaveWaitChest = UserDatabaseController.IsHaveWaitChest();
        for (int i = 0; i < Slots.Length; i++)
        {
            SlotChestUI slot = Slots[i];
            slot.StopAll();
            slot.CanSelect = false;
            Chest chest = UserDatabaseController.GetChestSlot(i);
            slot.gameObject.SetActive(chest != null);
            if (chest != null)
            {
                // A slot shows each chest as a fresh slot would: InitSlot only hides what a state
                // does not use, so what an earlier state hid is shown again first.
                slot.stateKey.gameObject.SetActive(true);
                slot.timeObj.SetActive(true);
                slot.valueTxT.gameObject.SetActive(true);
                slot.InitSlot(chest, isHaveWaitChest, i, newChest != null && chest.id == newChest.id);
            }
        }
    }
}
