/*
 * Runs the campaign through the host with scripted taps and a login answer whose map level sets
 * how far the player has got, then reads the printed screens and the logged events. Splitting the
 * output on the "> scene:" marker puts the text before the first screen dump at index 0, so the
 * first screen is index 1. The last test skips the host and loads the shipped game data straight
 * into a Gamemanager to check every level the menu prefab offers.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The campaign as a player runs it: chapters, the region map, a level, the preparation screen, Fight.</summary>
public class CampaignTests
{
    /// <summary>
    /// Only the login's map level changes. With 3, Level3 can be fought, Level1 counts as already
    /// cleared and Level4 is locked.
    /// </summary>
    static string Answers(int mapLevel) => Play.AnswersWithLogin(login => login["userAssets"]["mapLevel"] = mapLevel);

    const string ToMap = "wait 10;tap Chapter_Button;tap Chapter0;";

    [Fact]
    public void PickingTheLevelToFightShowsBothDecksAndFightLoadsTheBattle()
    {
        var output = Play.Host(ToMap + "tap Level3;screen;tap FightButton;wait 2;screen", Play.NewFolder(), Answers(3));
        Assert.Contains("campaign_start level_name=level_3", output);
        // the player's deck (card 1 at level 2 first) and the level's five enemy cards
        Assert.Contains("PrepCard0LevelEnemyText: Level 2", output);
        Assert.Contains("PrepCard5LevelEnemyText: Level 1", output);
        Assert.Contains("PrepEnemyCard4LevelEnemyText: Level 1", output);
        Assert.DoesNotContain("PrepEnemyCard5", output);
        Assert.Contains("> scene: Gameplay", output);
    }

    [Fact]
    public void AChapterOpensOnlyOnceTheMapLevelIsPastItsStart()
    {
        // map 25: chapter 1 (maps 21-40) is open at its range 21-30, chapter 2 is locked
        var output = Play.Host("wait 10;tap Chapter_Button;tap Chapter2;screen;tap Chapter1;screen", Play.NewFolder(), Answers(25));
        var screens = output.Split("> scene:");
        Assert.DoesNotContain("NameOfMap", screens[1]);
        Assert.Contains("NameOfMap: Castle 2", screens[2]);
        Assert.Contains("Level21, ", screens[2]);
        Assert.Contains("RegionBack", screens[2]);
        Assert.DoesNotContain("RegionNext", screens[2]);
    }

    [Fact]
    public void ALevelPastTheMapLevelIsLockedAndAClearedOneWarnsThatItGivesNoChest()
    {
        // Level4 is past map level 3, so its screen has no FightButton. Level1 is cleared, so
        // Fight first shows the no-chest popup over the menu, and only buttonYes loads the battle.
        var output = Play.Host(ToMap + "tap Level4;screen;tap Level1;tap FightButton;screen;tap buttonYes;wait 2;screen", Play.NewFolder(), Answers(3));
        var screens = output.Split("> scene:");
        Assert.DoesNotContain("FightButton", screens[1]);
        Assert.Contains("messagePopup: You have already cleared this level, so it will not give you a chest.", screens[2]);
        Assert.StartsWith(" Menu", screens[2]);
        Assert.StartsWith(" Gameplay", screens[3]);
    }

    [Fact]
    public void WithEveryChestSlotFullFightWarnsOnce()
    {
        // Four copies of the login's first chest, with ids 900 to 903, take the place of the
        // login's chests.
        var answers = Play.AnswersWithLogin(login =>
        {
            var chests = new JsonArray();
            for (int i = 0; i < 4; i++)
            {
                var chest = login["chests"][0].DeepClone();
                chest["id"] = 900 + i;
                chests.Add(chest);
            }
            login["chests"] = chests;
            login["userAssets"]["chestSlotIndex"] = 0;
        });
        var data = Play.NewFolder();
        // buttonNo dismisses the warning, and the second Fight goes straight to Gameplay without
        // another popup.
        var first = Play.Host(ToMap + "tap Level3;tap FightButton;screen;tap buttonNo;tap FightButton;wait 2;screen", data, answers);
        var screens = first.Split("> scene:");
        Assert.Contains("messagePopup: All chest slots are full, so this battle will not give you a chest.", screens[1]);
        Assert.StartsWith(" Gameplay", screens[2]);
    }

    [Fact]
    public void EveryLevelTheMapOffersHasItsRowWithItsCastleLevelAndItsEnemyCards()
    {
        Play.NewWorld();
        var game = new GameObject("Gamemanager").AddComponent<Gamemanager>();
        PlayerPrefs.SetInt("tutorial_complete", 1);
        // Parses the data without the host, so the wait on InitDataDone is what shows that the
        // parse has finished.
        Config.data = File.ReadAllText(Path.Combine(Play.Answers, "game-data.json"));
        Config.ReadDatabase();
        Assert.True(EngineLoop.RunUntil(() => StaticDatagame.InitDataDone, 10));
        // The greedy .* captures the last "Level": number on each line that names MapLevel. The
        // menu prefab is expected to hold exactly 100 such lines.
        var levels = Regex.Matches(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scenes", "MenuPrefabs.json")), @"""MapLevel"".*""Level"": (\d+)");
        Assert.Equal(100, levels.Count);
        foreach (Match level in levels)
        {
            var row = game.DataCampaign[int.Parse(level.Groups[1].Value)];
            Assert.True(game.DataTowers.ContainsKey(row.castleLevelId));
            // Card levels start at 1, so a turn at level 2 needs at least two entries in that
            // card's level list.
            foreach (var turn in row.mapLevelTurns) Assert.True(game.EnemyDataFollowLevels[turn.characterId].Count >= turn.characterLevel);
        }
    }
}
