/*
 * Shows one battle deck as six card slots plus a row of deck-select buttons. Init binds to card
 * buttons already placed under the root instead of creating them. Clicking a deck stores its id,
 * clears StaticDatagame.IsFetchCards, redraws this deck and rebuilds the card collection. The same
 * six slots can also show an opponent's game plan.
 */
using System.Collections.Generic;
using ELRERIA.Firebase;

public class BattleDeckController : CardController
{
    public List<BattleSelectButton> deckSelectButtons;
    private int currentDeckID;
    private bool isUpdateBattleDeck;

    public bool IsUpdateBattleDeck
    {
        get => isUpdateBattleDeck;
        set => isUpdateBattleDeck = value;
    }

    public int CurrentDeckID
    {
        get => currentDeckID;
        set => currentDeckID = value;
    }

    public override void Init()
    {
        // Uses the buttons already under the root, so Count follows how many exist; the loops
        // below index slots 0 to 5.
        CardButton = RootFindCardButtonController.GetComponentsInChildren<CardButtonController>();
        Count = CardButton.Length;
    }

    public void OnButtonClick(int id)
    {
        BeCastleAnalytics.LogDeckSelect(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), id);
        // Clearing the shared flag makes the collection's Init destroy and recreate its buttons
        // for the cards left outside the newly chosen deck.
        StaticDatagame.IsFetchCards = false;
        UserDatabaseController.SetCurrentDeckID(id);
        SetUpCard();
        Singleton<GuiMenuController>.Instance.CardUI.CardCollectionController.Initialization();
        Singleton<GuiMenuController>.Instance.CardUI.CardCollectionController.GetComponent<RefreshLayout>().Refresh();
    }

    public void SetUpCard()
    {
        CurrentDeckID = UserDatabaseController.GetCurrentDeckID();

        // Only the button whose list position equals the deck id is highlighted; every other
        // button is switched off.
        for (var i = 0; i < deckSelectButtons.Count; i++)
        {
            if (i == CurrentDeckID)
            {
                deckSelectButtons[i].SpriteOn();
            }
            else
            {
                deckSelectButtons[i].SpriteOff();
            }
        }

        var battleDeck = UserDatabaseController.GetBattleDeck(CurrentDeckID);
        UserDatabaseController.GetCharacterFounds();

        // Six slots are filled in order; slots past the deck's card count get null, which SetUp
        // hides. With four cards, slots 4 and 5 are hidden.
        for (var i = 0; i < 6; i++)
        {
            if (i < battleDeck.Count)
            {
                SetUp(CurrentDeckID, i, battleDeck[i]);
            }
            else
            {
                SetUp(CurrentDeckID, i, null);
            }
        }
    }

    public void SetUpEnemyFormGamePlan(List<GamePlan> gameplanData)
    {
        Enemydata enemyData = null;
        for (var i = 0; i < 6; i++)
        {
            // Game plans shorter than six entries leave the remaining slots hidden.
            if (i >= gameplanData.Count)
            {
                CardButton[i].gameObject.SetActive(false);
            }
            else
            {
                CardButton[i].gameObject.SetActive(true);
                enemyData = Gamemanager.Instance.Enemydata[gameplanData[i].characterId];
                // Each card shows the plan's level, a card count of 1 and the upgrade target for
                // one card, and passes false as the last argument where the player's own deck
                // passes true.
                CardButton[i].InitialCardDrag(
                    gameplanData[i].characterLevel,
                    gameplanData[i].characterId,
                    1,
                    UserDatabaseController.GetCardNumberUpgrade(gameplanData[i].characterId, 1),
                    enemyData.Mana,
                    enemyData.CharacterCard,
                    enemyData.CharacterType,
                    enemyData.CharacterSubType,
                    false);
            }
        }
    }

    public void UpdateDataCardInBattleDeck(int enemyId, int currentCard, int enemyLevel, int targetCard)
    {
        // The base method rewrites only the first button whose EnemyId matches.
        UpdateDataCard(enemyId, currentCard, enemyLevel, targetCard);
    }
}
