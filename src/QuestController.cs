using System.Collections.Generic;
using Minevik;
using SIS;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Quest screen: lists the player's quests (chest quests first). A finished quest can be claimed
/// (ClientRequest.QuestReward), an unfinished one replaced for gems (the replace popup).
/// </summary>
public class QuestController : Singleton<QuestController>
{
    public Transform Content;
    public QuestItemUI QuestItemPrefab;
    public BaseButton ExitButton;

    private int _rewardQuestId;

    private void OnEnable()
    {
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.QUEST;
        ExitButton.TaskClick = Close;
    }

    public void Init()
    {
        UltiGenerics.RemoveChildOfTransform(Content);
        UserQuest userQuest = UserDatabaseController.GetUserQuest();
        var quests = new List<Quest>(userQuest.QuestChest);
        quests.AddRange(userQuest.Quests);
        foreach (Quest quest in quests)
        {
            int id = quest.id;
            QuestItemUI item = Instantiate(QuestItemPrefab, Content, false);
            item.Setup(quest, () =>
            {
                _rewardQuestId = id;
                ClientRequest.QuestReward(id);
            }, () =>
            {
                Singleton<PopupImagniationController>.Instance.ShowReplaceQuest(id);
            });
        }
    }

    /// <summary>The stored quest was already replaced; the list is shown again.</summary>
    public void ReplaceQuest(int id, Quest quest)
    {
        Init();
    }

    /// <summary>
    /// Reply to a claim: the claimed quest leaves the list; the reply's "currency" {coin, gem}
    /// balances are stored and its "chest", when there is one, is opened.
    /// </summary>
    public void QuestReward(string data)
    {
        JSONNode reply = JSON.Parse(data);
        UserDatabaseController.RemoveQuest(_rewardQuestId);

        JSONNode currency = reply["currency"];
        if (currency.Count > 0)
        {
            UserDatabaseController.UpdateCurrency(CurrencyType.coin, currency["coin"].AsInt);
            UserDatabaseController.UpdateCurrency(CurrencyType.gem, currency["gem"].AsInt);
            DBManager.Save();
        }

        if (reply["chest"].Count > 0)
        {
            Singleton<ChestGroupUI>.Instance.ShowOpenChest(UserDatabaseController.GetChestFromJSON(reply["chest"].ToString()));
            Singleton<ChestGroupUI>.Instance.OpenChest();
        }

        Init();
        Singleton<GuiMenuController>.Instance.ShowQuestButtonNotify();
    }

    private void Close()
    {
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.HOME;
        gameObject.SetActive(false);
    }
}
