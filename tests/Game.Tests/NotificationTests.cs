using System.Collections.Generic;
using System.Linq;
using ELRERIA.Notification.InGame;
using Xunit;

/// <summary>The rules of the in-game badges: conditions saved per kind, counted and pruned on the menu's start.</summary>
public class NotificationTests
{
    static void Save(KindNotificationInGame kind, string type, params int[] ids) =>
        UltiGenerics.SavePersident(kind.ToString().ToLower(), new ConditionItemData(type, ids.Select(id => new ConditionItem(id, 1)).ToList()));

    static List<int> Saved(KindNotificationInGame kind)
    {
        var data = new ConditionItemData();
        UltiGenerics.LoadPersident(kind.ToString().ToLower(), data);
        return data.Data.Select(c => c.Id).ToList();
    }

    [Fact]
    public void NothingSavedCountsNothingAndSchedulesNothing()
    {
        Play.NewWorld();
        Assert.Equal((0, false), NotificationInGameSchedule.DeserializeCountTo(KindNotificationInGame.N_Card_New));
    }

    [Fact]
    public void AKindWithoutACheckCountsNothingAndKeepsItsConditions()
    {
        Play.NewWorld();
        Save(KindNotificationInGame.N_Quest_Available, "n_quest_available", 4, 5);
        Assert.Equal((0, true), NotificationInGameSchedule.DeserializeCountTo(KindNotificationInGame.N_Quest_Available));
        Assert.Equal(new List<int> { 4, 5 }, Saved(KindNotificationInGame.N_Quest_Available));
    }

    [Fact]
    public void NewCardsStillNewAreCountedAndTheSeenOnesAreRemoved()
    {
        Play.NewWorld();
        StaticDatagame.SetStatusCard(1, 1);
        StaticDatagame.SetStatusCard(2, 1);
        StaticDatagame.SetStatusCard(3, 0);
        Save(KindNotificationInGame.N_Card_New, "N_Card_New", 1, 2, 3);
        Assert.Equal((2, true), NotificationInGameSchedule.DeserializeCountTo(KindNotificationInGame.N_Card_New));
        Assert.Equal(new List<int> { 1, 2 }, Saved(KindNotificationInGame.N_Card_New));
    }
}

/// <summary>The cards badge as the menu shows it: the upgradable cards of the login, one fewer once one is upgraded.</summary>
public class BadgeTests
{
    [Fact]
    public void TheCardsBadgeCountsTheUpgradableCardsAndFollowsAnUpgrade()
    {
        var screens = Play.Host("wait 10;screen;tap CardUpgrade_Button;tap DeckCard0;tap CardInfoButton;tap UpgradeEnemy;wait 2;tap ViewCardClose;tap CardExit;wait 1;screen",
            Play.NewFolder()).Split("> scene:");
        // the first badge under Home is the Cards button's: 7 cards of the login have their upgrade's copies
        string FirstBadge(string screen) => System.Text.RegularExpressions.Regex.Match(screen, @"PointAmount: (\S+)").Groups[1].Value;
        Assert.Equal("7", FirstBadge(screens[1]));
        Assert.Equal("6", FirstBadge(screens[2]));
    }
}

/// <summary>Analytics as the start sends them: the first start's events carry the first-time prefix, later ones not.</summary>
public class AnalyticsTests
{
    [Fact]
    public void TheFirstStartLogsFirstTimeEventsAndTheNextStartLogsLoadingEvents()
    {
        var data = Play.NewFolder();
        var first = Play.Host("wait 10", data);
        Assert.Contains("[Firebase] event ftue_1_app_start app_version=1.0.0", first);
        Assert.Contains("[Firebase] event ftue_7_auth_success app_version=1.0.0 user_id=1001", first);
        Assert.Contains("[Firebase] event ftue_13_download_success", first);
        var second = Play.Host("wait 10", data);
        Assert.Contains("[Firebase] event loading_1_app_start app_version=1.0.0", second);
        Assert.DoesNotContain("ftue_", second);
    }
}
