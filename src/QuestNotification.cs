using System;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Short notice of a quest's progress after a battle: counts from the old progress to the new one,
/// stays ShowTime seconds, then removes itself and runs the next action (the next notice).
/// </summary>
public class QuestNotification : MonoBehaviour
{
    public LanguageTextMeshProUGUIManager Title;
    public TextMeshProUGUI Progress;
    public RectTransform ProgressBar;
    public GameObject Complete;
    public float CountTime = 0.5f;
    public float ShowTime = 2f;

    public void Init(Quest oldQuest, Quest newQuest, Action next = null)
    {
        Title.SetTermWithParams(newQuest.questName, newQuest.maxNumbers);
        Complete.SetActive(QuestItemUI.IsDone(newQuest));
        StartCoroutine(Show(oldQuest.currentNumbers, newQuest.currentNumbers, newQuest.maxNumbers, next));
    }

    private IEnumerator Show(int from, int to, int max, Action next)
    {
        for (float time = 0f; time < CountTime; time += Time.deltaTime)
        {
            SetProgress(Mathf.RoundToInt(Mathf.Lerp(from, to, time / CountTime)), max);
            yield return null;
        }
        SetProgress(to, max);
        yield return new WaitForSeconds(ShowTime);
        Destroy(gameObject);
        next?.Invoke();
    }

    private void SetProgress(int value, int max)
    {
        Progress.text = value + "/" + max;
        ProgressBar.localScale = new Vector3(max > 0 ? Mathf.Clamp01((float)value / max) : 1f, 1f, 1f);
    }
}
