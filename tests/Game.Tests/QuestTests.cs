using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The rules of quest progress.</summary>
public class QuestTests
{
    static JsonNode Quest(int id, string type, string name, int current, int max) => JsonNode.Parse(
        $"{{\"id\":{id},\"questType\":\"{type}\",\"questName\":\"{name}\",\"currentNumbers\":{current},\"maxNumbers\":{max},\"questStatus\":\"PROGRESS\"}}");

    [Fact]
    public void ProgressIsCappedReportedAndAFullQuestDoesNotStopTheOthers()
    {
        var login = Play.Login();
        login["quest"] = new JsonArray(Quest(21, "DAILY", "LET_BATTLE", 2, 2), Quest(22, "DAILY", "LET_BATTLE", 0, 3), Quest(23, "CHEST", "LET_BATTLE", 9, 10));
        Play.ReceiveLogin(login);

        var sent = Play.Printed(() => { UserDatabaseController.UpdateQuest(QUEST_TYPE.LET_BATTLE, 5); UnityEngine.EngineLoop.Step(); });

        var quests = UserDatabaseController.GetUserQuest();
        Assert.Equal(new[] { 2, 3 }, quests.Quests.Select(q => q.currentNumbers).ToArray());
        Assert.Equal(10, quests.QuestChest.Single().currentNumbers);
        Assert.Contains("UpdateQuestById {\"id\":22,\"value\":5}", sent);
        Assert.Contains("UpdateQuestById {\"id\":23,\"value\":5}", sent);
        Assert.DoesNotContain("\"id\":21", sent);
    }
}
