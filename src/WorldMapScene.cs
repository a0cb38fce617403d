/*
 * Start fills the world map scroll view with five placeholder entries, registers the selection
 * handler, pushes the data and selects the first cell. When the selection changes, the handler
 * finds the matching element in the castle popup and sets its title and trophy text from
 * Config.listArena. It then clears that element's card container and fills it with one drop-shadow
 * card for each id in the arena's unlock list. Each card gets an unlocked or locked icon and a
 * flag for whether it can be viewed.
 */
using ELRERIA.MapScroll;
using MEC;
using Spine.Unity;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ElementWorldMapData
{
    public string NameMap;
    public int IdMap;
    public bool IsLooked;
}
public class WorldMapScene : MonoBehaviour
{
    [SerializeField] WorldMapScrollView scrollView;
    private List<ElementWorldMapData> cellData;
    public WorldMapScrollViewElement element;

    public async void HandleSelectedIndexChanged(int index)
    {
        // With no children in the popup container there is no element to fill for this index, so
        // the handler stops here.
        if (GuiMenuController.Instance.PopupViewCastle.Container.childCount == 0) return;
        try
        {
            element = GuiMenuController.Instance.PopupViewCastle.GetElementWithIndexArena(index);
            Arena arena = Config.listArena[index];
            GuiMenuController.Instance.PopupViewCastle.Title.SetTerm($"{arena.code + StaticDatagame.NameArenaSufx}");
            element.Trophy.text = $"{arena.trophies}+";
            UltiGenerics.RemoveChildOfTransform(element.Container);
            // Waits until the container reports no children, so cards from the previous selection
            // are never mixed with the new ones.
            await UniRx.Async.UniTask.WaitUntil(() => element.Container.childCount == 0);
            // The unlock list is a dash-separated id string: "3-7-12" yields cards 3, 7 and 12,
            // and a non-numeric part makes int.Parse throw.
            string[] cardUnlock = arena.cardUnlock.Split('-');
            Enemydata enemyData = null;
            int idCard = 0;
            GameObject dropShadown = GuiMenuController.Instance.GetComponent<ViewCastleController>().DropShadown;
            // Arena ids are one-based while the scroll index is zero-based, so arena id 2 matches
            // index 1.
            bool isArenaCurrentElement = index == UserDatabaseController.GetCurrentArena().id - 1;
            for (int i = 0; i < cardUnlock.Length; i++)
            {
                idCard = int.Parse(cardUnlock[i]);
                GameObject dataDraged = Instantiate(dropShadown, element.Container, false);
                enemyData = Gamemanager.Instance.Enemydata[idCard];
                dataDraged.GetComponent<EnemyNotFoundViewController>().InitialCardDrag(1, idCard, 1, UserDatabaseController.GetCardNumberUpgrade(idCard), enemyData.Mana, enemyData.CharacterCard, enemyData.CharacterType, enemyData.CharacterSubType, true);
                Image iconCard = dataDraged.transform.GetChild(0).GetComponent<Image>();
                EnemyNotFoundViewController enemyNotFound = dataDraged.GetComponent<EnemyNotFoundViewController>();
                if (UserDatabaseController.IsHaveCard(idCard))
                {
                    // Icon arrays are zero-based and card ids start at one, so card 1 uses slot 0.
                    iconCard.sprite = CharacterAssets.Instance.CardData.IconEnemy[idCard - 1];
                    enemyNotFound.CanView = true;
                }
                else
                {
                    iconCard.sprite = CharacterAssets.Instance.CardData.IconEnemyLock[idCard - 1];
                    // A card the player does not own can still be viewed, but only in the player's
                    // current arena.
                    if (isArenaCurrentElement)
                    {
                        enemyNotFound.CanView = true;
                    }
                    else
                    {
                        enemyNotFound.CanView = false;
                    }
                }
            }
        }
        catch (System.Exception)
        {
            
        }
    }
    void Start()
    {
        // 1
        cellData = Enumerable.Range(0, 5)
            .Select(i => new ElementWorldMapData { NameMap = "Name " + i, IdMap = i, IsLooked = false })
            .ToList();
        // 2
        scrollView.OnSelectionChanged(HandleSelectedIndexChanged);
        // 3
        scrollView.UpdateData(cellData);
        // 4
        scrollView.SelectCell(0);
       
    }

    public void UpdateArena()
    {
        scrollView.UpdateArena();
    }
}
