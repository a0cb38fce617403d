/*
 * Runs the campaign chapter popup. On enable it wires the Exit button and locks or unlocks
 * chapters from the player's current map, where each chapter spans 20 maps. ActiveChapter opens
 * the select-map view, built once from SelectMapPrefab and cached on GuiMenuController. It then
 * shows the 10-map range of the chapter that holds the player's current map. OnDisable clears
 * Exit's handlers, so enabling again does not stack duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Minevik;

public class CampaignController : PopupDataBase
{
    public List<BaseChapter> Chapters;
    public BaseButton Exit;

    private Transform canvasSelectMap;
    private RegionController selectMapPrefab;

    public Transform CanvasSelectMap
    {
        get => canvasSelectMap;
        set => canvasSelectMap = value;
    }

    public RegionController SelectMapPrefab
    {
        get => selectMapPrefab;
        set => selectMapPrefab = value;
    }
    
    private void OnEnable()
    {
        Exit.TaskClick += HidePopup;
        Exit.TaskClick += Singleton<GuiMenuController>.Instance.InfomationUserController.ToHome;
        // Scans from the last chapter down; the first i where the current map exceeds 20*i is the
        // furthest chapter reached. With map 45 and four chapters, i=2 matches, chapters 0–2 get
        // Setup(false) and chapter 3 gets Setup(true). If the map is 0 or less, no chapter is set
        // up.
        for (var i = Chapters.Count - 1; i >= 0; i--)
        {
            if (UserDatabaseController.GetCurrentMap() > 20 * i)
            {
                for (var j = 0; j <= i; j++)
                {
                    Chapters[j].Setup(false);
                }
                // When the last chapter is reached there is nothing left to lock.
                if (i == Chapters.Count - 1)
                {
                    return;
                }
                for (var k = i + 1; k < Chapters.Count; k++)
                {
                    Chapters[k].Setup(true);
                }
                return;
            }
        }
    }

    public void ActiveChapter(int index, bool callbackCampaign = false)
    {
        if (Chapters[index].IsLock)
        {
            return;
        }

        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.SELECTMAP;
        Singleton<GuiMenuController>.Instance.ChapterUI.gameObject.SetActive(false);

        // With callbackCampaign true the Home screen stays active.
        if (!callbackCampaign)
        {
            Singleton<GuiMenuController>.Instance.Home.gameObject.SetActive(false);
        }

        // The select-map view is created once and placed under CanvasSelectMap, keeping its local
        // layout values; its Exit handler is attached only at creation, so it is never added
        // twice.
        if (Singleton<GuiMenuController>.Instance.RegionControllers == null)
        {
            Singleton<GuiMenuController>.Instance.RegionControllers = Instantiate(SelectMapPrefab, Vector3.zero, Quaternion.identity);
            Singleton<GuiMenuController>.Instance.RegionControllers.Exit.TaskClick += delegate
            {
                Singleton<GuiMenuController>.Instance.InfomationUserController.BackToChapterFromSelectMap();
                Singleton<GuiMenuController>.Instance.Home.SetActive(true);
            };
            Singleton<GuiMenuController>.Instance.RegionControllers.transform.SetParent(CanvasSelectMap, false);
        }

        Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(true);
        Singleton<GuiMenuController>.Instance.RegionControllers.NameOfMap.SetTerm("TxtCastleName" + (index + 1));
        // Integer division by 10 maps 1–10 to 0 and 11–20 to 1, so chapter n covers ranges 2n and
        // 2n+1.
        StaticDatagame.CurrentIndexMapToTravle = (UserDatabaseController.GetCurrentMap() - 1)/10;
        Active(index);
    }

    public void ActiveChapterButton(int index)
    {
        ActiveChapter(index);
    }

    private static void Active(int index)
    {
        // Shows the chapter's second range only when the player is in it; otherwise it shows the
        // first and stores it. For chapter 1, map 35 gives range 3, while map 25 or 55 shows range
        // 2.
        var number = index * 2 + 1;

        if (StaticDatagame.CurrentIndexMapToTravle == number)
        {
            Singleton<GuiMenuController>.Instance.RegionControllers.ActiveRangeLevelChapter(number);
            return;
        }

        StaticDatagame.CurrentIndexMapToTravle = index * 2;
        Singleton<GuiMenuController>.Instance.RegionControllers.ActiveRangeLevelChapter(index * 2);
    }

    public override void HidePopup()
    {
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.HOME;
        Singleton<GuiMenuController>.Instance.PreviousIndex = IEButtonMenu.HOME;
        gameObject.SetActive(false);
    }

    public override void ShowPopupAka()
    {
        base.ShowPopupAka();
        gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        // Assigning null drops every subscriber, including the two added in OnEnable.
        Exit.TaskClick = null;
    }
}
