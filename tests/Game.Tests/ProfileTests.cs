/*
 * Tests in this process how a login payload is stored and how static data is read.
 * Play.ReceiveLogin resets the world, empties the profile store, adds a Gamemanager and hands the
 * payload to UserDatabaseController, whose getters the asserts read.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The rules the start rests on: storing the login payload and reading the static data.</summary>
public class ProfileTests
{
    static void Receive(JsonNode login) => Play.ReceiveLogin(login);

    /// <summary>
    /// Clones the shipped first chest once per location, with ids 900, 901 and so on, and sets the
    /// packed slot index.
    /// </summary>
    static JsonNode LoginWithChests(int slotIndex, params string[] locations)
    {
        var login = Play.Login();
        var template = login["chests"][0];
        var chests = new JsonArray();
        for (int i = 0; i < locations.Length; i++)
        {
            var chest = template.DeepClone();
            chest["id"] = 900 + i;
            chest["chestLocation"] = locations[i];
            chests.Add(chest);
        }
        login["chests"] = chests;
        login["userAssets"]["chestSlotIndex"] = slotIndex;
        return login;
    }

    /// <summary>
    /// One entry per slot; an empty slot gives null.
    /// </summary>
    static int?[] SlotIds() => UserDatabaseController.GetAllChestSlot().Select(c => c?.id).ToArray();

    [Fact]
    public void ChestsTakeTheSlotsThePackedIndexNames()
    {
        Receive(LoginWithChests(2010, "CHEST_SLOT", "CHEST_SLOT"));
        Assert.Equal(new int?[] { 901, null, 900, null }, SlotIds());
    }

    [Fact]
    public void ChestsWithoutAnIndexTakeTheFirstEmptySlotsAndCrownChestsStayApart()
    {
        // Index 0 names no slot, so the slot chests fill slots 0 and 1 in order and crown chest
        // 900 becomes the victory chest.
        Receive(LoginWithChests(0, "CHEST_CROWN", "CHEST_SLOT", "CHEST_SLOT"));
        Assert.Equal(new int?[] { 901, 902, null, null }, SlotIds());
        Assert.Equal(900, UserDatabaseController.GetVictoryChest().id);
    }

    [Fact]
    public void AFifthChestFindsNoSlot()
    {
        // Four slots take 900 to 903; chest 904 is left out.
        Receive(LoginWithChests(0, "CHEST_SLOT", "CHEST_SLOT", "CHEST_SLOT", "CHEST_SLOT", "CHEST_SLOT"));
        Assert.Equal(new int?[] { 900, 901, 902, 903 }, SlotIds());
        Assert.True(UserDatabaseController.IsFullChest());
    }

    [Fact]
    public void ANullShopAsksTheServerForTheShop()
    {
        var login = Play.Login();
        login["shop"] = null;
        // Step runs one loop turn inside the capture, so a request made on that turn is printed
        // there too.
        var output = Play.Printed(() => { Receive(login); EngineLoop.Step(); });
        Assert.Contains("LogEventRequest GetAllShop", output);
    }

    [Fact]
    public void StaticDataIsReadByKeyNumberNotByPlace()
    {
        Play.NewWorld();
        new GameObject("Gamemanager").AddComponent<Gamemanager>();
        var data = JsonNode.Parse(File.ReadAllText(Path.Combine(Play.Answers, "game-data.json")));
        var levels = data["castle"]["level_data"].AsObject();
        var reversed = new JsonObject();
        // Each entry is removed before being re-added because a JSON node can have only one
        // parent.
        foreach (var level in levels.Reverse().ToList()) { levels.Remove(level.Key); reversed[level.Key] = level.Value; }
        data["castle"]["level_data"] = reversed;
        PlayerPrefs.SetInt("tutorial_complete", 1);
        Config.data = data.ToJsonString();
        Config.ReadDatabase();
        Assert.True(EngineLoop.RunUntil(() => StaticDatagame.InitDataDone, 10));
        var towers = Singleton<Gamemanager>.Instance.DataTowers;
        // Towers are indexed by the number in the key, so level_1 sits at index 1 though it now
        // comes last.
        Assert.Equal((int)reversed["level_1"]["health"], (int)towers[1].health);
        Assert.Equal((int)reversed["level_13"]["health"], (int)towers[13].health);
    }
}
