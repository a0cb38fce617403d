/*
 * Quest tests run the host on answers with a changed login or quest answer, or store a login in
 * this process and call UserDatabaseController.UpdateQuest directly. Quest builds one quest in the
 * login's JSON shape, always in PROGRESS.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The quests as a player runs them from the menu's Quest button, and the rules of their progress.</summary>
public class QuestTests
{

    [Fact]
    public void OpeningAChestAdvancesTheOpenChestQuestsNotYetFullAndShowsTheNoticeAndTheBadge()
    {
        // Chest 0 is ready to open; only quest 22 is an unfilled OPEN_CHESTS quest, as 21 is
        // already 3/3 and the others count other things.
        var answers = Play.AnswersWithLogin(login =>
        {
            login["chests"][0]["chestStatus"] = "OPEN";
            login["quest"] = new JsonArray(Quest(11, "CHEST", "CROWN_COLLECTION", 4, 10), Quest(21, "DAILY", "OPEN_CHESTS", 3, 3),
                Quest(12, "DAILY", "BATTLE_WINNER", 1, 3), Quest(22, "DAILY", "OPEN_CHESTS", 1, 2));
        });
        // The update's answer hands back quest 22 at 2/2, which the notice then shows.
        File.WriteAllText(Path.Combine(answers, "LogEventRequest_UpdateQuestById.json"),
            "{\"scriptData\":{\"quest\":" + Quest(22, "DAILY", "OPEN_CHESTS", 2, 2).ToJsonString() + ",\"id\":22}}");
        var output = Play.Host("wait 10;tap Slot0;wait 1;screen;tap OpenChestExit;wait 3;tap Quest_Button;screen", Play.NewFolder(), answers);
        var screens = Play.Screens(output);
        // The client sends the amount added, 1 for one chest, not the new total.
        Assert.Contains("UpdateQuestById {\"id\":22,\"value\":1}", output);
        Assert.DoesNotContain("\"id\":21,", output);
        Assert.Contains("QuestNoticeTitle: Open 2 chests\n>   text: QuestNoticeProgress: 2/2\n>   text: QuestNoticeComplete: Complete!", screens[1]);
        Assert.Contains("PointAmount: 2", screens[1]); // the quest button's badge: two quests done
        Assert.Contains("Title: Open 3 chests\n>   text: Progress: 3/3", screens[2]);
        Assert.Contains("Title: Open 2 chests\n>   text: Progress: 2/2", screens[2]);
    }

    [Fact]
    public void AReplacedQuestAndAClaimedOneChangeTheListAndTheProfileAsTheServerAnswers()
    {
        // the shipped answers: quest 11 gives way to "Open 3 chests" for 10 gems; claiming quest 14 brings 100 coins
        var output = Play.Host("wait 10;tap Quest_Button;tap ReplaceButton;tap ReplaceYes;wait 2;screen;tap RewardButton;wait 2;screen", Play.NewFolder());
        var screens = Play.Screens(output);
        Assert.Contains("ReplaceQuest {\"id\":11}", output);
        // Replacing costs 10 gems: 60 becomes 50.
        Assert.Contains("GemText: 50", screens[1]);
        Assert.Contains("Title: Open 3 chests\n>   text: Progress: 0/3", screens[1]);
        Assert.DoesNotContain("Collect 10 crowns", screens[1]);
        Assert.Contains("QuestReward {\"id\":14}", output);
        // Claiming adds 100 coins: 450 becomes 550, and the claimed quest leaves the list.
        Assert.Contains("CoinText: 550", screens[2]);
        Assert.DoesNotContain("Play 2 battles", screens[2]);
        Assert.DoesNotContain("RewardButton", screens[2]);
    }

    static JsonNode Quest(int id, string type, string name, int current, int max) => JsonNode.Parse(
        $"{{\"id\":{id},\"questType\":\"{type}\",\"questName\":\"{name}\",\"currentNumbers\":{current},\"maxNumbers\":{max},\"questStatus\":\"PROGRESS\"}}");

    [Fact]
    public void ProgressIsCappedReportedAndAFullQuestDoesNotStopTheOthers()
    {
        var login = Play.Login();
        // Quest 21 is full, 22 has room for 3, and 23 is a CHEST quest one short of 10.
        login["quest"] = new JsonArray(Quest(21, "DAILY", "LET_BATTLE", 2, 2), Quest(22, "DAILY", "LET_BATTLE", 0, 3), Quest(23, "CHEST", "LET_BATTLE", 9, 10));
        Play.ReceiveLogin(login);

        // Adding 5 caps 22 at 3 and 23 at 10; Step lets the resulting requests print inside the
        // capture.
        var sent = Play.Printed(() => { UserDatabaseController.UpdateQuest(QUEST_TYPE.LET_BATTLE, 5); UnityEngine.EngineLoop.Step(); });

        var quests = UserDatabaseController.GetUserQuest();
        // Daily quests are kept in Quests, CHEST quests apart in QuestChest.
        Assert.Equal(new[] { 2, 3 }, quests.Quests.Select(q => q.currentNumbers).ToArray());
        Assert.Equal(10, quests.QuestChest.Single().currentNumbers);
        Assert.Contains("UpdateQuestById {\"id\":22,\"value\":5}", sent);
        // Each quest that moved reports the raw 5, not its capped value; full quest 21 sends
        // nothing.
        Assert.Contains("UpdateQuestById {\"id\":23,\"value\":5}", sent);
        Assert.DoesNotContain("\"id\":21", sent);
    }
}
