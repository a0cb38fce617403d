/*
 * Plays a new player through the tutorial and checks where later starts resume it. NewPlayer
 * rewrites the login answer to match a player who has reached a given step. Answers adds the reply
 * to the card upgrade, and the Battle, Attack and Menu scripts replay the player's drags, taps and
 * typing. Play.Screens splits the output into screen dumps, and the asserts index them in script
 * order. The step a profile has reached decides whether a start opens the Gameplay or the Menu
 * scene and which tutorial text shows.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The tutorial a new player runs from the start (steps 0 to 17), and where a later start resumes it.</summary>
public class TutorialTests
{

    /// <summary>
    /// Builds a JSON array of card objects from tuples; for example (2, 1, 2) becomes
    /// {"id":2,"level":1,"number":2}.
    /// </summary>
    static JsonArray Cards(params (int id, int level, int number)[] cards) =>
        new JsonArray(cards.Select(c => (JsonNode)JsonNode.Parse($"{{\"id\":{c.id},\"level\":{c.level},\"number\":{c.number}}}")).ToArray());

    /// <summary>
    /// The login of a player who has reached a point of the tutorial: 0 new (level 1, no EXP, four cards, no name); 6 the
    /// tutorial battle won (its EXP); 10 the reward chest opened (seven cards); 15 a card upgraded; 17 named too.
    /// </summary>
    static void NewPlayer(JsonNode login, int reached)
    {
        var assets = login["userAssets"];
        assets["level"] = 1;
        // Only reaching 6 or 10 changes these values, so reaching 8 still gives 10 EXP and 15
        // coins.
        assets["exp"] = reached >= 6 ? 10 : 0;
        // Coins follow the rewards: 15 once the battle is won (step 6), then 115 once the chest
        // adds 100 (step 10).
        assets["coins"] = reached >= 10 ? 115 : reached >= 6 ? 15 : 0;
        assets["gem"] = reached >= 10 ? 10 : 0;
        assets["trophies"] = 0;
        login["user"]["displayName"] = reached >= 17 ? "Commander" : "";
        // The Archer (id 2) is level 1 with 2 copies until step 15, then level 2 with none, which
        // is the card the CardUpgrade reply returns.
        var archer = reached >= 15 ? (2, 2, 0) : (2, 1, 2);
        var deck = new[] { archer, (8, 1, 1), (17, 1, 1), (4, 1, 1) };
        login["battleDeck"]["currentDeck"] = 0;
        // All three deck slots hold the same four cards, and currentDeck 0 selects the first.
        login["battleDeck"]["deck"] = new JsonArray(Enumerable.Range(0, 3).Select(_ => (JsonNode)new JsonObject { ["deck"] = Cards(deck) }).ToArray());
        // From step 10 the found cards add the three from the chest (ids 7, 3 and 10), seven in
        // all.
        login["battleDeck"]["characterFound"] = Cards(reached >= 10 ? deck.Concat(new[] { (7, 1, 5), (3, 1, 3), (10, 1, 1) }).ToArray() : deck);
        login["chests"] = new JsonArray();
    }

    static string Answers(int reached)
    {
        // Each call writes a fresh answers directory whose login matches the reached step.
        var answers = Play.AnswersWithLogin(login => NewPlayer(login, reached));
        // the server's answer to upgrading the tutorial's card (the Archer, 20 coins)
        File.WriteAllText(Path.Combine(answers, "LogEventRequest_CardUpgrade.json"),
            "{\"scriptData\":{\"currency\":{\"coin\":95,\"gem\":10},\"card\":{\"id\":2,\"level\":2,\"number\":0}}}");
        return answers;
    }

    /// <summary>
    /// Battle dumps a screen after the 10-second start and after each of the three tutorial drags,
    /// with waits long enough for the next card to become payable.
    /// </summary>
    const string Battle =
        "wait 10;screen;drag Card0 -3 -1;wait 8;screen;drag Card1 -3 -1;wait 13;screen;drag Card2 0 -1;wait 3;screen";
    /// <summary>
    /// Each Attack drags three cards and waits 6 seconds; the test repeats it twelve times, about
    /// 72 seconds, before checking that the battle was won.
    /// </summary>
    const string Attack = ";drag Card0 -3 -1;drag Card1 -3 -1;drag Card3 -3 -1;wait 6";
    /// <summary>
    /// Menu walks steps 7 to 17 in order: unlocking and opening the chest, upgrading the Archer,
    /// closing the card views, naming the player Commander, and pressing the Arena button, whose
    /// popup is then cancelled.
    /// </summary>
    const string Menu =
        "tap ResultOkButton;wait 3;screen;tap Slot0;screen;tap ChestInfoUnlock;wait 4;screen;tap Slot0;wait 2;tap OpenChestExit;wait 1;screen;" +
        "tap CardUpgrade_Button;wait 1;screen;tap DeckCard0;tap CardInfoButton;screen;tap UpgradeEnemy;wait 2;screen;tap ViewCardClose;wait 1;screen;" +
        "tap CardExit;wait 1;screen;type NameInput Commander;tap NameOk;wait 1;screen;wait 2;screen;tap Arena_Button;wait 1;tap ArenaCancel;screen";

    [Fact]
    public void ANewPlayerPlaysTheTutorialFromTheBattleToTheArenaAndTheNextStartOpensTheMenu()
    {
        var data = Play.NewFolder();
        var answers = Answers(0);
        var output = Play.Host(Battle + string.Concat(Enumerable.Repeat(Attack, 12)) + ";screen;" + Menu, data, answers);
        // Screens splits at the "> scene:" marker, so s[0] is the log before the first dump, s[1]
        // to s[4] are the Battle screens, s[5] is the screen after the attacks and s[6] to s[17]
        // are the Menu screens.
        var s = Play.Screens(output);
        Assert.Contains("[Scene] Gameplay", s[0]);
        Assert.Contains("tutorial_start", s[0]);
        Assert.Contains("TutorialStepDragCard1Text: Drag the card", s[1]);                 // 3: the first card
        Assert.Contains("TutorialStepDragCard2Text", s[2]);                                 // 4: the next card, once it can be paid
        Assert.Contains("TutorialStepDragCard3Text", s[3]);                                 // 5: the spell
        Assert.DoesNotContain("TutorialStep", s[4]);
        Assert.Contains("LogEventRequest TutorialUpdate {\"coin\":15,\"exp\":10,\"level\":1}", output);
        Assert.Contains("BlueWinner: Winner", s[5]);
        Assert.Contains("EnemyUIHealth: 0", s[5]);
        Assert.Contains("TutorialStepUnlockChestText", s[6]);                               // 7: the reward chest in its slot
        Assert.Contains("Slot0Arena: Arena 1", s[6]);
        Assert.Contains("TutorialStepUnlockChestOkText", s[7]);                             // 8: the chest's popup
        Assert.Contains("ChestInfoUnlockText: Start Unlock", s[7]);
        Assert.Contains("TutorialStepOpenChestText", s[8]);                                 // 9: unlocked
        Assert.Contains("Slot0State: Open!", s[8]);
        Assert.Contains("TutorialStepOpenCardText", s[9]);                                  // 10: opened
        Assert.Contains("CoinText: 115", s[9]);                                             // 15 for the battle, 100 in the chest
        Assert.Contains("TutorialStepSelectCardText", s[10]);                               // 11
        Assert.Contains("TutorialStepUpgradeCardText", s[11]);                              // 12
        Assert.Contains("LogEventRequest CardUpgrade {\"id\":2}", output);
        Assert.Contains("TutorialStepCloseUpgradeCardText", s[12]);                         // 13
        Assert.Contains("LevelText: Level 2", s[12]);
        Assert.Contains("TutorialStepCloseCardsText", s[13]);                               // 14
        Assert.Contains("NameTitle: Choose your name", s[14]);                              // 15
        Assert.Contains("LogEventRequest UpdateDisplayName {\"displayName\":\"Commander\"}", output);
        Assert.Contains("TutorialEndTalk: Well fought!", s[15]);                            // 16
        Assert.Contains("NameProfile: Commander", s[15]);
        Assert.Contains("TutorialStepGogoText", s[16]);                                     // 17: to the arena
        Assert.Contains("[Firebase] event tutorial_end", output);                          // the Arena button ends it
        Assert.DoesNotContain("TutorialStep", s[17]);
        Assert.DoesNotContain("Exception", output);
        // The finished tutorial is kept on the device as tutorial_complete in playerprefs.json in
        // the data folder.
        Assert.Contains("\"tutorial_complete\": 1", File.ReadAllText(Path.Combine(data, "playerprefs.json")));

        // the server stand-in still answers with the new player: the device knows the tutorial is done
        var again = Play.Host("wait 10;screen", data, answers);
        Assert.DoesNotContain("[Scene] Gameplay", again);
        Assert.DoesNotContain("TutorialStep", again);
        Assert.Contains("> scene: Menu", again);
    }

    [Theory]
    [InlineData(0, "> scene: Gameplay", "TutorialStepDragCard1Text")]
    [InlineData(10, "> scene: Menu", "TutorialStepOpenCardText")]
    [InlineData(15, "> scene: Menu", "NameTitle: Choose your name")]
    public void AStartResumesTheTutorialWhereTheProfileLeftIt(int reached, string scene, string shown)
    {
        // Index 1 is the first dump and begins with the scene name, so cutting "> scene:" from the
        // expected text leaves " Gameplay" or " Menu" for StartsWith.
        var screen = Play.Screens(Play.Host("wait 10;screen", Play.NewFolder(), Answers(reached)))[1];
        Assert.StartsWith(scene.Substring("> scene:".Length), screen);
        Assert.Contains(shown, screen);
    }

    [Fact]
    public void AStartAfterTheTutorialBattleResumesAtTheRewardChest()
    {
        // A profile at step 6 has won the battle but not opened the chest, so the start resumes at
        // step 7 in the menu.
        var screen = Play.Screens(Play.Host("wait 10;screen", Play.NewFolder(), Answers(6)))[1];
        Assert.StartsWith(" Menu", screen);
        Assert.Contains("TutorialStepUnlockChestText", screen);
        Assert.Contains("Slot0Arena: Arena 1", screen);
    }

    [Fact]
    public void AProfileThatFinishedTheTutorialOpensTheMenuAndMarksItComplete()
    {
        var data = Play.NewFolder();
        // A profile at step 17 is already named, so the start opens the menu without tutorial text
        // and saves the complete flag to the folder.
        var screen = Play.Screens(Play.Host("wait 10;screen", data, Answers(17)))[1];
        Assert.StartsWith(" Menu", screen);
        Assert.DoesNotContain("TutorialStep", screen);
        Assert.DoesNotContain("NameTitle", screen);
        Assert.Contains("\"tutorial_complete\": 1", File.ReadAllText(Path.Combine(data, "playerprefs.json")));
    }
}
