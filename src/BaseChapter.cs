/*
 * Shows a chapter entry as locked or unlocked by toggling the Ground and Lock images and swapping
 * the Icon sprite; one Setup takes sprites and a name term from the caller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BaseChapter : MonoBehaviour
{
    public Image Icon;
    public Image Ground;
    public Image Lock;
    public LanguageTextMeshProUGUIManager NameChapter;
    public bool IsLock;

    public Sprite UnLockSprite, LockSprite;
    public void Setup(Sprite icon, Sprite iconLock, string nameChapter, bool isLock)
    {
        // The name is skipped when NameChapter is unassigned, but Ground, Lock and Icon are used
        // without checks.
        NameChapter?.SetTerm(nameChapter);
        IsLock = isLock;
        if (IsLock)
        {
            Ground.gameObject.SetActive(true);
            Lock.gameObject.SetActive(true);
            Icon.sprite = iconLock;
        }
        else
        {
            Ground.gameObject.SetActive(false);
            Lock.gameObject.SetActive(false);
            Icon.sprite = icon;
        }
    }

    /// <summary>
    /// Uses the component's own LockSprite and UnLockSprite and leaves the name unchanged.
    /// </summary>
    public void Setup(bool isLock)
    {
        IsLock = isLock;
        if (IsLock)
        {
            Ground.gameObject.SetActive(true);
            Lock.gameObject.SetActive(true);
            Icon.sprite = LockSprite;
        }
        else
        {
            Ground.gameObject.SetActive(false);
            Lock.gameObject.SetActive(false);
            Icon.sprite = UnLockSprite;
        }
    }
}
