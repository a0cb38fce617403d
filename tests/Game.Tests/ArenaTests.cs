using System.IO;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The arena from the Menu's Arena button: the search, its give-up and cancel, the full-slot warning, a bot battle.</summary>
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
