/*
 * Opens the campaign screen on click unless clicks are suppressed, campaign is already the current
 * menu, or the touch moved like a drag. It loads campaign data if empty, creates the chapter UI
 * once, shows it, and switches the user panel to map selection.
 */
using UnityEngine;
using System;
public class CampaignButton : SelectItemController
{
    public CampaignController ChapterPrefab;
    public Transform CanvasChapter;

    public RegionController SelectMapPrefab;
    public Transform CanvasSelectMap;


    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod)
            return;
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == IEButtonMenu.CAMPAIGN)
            return;
        if (CheckingTouch)
        {
            if (TempGesture != null)
                if ((Math.Abs(TempGesture.GetTouchToWorldPoint(100).x - PositionOnTouch.x) > 1) || (Math.Abs(TempGesture.GetTouchToWorldPoint(100).y - PositionOnTouch.y) > 1))
                {
                    IsSkipPlaySound = true;
                    return;
                }
        }
        if (Singleton<Gamemanager>.Instance.DataCampaign == null || Singleton<Gamemanager>.Instance.DataCampaign.Count == 0)
            Config.LoadCampaign();

        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.CAMPAIGN;
        // The chapter UI is cached on the menu controller, so only the first click instantiates it
        // and hands it the map prefab and canvas.
        if (Singleton<GuiMenuController>.Instance.ChapterUI == null)
        {
            Singleton<GuiMenuController>.Instance.ChapterUI = Instantiate(ChapterPrefab, Vector3.zero, Quaternion.identity);
            Singleton<GuiMenuController>.Instance.ChapterUI.SelectMapPrefab = SelectMapPrefab;
            Singleton<GuiMenuController>.Instance.ChapterUI.CanvasSelectMap = CanvasSelectMap;
            Singleton<GuiMenuController>.Instance.ChapterUI.transform.SetParent(CanvasChapter, false);
        }
        Singleton<GuiMenuController>.Instance.ChapterUI.ShowPopupAka();

        Singleton<GuiMenuController>.Instance.InfomationUserController.ToSellectMap();
    }
}
