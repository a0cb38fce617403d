/*
 * Drives the menu through Play.Host, which runs the host on the semicolon-separated commands and
 * returns all it printed. Play.Screens splits that output at each screen command, so screens[n]
 * holds what the n-th screen printed and everything after it. Tests that check what persists run
 * the host twice on one data folder. The name check runs in this process on a world reset by
 * Play.NewWorld.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The menu as a player runs it from the start: top bar, buttons, settings, ranks, castle view, sound.</summary>
public class MenuTests
{

    [Fact]
    public void ExperienceReachingTheNextLevelShowsTheLevelUpPopupAndOkAppliesIt()
    {
        // With 60 experience at login, the level-up popup is up by the first screen; screens[2],
        // after OK, shows level 3 with 10 of 100 experience.
        var answers = Play.AnswersWithLogin(login => login["userAssets"]["exp"] = 60);
        var screens = Play.Screens(Play.Host("wait 10;screen;tap OkButton;wait 2;screen", Play.NewFolder(), answers));
        Assert.Contains("LevelText: 3", screens[1]);
        Assert.Contains("HealthAddText: +200", screens[1]);
        Assert.Contains("LevelProfile: 3", screens[2]);
        Assert.Contains("ExpDetail: 10 / 100", screens[2]);
    }

    [Fact]
    public void TrophiesPastTheNextArenaOpenTheCastleViewOnTheNewArena()
    {
        // 450 trophies reach the 400+ of Arena 2, so the castle view is already open at the first
        // screen; ArenaPoint is read after CastleExit closes it.
        var answers = Play.AnswersWithLogin(login => login["userAssets"]["trophies"] = 450);
        var screens = Play.Screens(Play.Host("wait 10;screen;tap CastleExit;screen", Play.NewFolder(), answers));
        Assert.Contains("CastleTitle: Arena 2", screens[1]);
        Assert.Contains("CastleCellTrophy: 400+", screens[1]);
        Assert.Contains("ArenaRibbon: Arena 2", screens[1]);
        Assert.Contains("ArenaPoint: 450", screens[2]);
    }

    [Fact]
    public void TheIslandOpensTheCastleViewWithTheArenaItsTrophiesAndItsUnlockCards()
    {
        var screen = Play.Screens(Play.Host("wait 10;tap Island;wait 1;screen", Play.NewFolder()))[1];
        Assert.Contains("CastleTitle: Arena 1", screen);
        Assert.Contains("CastleCellTrophy: 0+", screen);
        Assert.Equal(10, screen.Split("DropShadownEnergyEnemyText").Length); // the nine cards of "1-2-4-5-6-8-11-17-22"
        Assert.DoesNotContain("NameProfile", screen);
    }

    [Fact]
    public void ClanSaysComingSoonAndADragOnAButtonIsNoTap()
    {
        // The drag ends 5 by 5 away from where it started and opens nothing; the later tap does,
        // and SettingExit closes settings before Clan is tapped.
        var screens = Play.Screens(Play.Host("wait 10;drag Setting_Button 5 5;screen;tap Setting_Button;screen;tap SettingExit;tap Clan_Button;screen", Play.NewFolder()));
        Assert.DoesNotContain("SettingTitle", screens[1]);
        Assert.Contains("SettingTitle: Settings", screens[2]);
        Assert.Contains("messagePopup: Coming soon!", screens[3]);
    }

    [Fact]
    public void RanksShowTheGlobalAndTheCountryListAndTappingAPlayerShowsTheirProfile()
    {
        var output = Play.Host("wait 10;tap Rank_Button;wait 1;screen;tap LocalButton;wait 1;screen;tap RankPlayer(Clone);wait 1;screen", Play.NewFolder());
        var screens = Play.Screens(output);
        Assert.Contains("NameText: Aria", screens[1]);
        Assert.Contains("GetRankPlayerLocal {\"page\":0,\"country\":\"US\"}", output);
        Assert.Contains("NameText: Player", screens[2]);
        Assert.DoesNotContain("Aria", screens[2]);
        Assert.Contains("UserName: Aria", screens[3]);
        Assert.Contains("Trophy: 2450", screens[3]);
        Assert.Contains("ArenaName: Arena 2", screens[3]);
        Assert.Contains("ProfileCard5LevelEnemyText: Level 4", screens[3]);
    }

    [Fact]
    public void TheLanguagePopupSetsTheLanguageAndCloses()
    {
        var data = Play.NewFolder();
        // ItemLanguage(Clone) is the first language row; the choice is written to playerprefs.json
        // in the data folder.
        var screens = Play.Screens(Play.Host("wait 10;tap Setting_Button;tap LanguageButton;screen;tap ItemLanguage(Clone);tap LanguageClose;wait 1;screen", data));
        Assert.Contains("Name: English", screens[1]);
        Assert.DoesNotContain("LanguageTitle", screens[2]);
        Assert.Contains("\"Language\": 1", File.ReadAllText(Path.Combine(data, "playerprefs.json")));
    }

    [Fact]
    public void ANameMustBeFilledAndUseOnlyLettersDigitsAndDashColonUnderscore()
    {
        Play.NewWorld();
        // A user with id 1001 is put in the private static userDatabase by reflection, so no login
        // has to run; it comes after NewWorld, which resets the world.
        typeof(UserDatabaseController).GetField("userDatabase", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
            .SetValue(null, new UserDatabase { User = new User { id = 1001 } });
        // The form is built by hand with no scene, its input and label assigned before Click is
        // called.
        var form = new GameObject("InputName").AddComponent<InputName>();
        form.input = new GameObject("Input").AddComponent<TMP_InputField>();
        form.label = new GameObject("Label").AddComponent<TextMeshProUGUI>();
        // Types a name, clicks, and returns the label: the error message, or empty for a name that
        // passes.
        string Check(string name)
        {
            form.input.text = name;
            form.Click();
            return form.label.text;
        }
        // Spaces alone count as empty; a non-ASCII letter and a dot each fail the character rule.
        Assert.Equal("Display name must be filled", Check("   "));
        Assert.Equal("Display name from a-z,0-9 and :-_", Check("Zoë"));
        Assert.Equal("Display name from a-z,0-9 and :-_", Check("a.b"));
        // An accepted name prints UpdateDisplayName to Console.Out, so the console is captured
        // around that check and restored in finally even if it fails.
        var sent = new StringWriter();
        var console = Console.Out;
        Console.SetOut(sent);
        try { Assert.Equal("", Check("Red Fox_2:x-y")); }
        finally { Console.SetOut(console); }
        Assert.Contains("UpdateDisplayName {\"displayName\":\"Red Fox_2:x-y\"}", sent.ToString());
    }

    // the rate panel opens in the arena with id 2 after three wins in a row; the stars' index (0-4) is the rating
    [Fact]
    public void TheRatePanelTakesAStarAndAHighRatingOpensTheStoreALowOneTheFeedback()
    {
        var answers = Play.AnswersWithLogin(login => { login["userAssets"]["currentArena"] = 1; login["userAssets"]["trophies"] = 450; });
        // Overwrites playerprefs.json with a three-win streak before each run, then taps the star
        // and RateButton and runs the extra commands.
        string Rate(string star, string data, string then = "")
        {
            File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"count_battle_win_continous\": 3}");
            return Play.Host($"wait 10;tap {star};tap RateButton;wait 1;screen" + then, data, answers);
        }
        var data = Play.NewFolder();
        var high = Rate("Star3", data);
        Assert.Contains("review_rate arena_code=ARENA_1 user_id=1001 rate_value=3", high);
        Assert.Contains("[Application] OpenURL http://play.google.com/store/apps/details", high);
        Assert.Contains("\"StateRateGame\": 2", File.ReadAllText(Path.Combine(data, "playerprefs.json")));
        // One star is low: the first buttonYes brings the feedback popup, and the second sends the
        // typed text and closes it.
        var low = Rate("Star1", Play.NewFolder(), ";tap buttonYes;wait 1;type FeedbackInput Too slow to load;tap buttonYes;wait 1;screen");
        Assert.Contains("rate_value=1", low);
        Assert.DoesNotContain("OpenURL", low);
        Assert.Contains("titlePopupText: Feedback", Play.Screens(low)[1]);
        Assert.Contains("review_feedback_send arena_code=ARENA_1 user_id=1001 feed_back_message=Too slow to load", low);
        Assert.DoesNotContain("buttonYesText", Play.Screens(low)[2]);
    }

    // the sound settings are saved in SoundManager.OnDisable, on quit
    [Fact]
    public void MusicAndEffectsTurnedOffStayOffOnTheNextStartAndMusicTurnedOnThenPlays()
    {
        var data = Play.NewFolder();
        // Both switches are tapped after the screen command, so screens[1] has no Off label yet
        // but does hold the events those taps log.
        var first = Play.Screens(Play.Host("wait 10;tap Setting_Button;screen;tap bgmButton;tap soundEffectButton", data))[1];
        Assert.DoesNotContain(": Off", first);
        Assert.Contains("setting_music_off arena_code=ARENA_0 user_id=1001", first);
        Assert.Contains("setting_sfx_off", first);
        // The same data folder starts the second run with both off; turning music on logs
        // setting_music_on and plays the menu theme.
        var second = Play.Screens(Play.Host("wait 10;tap Setting_Button;screen;tap bgmButton", data))[1];
        Assert.Contains("bgmOff: Off", second);
        Assert.Contains("soundEffectOff: Off", second);
        Assert.Contains("[Audio] Menu_BGM_", second);
        Assert.Contains("setting_music_on", second);
    }

    [Fact]
    public void TheMenuPlaysItsMusicAndTheButtonsClickWhileEffectsAreOn()
    {
        var output = Play.Host("wait 10;tap Setting_Button;tap soundEffectButton;tap SettingExit;tap Rank_Button", Play.NewFolder());
        Assert.Contains("[Audio] Menu_BGM_", output);
        // Exactly one click line: taps made after effects are off add none.
        Assert.Single(output.Split('\n'), line => line == "[Audio] Button_Sellect_0");
    }
}
