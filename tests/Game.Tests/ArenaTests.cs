using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The arena from the Menu's Arena button: the search, its give-up and cancel, the full-slot warning, a bot battle,
/// real-time battles through the battle server stand-in.</summary>
public class ArenaTests
{
    // What the server sends when no opponent is found: one bot, level 1, with its deck as a JSON string.
    const string BotMatch = """
        {"scriptData": {}, "messages": [{"@class": ".MatchNotFoundMessage", "scriptData": {"bot": [{"displayName": "Rusty Bot",
          "battleDeck": "[{\"characterId\":1,\"characterLevel\":1},{\"characterId\":2,\"characterLevel\":1},{\"characterId\":4,\"characterLevel\":1},{\"characterId\":8,\"characterLevel\":1}]",
          "level": 1, "trophies": 170, "roboTurns": [{"characterId": 1, "characterLevel": 1, "position": 3.0, "turn": 1}]}]}}]}
        """;

    [Fact]
    public void NoOpponentFoundStartsABotBattleWhoseResultComesFromGetBotResult()
    {
        var answers = Play.AnswersWith("MatchmakingRequest.json", BotMatch);
        var output = Play.Host("wait 10;tap Arena_Button;wait 90;screen;tap ResultOkButton;wait 3;screen", Play.NewFolder(), answers);
        Assert.Contains("MatchmakingRequest {\"matchGroup\":\"ARENA_0\",\"matchShortCode\":\"ARENA_0\",\"skill\":180}", output);
        Assert.Contains("arena_match_bot", output);
        var screens = output.Split("> scene:");
        Assert.Contains(" Gameplay", screens[1]);
        Assert.Contains("EnemyUIName: Rusty Bot", screens[1]);
        Assert.Contains("EnemyUITrophy: 170", screens[1]);
        // the player plays nothing: the bot's cards take the player's tower and the score (player:bot) goes to the server
        Assert.Contains("Label: ", screens[1]);
        Assert.Contains("PlayerUIHealth: 0", screens[1]);
        Assert.Matches("GetBotResult \\{\"score\":\"0%3A[23]\",\"userID\":1001\\}", output);
        // the shipped answer: a loss of 28 trophies
        Assert.Contains("TrophyReward: -28", screens[1]);
        Assert.Contains(" Menu", screens[2]);
        Assert.Contains("ArenaPoint: 152", screens[2]);
    }

    const string Own = "5f3a9c0e1b2d4e6f80a1b2c3", Rival = "6a1b2c3d4e5f60718293a4b5";

    // What the server sends when an opponent is found: both participants (peer 1 is the player) with their assets and decks.
    const string RealMatch = """
        {"scriptData": {}, "messages": [{"@class": ".MatchFoundMessage", "participants": [
          {"id": "5f3a9c0e1b2d4e6f80a1b2c3", "displayName": "Player", "peerId": 1, "scriptData": {"userAssets": {"trophies": 180},
            "battleDeck": {"currentDeck": 0, "deck": [{"deck": [{"id": 1, "level": 2, "number": 7}, {"id": 2, "level": 2, "number": 5}]}]}}},
          {"id": "6a1b2c3d4e5f60718293a4b5", "displayName": "Rival", "peerId": 2, "scriptData": {"userAssets": {"trophies": 210},
            "battleDeck": {"currentDeck": 0, "deck": [{"deck": [{"id": 8, "level": 1, "number": 1}]}]}}}]}]}
        """;

    // The session as the battle server runs it: the rival's client is ready at once with a level-3 tower and plays a
    // Knight (660 health) at 12 s; the packets in `extra`; the server's result (a win of 30 trophies) at `end` s.
    static string Session(string extra = "", bool rivalReady = true, int end = 30) => Play.AnswersWith("RTSession.json", """
        {"packets": [READY
          {"after": 12, "from": "opponent", "opCode": 2, "data": {"1": 8, "2": 1, "3": 660, "4": [-8.0, -1.0, 0.0], "5": 1, "6": "6a1b2c3d4e5f60718293a4b5", "7": 1}},
          EXTRA
          {"after": END, "opCode": 7, "data": {"1": "1%3A0", "2": "{\"result\":{\"battleWin\":{\"userId\":1001,\"trophies\":30,\"crowns\":1,\"exp\":20,\"coins\":25,\"highestTrophies\":240,\"threeCrownWins\":2,\"wins\":7,\"chest\":null}}}"}}]}
        """.Replace("READY", rivalReady ? """{"after": 0, "from": "opponent", "opCode": 1, "data": {"1": 3, "2": 2400}},""" : "").Replace("EXTRA", extra).Replace("END", end.ToString()));

    static string RealTime(string commands, string answers)
    {
        File.WriteAllText(Path.Combine(answers, "MatchmakingRequest.json"), RealMatch);
        return Play.Host("wait 10;tap Arena_Button;wait 5;" + commands, Play.NewFolder(), answers);
    }

    [Fact]
    public void AnOpponentFoundStartsARealTimeBattleWhereEachStepComesBackFromTheServer()
    {
        // and a Shadow its Knight summons at 14 s
        var output = RealTime("drag Card0 -6 0;wait 3;screen;wait 8;screen;wait 20;screen;tap ResultOkButton;wait 3;screen", Session(
            """{"after": 14, "from": "opponent", "opCode": 5, "data": {"1": 400, "2": 24, "3": 1, "4": [-8.0, -1.0, 0.0], "5": 150, "6": "6a1b2c3d4e5f60718293a4b5"}},"""));
        var screens = Play.Screens(output);
        Assert.Contains("arena_match_success", output);
        // ready -> both connected -> the tower levels from the server
        Assert.Contains("SendData op 1 RELIABLE to [0] {1:2,2:2200}", output);
        Assert.Contains($"packet op 11 {{1:\"{Own}\"}}", output);
        Assert.Contains($"packet op 14 {{1:2,2:100,3:\"{Own}\",4:3,5:200,6:\"{Rival}\"", output);
        Assert.Contains("EnemyUIName: Rival", screens[1]);
        Assert.Contains("EnemyUILevel: 3", screens[1]);
        // the card goes out and spawns only when the server hands it back with its genID
        Assert.Matches($"SendData op 2 RELIABLE to \\[0\\] \\{{1:1,2:2,3:\\d+,.*6:\"{Own}\",7:\\d\\}}[\\s\\S]*?packet op 2 \\{{1:\"{Own}\",2:300,3:1,4:2,", output);
        Assert.Contains("Label: Swordsman", screens[1]);
        // the rival's Knight comes from the server, and the health it has left after a hit is the server's count
        Assert.Contains("Label: Knight", screens[2]);
        Assert.Contains($"packet op 5 {{1:400,2:500,3:24,4:1,5:(-8,-1,0),6:\"{Rival}\"}}", output);
        Assert.Contains("Label: Shadow", screens[2]);
        Assert.Matches("packet op 4 \\{1:400,2:55,3:0,4:\\([^)]*\\),5:605\\}", output);
        Assert.Matches("packet op 3 \\{1:\"" + Own + "\",2:100,", output);
        // the ping's echo and the time sync
        Assert.Matches("packet op 9 \\{1:(\\d+\\.?\\d*)\\}[\\s\\S]*?SendData op 9 RELIABLE to \\[0\\] \\{1:\\1\\}", output);
        Assert.Matches("packet op 10 \\{1:\\d", output);
        // the result comes in BATTLE_RESULT, and its trophies reach the menu
        Assert.Contains("TrophyReward: 30", screens[3]);
        Assert.Contains("[GameSparksRT] Disconnect", output);
        Assert.Contains(" Menu", screens[4]);
        Assert.Contains("ArenaPoint: 210", screens[4]);
    }

    [Fact]
    public void AnEmoteIsShownWhenTheServerRelaysIt()
    {
        var output = RealTime("tap ChatButton;tap Emote2;wait 1;screen", Session());
        Assert.Matches($"SendData op 8 RELIABLE to \\[0\\] \\{{1:1,2:2\\}}[\\s\\S]*?packet op 8 \\{{1:1,2:2,3:\"{Own}\"\\}}", output);
        Assert.Contains("BubbleText: ", Play.Screens(output)[1]);
    }

    [Fact]
    public void AfterThePauseTheServerSyncsAndWhenTheRivalLeavesThePlayerReportsItsUnits()
    {
        var output = RealTime("drag Card0 -6 0;wait 3;screen;pause 3;screen;wait 14;screen",
            Session("""{"after": 20, "opCode": 12, "data": {"1": "6a1b2c3d4e5f60718293a4b5"}},"""));
        var screens = Play.Screens(output);
        Assert.Contains("[GameSparksRT] connection lost", output);
        // back in front: connected again, the server's state of towers and units, and the battle clock caught up
        Assert.Matches($"packet op 15 \\{{2:1,3:100,4:2200,5:200,6:2400,7:1,8:300,9:1,10:2,11:\\d+,12:\\([^)]*\\),13:\"{Own}\"\\}}", output);
        Assert.Contains("arena_reconnect", output);
        int Clock(string screen) { var m = System.Text.RegularExpressions.Regex.Match(screen, @"TimeBattle: (\d):(\d\d)"); return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value); }
        Assert.InRange(Clock(screens[1]) - Clock(screens[2]), 3, 4);
        // the rival leaves: the player's program now reports the rival's units' attacks under the rival's id
        Assert.Contains($"packet op 12 {{1:\"{Rival}\"}}", output);
        var afterLeave = output.Substring(output.IndexOf("packet op 12"));
        Assert.Matches($"SendData op 3 RELIABLE to \\[0\\] \\{{1:(200|400),.*4:\"{Rival}\"\\}}", afterLeave);
    }

    [Fact]
    public void APauseLongerThanTheBattleTimeLeftEndsTheBattleOnReturn()
    {
        var output = RealTime("wait 176;screen;pause 6;wait 1;screen", Session(end: 300));
        var screens = Play.Screens(output);
        Assert.Matches("TimeBattle: 0:0[1-9]", screens[1]);
        Assert.Contains("TimeBattle: 0:00", screens[2]);
    }

    [Fact]
    public void APauseOverTheDoubleEnergyStartShowsItOnReturn()
    {
        var screens = Play.Screens(RealTime("wait 53;screen;pause 9;wait 1;screen", Session(end: 300)));
        Assert.Contains("TimeBattle: 2:0", screens[1]);
        Assert.DoesNotContain("DoubleEnergyText", screens[1]);
        Assert.Contains("DoubleEnergyText: x2 Energy", screens[2]);
    }

    [Fact]
    public void ARangedUnitAsksTheServerForAnAttackOnlyAfterTheLastOneCameBack()
    {
        // the Longbowman (28) in the deck's first slot, against the rival's Knight
        var answers = Play.AnswersWithLogin(login => login["battleDeck"]["deck"][0]["deck"][0]["id"] = 28);
        File.Copy(Path.Combine(Session(), "RTSession.json"), Path.Combine(answers, "RTSession.json"), true);
        var output = RealTime("drag Card0 -6 0;wait 28;screen", answers);
        Assert.Contains("Label: Longbowman", Play.Screens(output)[1]);
        // its requests (genID 300) and the server's echoes of them alternate
        var steps = System.Text.RegularExpressions.Regex.Matches(output, @"(SendData|packet) op 3 [^\n]*?(?:\{1:|,2:)300,").Select(m => m.Groups[1].Value);
        Assert.Contains("SendData", steps);
        Assert.DoesNotContain("SendData,SendData", string.Join(",", steps));
    }

    [Fact]
    public void ALatePingShowsTheNoConnectionOverlayOnceUntilThePingIsBack()
    {
        // the network holds the server's packets back 1.5 s from 5 s on
        var output = RealTime(string.Concat(Enumerable.Repeat("wait 0.5;screen;", 12)), Session("""{"after": 5, "lag": 1.5},"""));
        var screens = Play.Screens(output)[1..];
        Assert.Contains(screens, s => s.Contains("NoWifiTitle: No Connection"));
        Assert.All(screens, s => Assert.True(s.Split("NoWifiTitle").Length <= 2, "the overlay twice"));
        Assert.DoesNotContain("NoWifiTitle", screens[^1]);
        // while a reply is late one estimate runs, so the logged latency stays below 1000 ms
        Assert.All(System.Text.RegularExpressions.Regex.Matches(output, @"arena_high_latency .*latency_value=(\d+)"), m => Assert.InRange(int.Parse(m.Groups[1].Value), 1, 999));
    }

    [Fact]
    public void ARivalWhoNeverGetsReadyEndsTheBattleAfterFifteenSeconds()
    {
        var output = RealTime("wait 16;screen;tap buttonYes;wait 3;screen", Session(rivalReady: false));
        var screens = Play.Screens(output);
        Assert.DoesNotContain("packet op 14", output);
        Assert.Contains("messagePopup: Your opponent left the battle.", screens[1]);
        Assert.Contains(" Menu", screens[2]);
    }

    [Fact]
    public void TheSearchGivesUpAfterThirtySecondsAndSendsTheCancel()
    {
        var output = Play.Host("wait 10;tap Arena_Button;wait 28;screen;wait 2;screen", Play.NewFolder());
        var screens = output.Split("> scene:");
        Assert.Contains("estimateText: <size=16>Estimate time 28 sec</size>", screens[1]);
        Assert.DoesNotContain("searchText", screens[2]);
        Assert.Contains("arena_match_cancle arena_code=ARENA_0 user_trophies=180 elapsed_time_sec=30", output);
        Assert.Contains("\"action\":\"cancel\"", output);
    }

    [Fact]
    public void CancelStopsTheSearch()
    {
        var output = Play.Host("wait 10;tap Arena_Button;wait 5;tap ArenaCancel;wait 1;screen", Play.NewFolder());
        Assert.Contains("elapsed_time_sec=5", output);
        Assert.Contains("\"action\":\"cancel\"", output);
        Assert.DoesNotContain("searchText", output.Split("> scene:")[1]);
    }

    [Fact]
    public void AtTheTrophyLimitThePlayerIsWarnedAndOkStillSearches()
    {
        var answers = Play.AnswersWithLogin(login => login["userAssets"]["trophies"] = 1600);
        var output = Play.Host("wait 10;tap Arena_Button;screen;tap buttonYes;wait 1;screen", Play.NewFolder(), answers);
        var screens = Play.Screens(output);
        Assert.Contains("titlePopupText: Trophy Limit Reached", screens[1]);
        Assert.DoesNotContain("searchText", screens[1]);
        Assert.Contains("searchText: <size=28>Searching for opponent", screens[2]);
        Assert.Contains("\"skill\":1600}", output);
    }

    [Fact]
    public void FullChestSlotsWarnOnceBeforeTheSearch()
    {
        var answers = Play.AnswersWithLogin(login =>
        {
            var chests = login["chests"].AsArray();
            for (int order = 2; order <= 4; order++)
            {
                var chest = chests[0].DeepClone();
                chest["id"] = 600 + order;
                chest["order"] = order;
                chest["chestLocation"] = "CHEST_SLOT";
                chests.Add(chest);
            }
        });
        var output = Play.Host("wait 10;tap Arena_Button;screen;tap buttonYes;wait 1;screen", Play.NewFolder(), answers);
        var screens = output.Split("> scene:");
        Assert.Contains("titlePopupText: Chest Slots Full", screens[1]);
        // the search starts only after OK
        Assert.True(output.IndexOf("MatchmakingRequest {") > output.IndexOf("titlePopupText: Chest Slots Full"));
        Assert.Contains("searchText: <size=28>Searching for opponent", screens[2]);
    }
}
