/*
 * Builds a grid of placeholder cards for characters the player has not found yet, and then fills
 * them with enemy data. Init clears the root and creates one card per not-found character, guarded
 * by a static flag. Initialization calls Init first, then fills cards in list order and hides the
 * slots it did not use.
 */
using UnityEngine;

public class CardNotFoundController:MonoBehaviour
{
    public EnemyNotFoundViewController CardPrefabs;
    public Transform RootCardNotFound;
    EnemyNotFoundViewController[] cardNotFounds;
    int count = 0;
    void Awake()
    {
        Init();
    }
    /// <summary>
    /// 设置数据-执行一次
    /// </summary>
    private void Init()
    {
        // The static flag lets the rebuild run only once while it stays set, so later calls leave
        // the existing cards alone.
        if (!StaticDatagame.IsFetchCardsNotFound)
        {
            StaticDatagame.IsFetchCardsNotFound = true;
            UserDatabaseController.SetCardNotBeFound();
            UltiGenerics.RemoveChildOfTransform(RootCardNotFound);
            count = UserDatabaseController.GetNumberCharacterNotFound();
            // The card count comes before hidden ids are filtered out, so there can be more cards
            // than get filled.
            cardNotFounds = new EnemyNotFoundViewController[count];
            for (int i = 0; i < count; i++) {
                cardNotFounds[i] = Instantiate(CardPrefabs, Vector3.zero, Quaternion.identity) as EnemyNotFoundViewController;
                cardNotFounds[i].transform.SetParent(RootCardNotFound, false);
            }
            Singleton<GuiMenuController>.Instance.CardUI.GridRefresh.Refresh();
            Singleton<GuiMenuController>.Instance.CardUI.RootRefresh.Refresh();
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialization()
    {
        Init();
        Enemydata enemydata = null;
        int dem = 0;
        foreach (int a in UserDatabaseController.GetListCharacterNotFound())
        {
            // Ids in EnemyHide do not take a slot, because dem only advances when a card is
            // filled.
            if (!UltiGenerics.ExistIdInList(a, StaticDatagame.EnemyHide)){//排除影分身
                enemydata = Singleton<Gamemanager>.Instance.Enemydata[a];
                cardNotFounds[dem].InitialCardDrag(1, a, 1, UserDatabaseController.GetCardNumberUpgrade(a, 1), enemydata.Mana, enemydata.CharacterCard, enemydata.CharacterType, enemydata.CharacterSubType, true);
                dem++;
            }
        }
        // With count 5 and one hidden id, slots 0 to 3 are filled and slot 4 is deactivated.
        for (int i = dem; i < count; i++) {
            cardNotFounds[i].gameObject.SetActive(false);
        }
    }
}
