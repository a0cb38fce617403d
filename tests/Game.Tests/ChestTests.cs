/*
 * Sets up chest slots through a changed login answer and a canned UpdateChestStatus reply, runs
 * the host from the menu, and checks slot texts, popups and the UpdateChestStatus and
 * UpdatePositionChest requests. Chest builds one chest as JSON, Time turns an age in seconds into
 * a timeOpen stamp, and Changed wraps a chest in the server's reply. The last test calls
 * UserDatabaseController directly to follow which slots chests land in and which position values
 * are sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The chest slots as a player runs them from the menu: states, countdowns, the info popup, opening, the crown chest; and where chests go.</summary>
public class ChestTests
{

    /// <summary>
    /// The stamp is UTC with milliseconds and a Z suffix. For example, Time(3600) stamps a timer
    /// started one hour ago.
    /// </summary>
    static string Time(double secondsAgo) => DateTime.UtcNow.AddSeconds(-secondsAgo).ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

    /// <summary>
    /// cards is embedded through JsonValue.Create, so the chest holds it as a JSON string, not as
    /// an array. The defaults are an empty timeOpen and a CHEST_SLOT location.
    /// </summary>
    static JsonNode Chest(int id, string status, string type, int coins, string cards, string timeOpen = "", string location = "CHEST_SLOT") => JsonNode.Parse(
        $"{{\"id\":{id},\"userId\":1001,\"chestStatus\":\"{status}\",\"arena\":\"ARENA_0\",\"coins\":{coins},\"gems\":0,\"cards\":{JsonValue.Create(cards).ToJsonString()}," +
        $"\"timeOpen\":\"{timeOpen}\",\"order\":0,\"chestLocation\":\"{location}\",\"chestType\":\"{type}\"}}");

    /// <summary>The answer to UpdateChestStatus: the chest as the server changed it.</summary>
    static string Changed(JsonNode chest, string status) =>
        $"{{\"scriptData\":{{\"chest\":{chest.ToJsonString()},\"status\":\"{status}\",\"data\":{{\"timeCrownDailyActive\":0,\"timeCrownFinish\":\"\",\"chest\":[]}}}}}}";

    /// <summary>
    /// Writes the canned reply into the answers folder under the UpdateChestStatus request's file
    /// name, next to the changed login.
    /// </summary>
    static string Answers(Action<JsonNode> login, string changed)
    {
        var answers = Play.AnswersWithLogin(login);
        File.WriteAllText(Path.Combine(answers, "LogEventRequest_UpdateChestStatus.json"), changed);
        return answers;
    }

    [Fact]
    public void TheSlotsShowEachStateAndOpeningAnOpenChestGivesItsCardsAndCoins()
    {
        var wood = Chest(504, "WAIT", "WOOD", 20, "[{\"id\":1,\"number\":4},{\"id\":8,\"number\":2}]", Time(10)); // 2 s to unlock: already passed
        var answers = Answers(login =>
        {
            login["chests"] = new JsonArray(Chest(501, "QUEUE", "SILVER", 60, "[{\"id\":2,\"number\":6}]"),
                Chest(503, "WAIT", "GOLD", 200, "[{\"id\":4,\"number\":20}]", Time(3600)), wood.DeepClone(),
                Chest(505, "OPEN", "RARE", 120, "[{\"id\":5,\"number\":6}]"));
            // Each digit names the chest in one slot, with 0 for an empty slot. Here 1234 puts a
            // chest in each of the four slots, in list order.
            login["userAssets"]["chestSlotIndex"] = 1234;
        }, Changed(wood.DeepClone(), "OPEN"));
        var output = Play.Host("wait 10;screen;tap Slot2;wait 2;screen;tap OpenChestExit;tap CardUpgrade_Button;screen", Play.NewFolder(), answers);
        var screens = Play.Screens(output);
        Assert.Contains("Slot0State: Tap to unlock\n3h00m", screens[1]);
        Assert.Contains("Slot1State: Unlocking\n>   text: Slot1CountTime: 6h59m\n>   text: Slot1Value: 42", screens[1]); // 8 h less 1 h; a gem per 10 minutes
        Assert.Contains("Slot2State: Open!", screens[1]);
        Assert.Contains("Slot3State: Open!", screens[1]);
        Assert.Contains("UpdateChestStatus {\"id\":504,\"chestStatus\":\"OPEN\"}", output);
        Assert.Contains("CountCard: x4\n>   text: CountCard: x2\n>   text: OpenChestCoin: x20", screens[2]);
        Assert.Contains("CoinText: 470", screens[2]);
        Assert.DoesNotContain("Slot2", screens[2]);
        // After the opening, slot 2's digit is 0, and slot 3 still holds the rare chest.
        Assert.Contains("UpdatePositionChest {\"value\":1203}", output); // the emptied slot keeps its place
        Assert.Contains("DeckCard0CardDetailText: 11/4", screens[3]);   // card 1: 7 + 4
    }

    [Fact]
    public void AnUnlockingChestCountsDownEverySecondAndOpensAtZero()
    {
        // The chest's timer started 40 s short of three hours ago, so it runs out during the final
        // wait 40.
        var answers = Play.AnswersWithLogin(login => login["chests"][0] = Chest(501, "WAIT", "SILVER", 60, "[]", Time(3 * 3600 - 40)));
        var screens = Play.Screens(Play.Host("wait 10;screen;wait 5;screen;wait 40;screen", Play.NewFolder(), answers));
        int Seconds(string screen) => int.Parse(Regex.Match(screen, @"Slot0CountTime: (\d+)s").Groups[1].Value);
        // Taking the difference of two readings makes the check independent of how long startup
        // took before the first screen.
        Assert.Equal(5, Seconds(screens[1]) - Seconds(screens[2]));
        // With only seconds left, opening still costs one gem.
        Assert.Contains("Slot0Value: 1", screens[1]);
        Assert.Contains("Slot0State: Open!", screens[3]);
        Assert.DoesNotContain("Slot0CountTime", screens[3]);
    }

    [Fact]
    public void AQueuedChestsPopupStartsItsUnlockWhenNoneIsUnlockingElseOffersToOpenItForGems()
    {
        // The reply turns chest 501 into WAIT with a timer started now. The slot then counts down
        // from just under three hours.
        var unlocked = Play.AnswersWith("LogEventRequest_UpdateChestStatus.json", Changed(Chest(501, "WAIT", "SILVER", 60, "[]", Time(0)), "WAIT"));
        var output = Play.Host("wait 10;tap Slot0;screen;tap ChestInfoUnlock;wait 1;screen", Play.NewFolder(), unlocked);
        var screens = Play.Screens(output);
        Assert.Contains("ChestInfoCoins: 60\n>   text: ChestInfoCards: 15\n>   text: ChestInfoTime: 3h00m\n>   text: ChestInfoUnlockText: Start Unlock", screens[1]);
        Assert.Contains("UpdateChestStatus {\"id\":501,\"chestStatus\":\"WAIT\"}", output);
        Assert.Contains("Slot0State: Unlocking\n>   text: Slot0CountTime: 2h59m", screens[2]);

        // Chest 503 is already unlocking, so the queued chest's popup offers Open Now for gems
        // instead of Start Unlock.
        var answers = Play.AnswersWithLogin(login => login["chests"] = new JsonArray(Chest(501, "QUEUE", "SILVER", 60, "[]"),
            Chest(503, "WAIT", "GOLD", 200, "[]", Time(0))));
        var paid = Play.Screens(Play.Host("wait 10;tap Slot0;screen;tap ChestInfoOpenNow;wait 3;screen", Play.NewFolder(), answers));
        Assert.Contains("ChestInfoOpenNowText: Open Now\n>   text: ChestInfoGems: 18", paid[1]); // 3 h at a gem per 10 minutes
        Assert.Contains("OpenChestCoin: x60", paid[2]);
        Assert.Contains("GemText: 42", paid[2]);
    }

    [Fact]
    public void TheCrownChestOpensWithTenCrownsAndTheOpeningTakesTheCrowns()
    {
        // A crown chest sits in CHEST_CROWN, not in a slot.
        var crown = Chest(502, "QUEUE", "GOLD", 200, "[{\"id\":4,\"number\":20}]", "", "CHEST_CROWN");
        var answers = Answers(login => login["userAssets"]["crowns"] = 12, Changed(crown, "OPEN"));
        var output = Play.Host("wait 10;screen;tap VictoryChest;wait 3;screen", Play.NewFolder(), answers);
        var screens = Play.Screens(output);
        // With 12 crowns the text caps at 10/10, which is enough to open the chest.
        Assert.Contains("CrownText: 10/10", screens[1]);
        Assert.Contains("UpdateChestStatus {\"id\":502,\"chestStatus\":\"OPEN\"}", output);
        Assert.Contains("OpenChestCoin: x200", screens[2]);
        Assert.Contains("CrownText: 0/10", screens[2]);
    }

    [Fact]
    public void AnOpenedSlotStaysEmptyANewChestTakesTheFirstEmptySlotAndEachChangeSendsTheOrder()
    {
        var login = Play.Login();
        login["chests"] = new JsonArray(Chest(901, "QUEUE", "SILVER", 0, "[]"), Chest(902, "QUEUE", "SILVER", 0, "[]"), Chest(903, "QUEUE", "SILVER", 0, "[]"));
        login["userAssets"]["chestSlotIndex"] = 3120; // the third chest in slot 0, the first in slot 1, the second in slot 2
        Play.ReceiveLogin(login);
        // Reads the four slots as chest ids, with null for an empty slot.
        int?[] Slots() => UserDatabaseController.GetAllChestSlot().Select(c => c?.id).ToArray();
        Assert.Equal(new int?[] { 903, 901, 902, null }, Slots());

        var sent = Play.Printed(() =>
        {
            // Removing 901 empties slot 1. Chest 904 then takes that first empty slot, and 905
            // takes slot 3, giving 903, 904, 902, 905.
            UserDatabaseController.RemoveChestSlot(901);
            UserDatabaseController.UpdateChest(UserDatabaseController.GetChestFromJSON(Chest(904, "QUEUE", "WOOD", 0, "[]").ToJsonString()));
            UserDatabaseController.UpdateChest(UserDatabaseController.GetChestFromJSON(Chest(905, "QUEUE", "WOOD", 0, "[]").ToJsonString()));
            EngineLoop.Step();
        });
        Assert.Equal(new int?[] { 903, 904, 902, 905 }, Slots());
        // One value is expected for each of the three changes, in the same four-digit form as
        // chestSlotIndex.
        Assert.Contains("UpdatePositionChest {\"value\":1020}", sent);
        Assert.Contains("UpdatePositionChest {\"value\":1230}", sent);
        Assert.Contains("UpdatePositionChest {\"value\":1234}", sent);
    }
}
