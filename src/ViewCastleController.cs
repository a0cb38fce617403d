/*
 * Fills a castle view from an Arena record and opens a popup with it. InitCurrentArena stores the
 * trophies, arena code and card rewards in fields, sets the ribbon text and island skeleton, and
 * changes the background for arena 5. ShowViewCastle passes those stored fields to the popup.
 * Before the first InitCurrentArena call, the key is empty and the reward list holds nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Spine.Unity;
using Minevik;
using UniRx;

public class ViewCastleController : MonoBehaviour
{
    private string currentArenaKey = "";
    private List<int> cardReward = new List<int>();
    public Sprite sprite5;
    public LanguageTextMeshProUGUIManager ribbon;
    public List<SkeletonDataAsset> IslandSke;
    public SkeletonAnimation Island;
    public GameObject PopupViewCastleUI;
    public GameObject DropShadown;
    private int Trophies;

    #region Setup Test Points

    public void ShowViewCastle()
    {
        Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(false);
        // The popup reference is kept on GuiMenuController, and the close callback sets it back to
        // null.
        Singleton<GuiMenuController>.Instance.PopupViewCastle =
            Singleton<PopupImagniationController>.Instance.ShowViewCastlePopup(currentArenaKey,Trophies,cardReward,
                Singleton<Gamemanager>.Instance.transform, () =>
                {
                }, () =>
                {
                }, () =>
                {
                    Singleton<GuiMenuController>.Instance.PopupViewCastle = null;
                });
    }

    #endregion
    #region setup Island progress

    public void InitCurrentArena(Arena current,Image background)
    {
        Trophies = current.trophies;
        currentArenaKey = current.code;
        ribbon.SetTerm(currentArenaKey);
        // Arena ids start at 1, so id 1 uses IslandSke[0].
        Island.skeletonDataAsset = IslandSke[current.id-1];
        Island.Initialize(true);
        // The reward text is dash-separated, so "3-7-12" becomes cards 3, 7 and 12.
        string[] temp = current.cardUnlock.Split('-');
        cardReward = new List<int>();
        for (int i = 0; i < temp.Length; i++)
        {
            // cardReward starts empty on each call, so it holds only the current arena's rewards.
            cardReward.Add(int.Parse(temp[i]));
        }

        // Only arena 5 swaps the background sprite and removes the background's child objects.
        if (current.id == 5)
        {
            background.sprite = sprite5;
            UltiGenerics.RemoveChildOfTransform(background.transform);
        }
    }

    #endregion
}
