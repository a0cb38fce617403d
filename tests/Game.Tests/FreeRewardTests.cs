using System;
using Xunit;

/// <summary>The free rewards as a player runs them from the menu's Free button: a chest, three videos, the cooldown.</summary>
public class FreeRewardTests
{

    [Fact]
    public void AChestThenCoinsGemsAndASecondChestEachAfterAVideoThenTheCollectedNotice()
    {
        // the shipped answers: each chest asked for is a Wood Chest of 30 coins; a video brings 100 coins or 10 gems
        var output = Play.Host("wait 10;tap Free_Button;tap itemChestFirst;wait 2;screen;tap OpenChestExit;tap itemChestCoin;wait 3;" +
            "tap itemChestGem;wait 3;tap itemChestSecond;wait 3;screen;tap OpenChestExit;tap FreeExit;tap Free_Button;screen", Play.NewFolder());
        var screens = Play.Screens(output);
        Assert.Contains("RequestOneChest {\"chestType\":\"WOOD\",\"currentArena\":0}", output);
        Assert.Contains("OpenChestCoin: x30", screens[1]);
        Assert.Contains("itemChestFirstText: <size=20>Next In:\n3h59m", screens[1]); // four hours from the first chest
        Assert.Contains("UpdateCurrency {\"coin\":100,\"gem\":0}", output);
        Assert.Contains("UpdateCurrency {\"coin\":0,\"gem\":10}", output);
        Assert.Contains("RequestOneChest {\"chestType\":\"SILVER\",\"currentArena\":0}", output);
        for (int state = 1; state <= 4; state++) Assert.Contains($",\"state\":{state}}}", output);
        Assert.Equal(3, output.Split("[Ads] show rewarded video").Length - 1);
        Assert.Contains("CoinText: 610", screens[2]); // 450 + 30 + 100 + 30
        Assert.Contains("GemText: 70", screens[2]);
        Assert.Contains("itemChestSecondText: <size=20>Collected</size>", screens[2]);
        Assert.Contains("All free rewards collected. Come back later!", screens[3]);
        Assert.DoesNotContain("FreeTitle", screens[3]);
    }

    [Fact]
    public void WhenTheFourHoursEndWhileThePanelIsOpenTheStepsStartOverAndTheChestCanBeTaken()
    {
        // the first chest was taken 4 hours less 25 seconds ago; the coin video is the step now
        var time = DateTimeOffset.UtcNow.AddHours(-4).AddSeconds(25).ToUnixTimeMilliseconds();
        var answers = Play.AnswersWithLogin(login => login["free_reward"] = System.Text.Json.Nodes.JsonNode.Parse($"{{\"time\":{time},\"state\":1}}"));
        var output = Play.Host("wait 10;tap Free_Button;screen;wait 25;screen;tap itemChestFirst;wait 2", Play.NewFolder(), answers);
        var screens = Play.Screens(output);
        Assert.Matches(@"itemChestFirstText: <size=20>Next In:\n\d+s", screens[1]);
        Assert.DoesNotContain("itemChestCoinText", screens[1]);
        Assert.Contains("UpdateFreeReward {\"time\":0,\"state\":0}", output);
        Assert.Contains("itemChestFirstText: FREE", screens[2]);
        Assert.Contains("itemChestCoinText: Collect free chest to unlock", screens[2]);
        Assert.Contains("RequestOneChest {\"chestType\":\"WOOD\"", output);
    }

    [Fact]
    public void AVideoClosedBeforeItsEndGrantsNothingAndTheNextOneGrantsOnce()
    {
        var output = Play.Host("wait 10;tap Free_Button;tap itemChestFirst;wait 2;tap OpenChestExit;tap itemChestCoin;wait 3;screen;tap itemChestCoin;wait 3;screen",
            Play.NewFolder(), null, ("GAME_ADS_UNREWARDED", "1"));
        var screens = Play.Screens(output);
        Assert.Contains("CoinText: 480", screens[1]); // 450 + the 30-coin chest, nothing for the closed video
        Assert.Contains("CoinText: 580", screens[2]);
        Assert.Single(output.Split('\n'), line => line.Contains("UpdateCurrency {\"coin\":100"));
    }
}
