/*
 * Drives the Cards screen through the host with scripted taps, checking both the printed screens
 * and the LogEventRequest lines sent to the server. The deck and emote updates are looked for
 * anywhere in the output after the CardExit tap that closes the screen. The last test builds the
 * not-found card view by hand from bare game objects, after a login that sets the current arena.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The Cards screen as a player runs it: the decks, swapping cards and emotes, the card view and its upgrade.</summary>
public class CardTests
{

    const string ToCards = "wait 10;tap CardUpgrade_Button;";

    [Fact]
    public void UpgradingACardThenSwappingACardAndAnEmoteSendsBothDecksOnClose()
    {
        // the shipped upgrade answer: card 1 to level 3 with 3 cards left, 400 coins
        var output = Play.Host(ToCards + "tap DeckCard0;tap CardInfoButton;tap UpgradeEnemy;wait 2;screen;tap ViewCardClose;" +
            "tap CardButton(Clone);tap CardUseButton;tap DeckCard0;tap EmoteButton(Clone);tap EmoteUseButton;tap EmoteSlot2;tap CardExit", Play.NewFolder());
        // Screen 1 is the card view right after the upgrade. The deck and emote requests are
        // checked in the full output instead.
        var upgraded = Play.Screens(output)[1];
        Assert.Contains("LevelText: Level 3", upgraded);
        Assert.Contains("CardNumberText: 3/10", upgraded);
        Assert.Contains("DeckCard0CardDetailText: 3/10", upgraded);
        Assert.Contains("CoinText: 400", upgraded);
        Assert.Contains("LogEventRequest CardUpgrade {\"id\":1}", output);
        // the first card of the collection (card 3) took the first slot of deck 0; emote 5 took the third emote slot
        Assert.Contains("LogEventRequest UpdateDeck {\"data\":\"[{\\\"id\\\":3,\\\"level\\\":1,\\\"number\\\":2},{\\\"id\\\":2,", output);
        Assert.Contains("\"id\":0}", output);
        Assert.Contains("LogEventRequest UpdateEmotionDeck {\"value\":\"[{\\\"emotionId\\\":1,\\\"packId\\\":1},{\\\"emotionId\\\":2,\\\"packId\\\":1},{\\\"emotionId\\\":5,", output);
    }

    [Fact]
    public void UpgradeIsOfferedWithEnoughCardsBelowTheMaxLevelAndWithoutTheCoinsItOffersGems()
    {
        var answers = Play.AnswersWithLogin(login =>
        {
            login["userAssets"]["coins"] = 10;
            var deck = login["battleDeck"];
            // Every copy of cards 1 and 2 in the collection and in deck 0's list is changed, so
            // the two lists agree.
            foreach (var card in deck["characterFound"].AsArray().Concat(deck["deck"][0]["deck"].AsArray()))
            {
                if ((int)card["id"] == 1) card["number"] = 10;                       // 10 of the 4 level 3 asks
                if ((int)card["id"] == 2) { card["level"] = 8; card["number"] = 5; } // the last level of 8
            }
        });
        // Screen 1 is deck card 1 with its upgrade offer. Screen 2 is deck card 2 at its last
        // level, offering only Info. Screen 3 is that card's view. Screen 4 is the upgrade attempt
        // with 10 coins against a cost of 50.
        var screens = Play.Screens(Play.Host(ToCards + "tap DeckCard0;screen;tap DeckCard1;screen;tap CardInfoButton;screen;tap ViewCardClose;" +
            "tap DeckCard0;tap CardInfoButton;tap UpgradeEnemy;screen", Play.NewFolder(), answers));
        Assert.Contains("CardUpgradeText: Upgrade", screens[1]);
        Assert.Contains("CardUpgradeCost: 50", screens[1]);
        Assert.Contains("CardInfoText: Info", screens[2]);
        Assert.DoesNotContain("CardUpgradeText", screens[2]);
        Assert.Contains("MaxLevel: Max Level", screens[3]);
        // The newline right after 5 shows that the count stands alone, with no needed part, once
        // the card is at its last level.
        Assert.Contains("CardNumberText: 5\n", screens[3]);
        Assert.Contains("titlePopupText: Not Enough Gems", screens[4]);
        // The failed upgrade leaves card 1 at level 2.
        Assert.Contains("LevelText: Level 2", screens[4]);
    }

    [Fact]
    public void ASwapChangesOnlyTheDeckOfTheSelectedTab()
    {
        // deck 1's last card (card 10, 1/2) gives way to card 1 (7/4 at level 2), the first card of its collection
        var output = Play.Host(ToCards + "tap DeckTab1Button;tap CardButton(Clone);tap CardUseButton;tap DeckCard5;screen;tap CardExit;" +
            "tap CardUpgrade_Button;tap DeckTab0Button;screen", Play.NewFolder());
        var screens = Play.Screens(output);
        // Selecting tab 1 is itself sent to the server. The swapped deck then goes out with
        // "id":1, and deck 0 keeps its cards.
        Assert.Contains("LogEventRequest UpdateCurrentDeck {\"value\":1}", output);
        // One card's texts print on consecutive lines joined by "\n>   text: ". This single check
        // therefore covers card 1's count, energy and level in slot 5 together.
        Assert.Contains("DeckCard5CardDetailText: 7/4\n>   text: DeckCard5EnergyEnemyText: 3\n>   text: DeckCard5LevelEnemyText: Level 2", screens[1]);
        Assert.Contains("CardButtonCardDetailText: 1/2", screens[1]);
        Assert.Contains("{\\\"id\\\":1,\\\"level\\\":2,\\\"number\\\":7}]\",\"id\":1}", output);
        // deck 0 still ends with card 17
        Assert.Contains("DeckCard0CardDetailText: 7/4", screens[2]);
        Assert.Contains("DeckCard5CardDetailText: 1/2", screens[2]);
    }

    [Theory]
    [InlineData(0, 11, true, null)]
    [InlineData(0, 3, false, "Unlocks in Arena 2")]
    [InlineData(1, 3, true, null)]
    [InlineData(1, 10, false, "Unlocks in Arena 3")]
    public void ACardNotFoundCanBeViewedOnceItsUnlockArenaIsReached(int currentArena, int card, bool canView, string unlockAt)
    {
        var login = Play.Login();
        login["userAssets"]["currentArena"] = currentArena;
        Play.ReceiveLogin(login);
        var assets = new GameObject("CharacterAssets").AddComponent<CharacterAssets>();
        // The view takes its sprites from this CharacterAssets. The arrays hold only null sprites,
        // and no assertion looks at them.
        assets.CardData = new CharacterAssets.CardSprites { TypeBoderCard = new Sprite[4], IconEnemy = new Sprite[25], IconEnemyLock = new Sprite[25] };
        var notFound = new GameObject("CardNotFound").AddComponent<EnemyNotFoundViewController>();
        notFound.CardBg = notFound.gameObject.AddComponent<UnityEngine.UI.Image>();
        notFound.EnemyIcon = notFound.CardBg;
        notFound.NotFoundObject = new GameObject("NotFoundObject");
        var unlockText = new GameObject("UnlockAt").AddComponent<TMPro.TextMeshProUGUI>();
        notFound.UnlockAt = unlockText.gameObject.AddComponent<LanguageTextMeshProUGUIManager>();
        // Only the card id and the login's arena vary between the InlineData rows; the other
        // arguments stay fixed.
        notFound.InitialCardDrag(1, card, 0, 2, 3, IECharacterCard.Common, IECharacterType.Troop, IECharacterSubType.None);
        EngineLoop.RunFor(0.2f);
        Assert.Equal(canView, notFound.CanView);
        // A viewable card has no unlock text to compare, so the expected null stands for it.
        Assert.Equal(unlockAt, canView ? null : unlockText.text);
    }
}
