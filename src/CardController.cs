/*
 * Base for card grids, holding the array of card buttons. Init instantiates one button for each
 * found card that is not in the current battle deck, but only while StaticDatagame.IsFetchCards is
 * false. It then sets the flag, so the buttons are rebuilt only after other code clears it.
 * Initialization fills those buttons in order. SetUp, UpdateData, UpdateDataCard and SetData each
 * rewrite a single button through InitialCardDrag.
 */
using GameSparks.Core;
using UnityEngine;
using DG.Tweening;
using NaughtyAttributes;
using ELRERIA;


public class CardController : MonoBehaviour
{
    public bool IsBattleDeck;
    /// <summary>
    /// ShowIf shows the prefab field in the inspector only when HasBattleDeck is true, which is
    /// when IsBattleDeck is false.
    /// </summary>
    [ShowIf("HasBattleDeck")] public CardButtonController CardPrefabs;

    private CardButtonController[] cardButton;

    [SerializeField] private RectTransform rootFindCardButtonController;

    private int count;

    public CardButtonController[] CardButton
    {
        get => cardButton;
        set => cardButton = value;
    }

    public int Count
    {
        get => count;
        set => count = value;
    }

    public RectTransform RootFindCardButtonController
    {
        get => rootFindCardButtonController;
        set => rootFindCardButtonController = value;
    }

    protected bool HasBattleDeck()
    {
        return !IsBattleDeck;
    }

    private void Awake()
    {
        // Awake calls the virtual Init, so a subclass override runs here instead.
        Init();
    }

    public virtual void Init()
    {
        if (!StaticDatagame.IsFetchCards)
        {
            StaticDatagame.IsFetchCards = true;
            // Existing children are destroyed before the new set is created.
            UltiGenerics.RemoveChildOfTransform(RootFindCardButtonController);
            // One button per found card outside the current deck; Initialization fills one button
            // for each such card, in the same order.
            Count = UserDatabaseController.GetNumberCardFoundNotExistInBattleDeck();
            CardButton = new CardButtonController[Count];
            for (var i = 0; i < Count; i++)
            {
                CardButton[i] = Instantiate(CardPrefabs, Vector3.zero, Quaternion.identity);
                CardButton[i].transform.SetParent(RootFindCardButtonController, false);
            }
            // Both layouts are refreshed after the children change.
            Singleton<GuiMenuController>.Instance.CardUI.GridRefresh.Refresh();
            Singleton<GuiMenuController>.Instance.CardUI.RootRefresh.Refresh();
        }
    }

    public void Initialization()
    {
        // When the flag is already set, Init does nothing and the existing buttons are filled
        // again.
        Init();
        Enemydata enemyData = null;
        var index = 0;
        // index advances only for cards outside the current deck, so they fill buttons 0, 1, 2 in
        // the order the found list returns them.
        foreach (var characterFound in UserDatabaseController.GetCharacterFounds())
        {
            if (!UserDatabaseController.IsCardInDeck(UserDatabaseController.GetCurrentDeckID(), characterFound.id))
            {
                var characterCard = Config.GetCharacterCard(characterFound.id);
                // Mana, type and subtype come from Enemydata here, while the card comes from
                // Config.
                enemyData = Gamemanager.Instance.Enemydata[characterFound.id];
                CardButton[index].InitialCardDrag(
                    characterFound.level,
                    characterFound.id,
                    characterFound.number,
                    UserDatabaseController.GetCardNumberUpgrade(characterFound.id),
                    enemyData.Mana, characterCard,
                    enemyData.CharacterType,
                    enemyData.CharacterSubType,
                    true
                );
                index += 1;
            }
        }
    }

    public void SetUp(int deckID, int index, CharacterFound character)
    {
        // A null character hides the slot; SetData shows a hidden slot again.
        if (character == null)
        {
            CardButton[index].gameObject.SetActive(false);
            return;
        }
        CardButton[index].gameObject.SetActive(true);
        // Card, type and subtype come from Config and mana from Enemydata, and the upgrade target
        // uses the one-argument GetCardNumberUpgrade.
        var charCard = Config.GetCharacterCard(character.id);
        var charType = Config.GetCharacterType(character.id);
        var charSubType = Config.GetCharacterSubType(character.id);
        CardButton[index].InitialCardDrag(
            character.level,
            character.id,
            character.number,
            UserDatabaseController.GetCardNumberUpgrade(character.id),
            Gamemanager.Instance.Enemydata[character.id].Mana,
            charCard,
            charType,
            charSubType,
            true
        );
    }

    public void UpdateData(int index, int enemyId, int currentCard, int enemyLevel, int targetCard)
    {
        var enemyData = Gamemanager.Instance.Enemydata[enemyId];
        // Updates the button at the given index, reading mana, card, type and subtype from
        // Enemydata.
        CardButton[index].InitialCardDrag(
            enemyLevel,
            enemyId,
            currentCard,
            targetCard,
            enemyData.Mana,
            enemyData.CharacterCard,
            enemyData.CharacterType,
            enemyData.CharacterSubType,
            true
        );
    }

    public void UpdateDataCard(int enemyId, int currentCard, int enemyLevel, int targetCard)
    {
        // Finds the button by EnemyId and updates only the first match; if nothing matches, no
        // button changes.
        for (var i = 0; i < CardButton.Length; i++)
        {
            if (CardButton[i].EnemyId != enemyId) continue;

            var charCard = Config.GetCharacterCard(enemyId);
            var charType = Config.GetCharacterType(enemyId);
            var charSubType = Config.GetCharacterSubType(enemyId);
            CardButton[i].InitialCardDrag(
                enemyLevel,
                enemyId,
                currentCard,
                targetCard,
                Gamemanager.Instance.Enemydata[enemyId].Mana,
                charCard,
                charType,
                charSubType,
                true
            );
            break;
        }
    }

    public void SetData(
        int enemyLevel,
        int enemyId,
        int currentCard,
        int targetCard,
        int energy,
        IECharacterCard kindCard,
        IECharacterType characterType,
        IECharacterSubType characterSubType,
        int index
    )
    {
        // A slot hidden earlier, such as by SetUp with null, is shown again before it is filled.
        if (!CardButton[index].gameObject.activeSelf)
        {
            CardButton[index].gameObject.SetActive(true);
        }
        CardButton[index].InitialCardDrag(
            enemyLevel,
            enemyId,
            currentCard,
            targetCard,
            energy,
            kindCard,
            characterType,
            characterSubType,
            true
        );
    }
}
