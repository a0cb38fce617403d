using System;
using Minevik;
using TMPro;
using UnityEngine;

/// <summary>
/// One quest in the quest screen: its name (term = questName, with maxNumbers as {0}), progress,
/// and the buttons to claim it when done or to replace it.
/// </summary>
public class QuestItemUI : MonoBehaviour
{
    public LanguageTextMeshProUGUIManager Title;
    public TextMeshProUGUI Progress;
    public RectTransform ProgressBar;
    public BaseButton RewardButton;
    public BaseButton ReplaceButton;

    public void Setup(Quest quest, Action onReward, Action onReplace)
    {
        bool isDone = IsDone(quest);
        Title.SetTermWithParams(quest.questName, quest.maxNumbers);
        Progress.text = quest.currentNumbers + "/" + quest.maxNumbers;
        ProgressBar.localScale = new Vector3(quest.maxNumbers > 0 ? Mathf.Clamp01((float)quest.currentNumbers / quest.maxNumbers) : 1f, 1f, 1f);
        RewardButton.gameObject.SetActive(isDone);
        ReplaceButton.gameObject.SetActive(!isDone);
        RewardButton.TaskClick = onReward;
        ReplaceButton.TaskClick = onReplace;
    }

    /// <summary>Done when the server marked it COMPLETE or its progress reached maxNumbers.</summary>
    public static bool IsDone(Quest quest)
    {
        return quest.questStatus == QUEST_STATUS.COMPLETE.ToString() || quest.currentNumbers >= quest.maxNumbers;
    }
}
