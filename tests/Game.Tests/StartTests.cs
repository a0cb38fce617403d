using System.IO;
using Xunit;

/// <summary>The start as a player runs it: login to the server stand-in, static data, then the menu.</summary>
public class StartTests
{
    [Fact]
    public void ReturningPlayerDownloadsTheDataOnceAndReachesTheMenuWithTheProfile()
    {
        var data = Play.NewFolder();
        var first = Play.Host("wait 10;screen", data);
        Assert.Contains("[GameSparks] GetDownloadableRequest", first);
        Assert.Contains("> scene: Menu", first);
        Assert.Contains("NameProfile: Player", first);
        Assert.Contains("LevelProfile: 2", first);
        Assert.Contains("ArenaPoint: 180", first);
        Assert.True(File.Exists(Path.Combine(data, "data0.dat")));

        var second = Play.Host("wait 10;screen", data);
        Assert.DoesNotContain("GetDownloadableRequest", second);
        Assert.Contains("> scene: Menu", second);
    }

    [Fact]
    public void AnAppVersionNotActiveShowsTheUpdatePopupAndNeverOpensTheMenu()
    {
        var answers = Play.AnswersWithLogin(login => login["remote_config_2"]["VERSION_ACTIVE"] = "0.9.0");
        var output = Play.Host("wait 10;screen", Play.NewFolder(), answers);
        Assert.Contains("A new version of the game is out", output);
        Assert.DoesNotContain("[Scene] Menu", output);
        Assert.DoesNotContain("GetDownloadableRequest", output);
    }
}
