/*
 * Acts as a button showing one skill's icon and, when clicked, opens a popup describing that
 * skill. TaskOnClick first hides an open skill popup. It then loads the popup prefab from
 * Resources under the root popup canvas, using the lock sprite when the lock is visible. Setup
 * must run after IdSkill is set, because it picks the icon and lock sprites by IdSkill.
 */
using UnityEngine;
using UnityEngine.UI;
using Minevik;
using Minevik.Popup;

public class ViewInformationSkill : BaseButton
{
    public Image IconSkill;
    public Image Lock;
    public LanguageTextMeshProUGUIManager TextLocked;
    private int idSkill;
    public int IdSkill
    {
        get
        {
            return idSkill;
        }

        set
        {
            idSkill = value;
        }
    }

    /// <summary>
    /// This is a Resources path, resolved by Resources.Load at click time.
    /// </summary>
    private string skillViewUIPath = "PrefabsData/Skill/SkillViewUI";
    /// <summary>
    /// The localization keys are the prefix plus the id, so IdSkill 3 yields NameSkill3 and
    /// InfoSkill3.
    /// </summary>
    private const string preXNameSkill = "NameSkill";
    private const string preXInfoSkill = "InfoSkill";
    public override void TaskOnClick()
    {
        // When the popup root is shown and already has children, the current skill popup is hidden
        // before a new one is made.
        if (Gamemanager.Instance.RootCanvasPopup.gameObject.activeSelf && Gamemanager.Instance.RootCanvasPopup.childCount > 0)
        {
            GuiMenuController.Instance.HideSkill();
        }
        // Whether the skill is locked is judged by the Lock image's visibility, not by data.
        if (Lock.gameObject.activeSelf)
        {
            LoadingInfoForSkillIdLocked();
            return;
        }
        LoadingInfoForSkillId();
    }

    private void LoadingInfoForSkillId()
    {
        // The popup is created at the origin and then parented. SetParent keeps world position by
        // default, which is why Setup also receives Vector3.zero.
        GuiMenuController.Instance.ViewCardUI.PopupInfomationSkill = Instantiate(Resources.Load(skillViewUIPath) as GameObject, Vector3.zero, Quaternion.identity);
        // The root's background Image is turned off before the root is shown.
        Gamemanager.Instance.RootCanvasPopup.GetComponent<Image>().enabled = false;
        Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(true);
        GuiMenuController.Instance.ViewCardUI.PopupInfomationSkill.transform.SetParent(Gamemanager.Instance.RootCanvasPopup);
        GuiMenuController.Instance.ViewCardUI.PopupInfomationSkill.GetComponent<PopupViewSkillData>().Setup(
            IconSkill.sprite,
            preXNameSkill + IdSkill,
            preXInfoSkill + IdSkill,
            () => {
                // The close action hides the whole popup root.
                PopupImagniationController.Instance.HideRoot();
            },
            Vector3.zero
        );
    }

    /// <summary>
    /// This differs from LoadingInfoForSkillId only in showing the lock sprite instead of the icon.
    /// </summary>
    private void LoadingInfoForSkillIdLocked()
    {
        GuiMenuController.Instance.ViewCardUI.PopupInfomationSkill = Instantiate(Resources.Load(skillViewUIPath) as GameObject, Vector3.zero, Quaternion.identity);
        Gamemanager.Instance.RootCanvasPopup.GetComponent<Image>().enabled = false;
        Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(true);
        GuiMenuController.Instance.ViewCardUI.PopupInfomationSkill.transform.SetParent(Gamemanager.Instance.RootCanvasPopup);
        GuiMenuController.Instance.ViewCardUI.PopupInfomationSkill.GetComponent<PopupViewSkillData>().Setup(
            Lock.sprite,
            preXNameSkill + IdSkill,
            preXInfoSkill + IdSkill,
            () =>
            {
                PopupImagniationController.Instance.HideRoot();
            },
            Vector3.zero
        );
    }

    public void Setup(string levelUnLock, params object[] param)
    {
        // IdSkill counts from 1, so IdSkill 1 reads index 0 of both sprite tables.
        IconSkill.sprite = GuiMenuController.Instance.SpriteSkill.Data[IdSkill - 1];
        Lock.sprite = GuiMenuController.Instance.SpriteSkillLock.Data[IdSkill - 1];

        // The null-conditional skips the unlock text when none is assigned.
        TextLocked?.SetTermWithParams(levelUnLock, param);
    }
}
