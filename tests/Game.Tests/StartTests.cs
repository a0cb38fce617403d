/*
 * Checks the game's start by running it through Play.Host with a semicolon-separated script of
 * waits, screen dumps and taps, then searching the returned text for scene changes, server
 * requests, popup titles and profile fields. Each test varies one input: the data folder, a
 * directory of prepared server answers, or environment pairs such as GAME_OFFLINE or GAME_SCENES.
 * The first test passes one folder to two runs so that files written by the first start are there
 * for the second.
 */
using System.IO;
using Xunit;

/// <summary>The start as a player runs it: login to the server stand-in, static data, then the menu.</summary>
public class StartTests
{
    [Fact]
    public void ReturningPlayerDownloadsTheDataOnceAndReachesTheMenuWithTheProfile()
    {
        var data = Play.NewFolder();
        var first = Play.Host("wait 10;screen", data, answersDir: "answers");
        Assert.Contains("[GameSparks] GetDownloadableRequest", first);
        Assert.Contains("> scene: Menu", first);
        Assert.Contains("NameProfile: Player", first);
        Assert.Contains("LevelProfile: 2", first);
        Assert.Contains("ArenaPoint: 180", first);
        Assert.True(File.Exists(Path.Combine(data, "data0.dat")));

        // The second run gets the same folder but no answers directory, and it must not send the
        // download request, because data0.dat from the first run is already in the folder.
        var second = Play.Host("wait 10;screen", data);
        Assert.DoesNotContain("GetDownloadableRequest", second);
        Assert.Contains("> scene: Menu", second);
    }

    [Fact]
    public void AnAppVersionNotActiveShowsTheUpdatePopupWhoseButtonOpensTheStoreAndQuits()
    {
        // Setting VERSION_ACTIVE to 0.9.0 in the login's remote config leaves the running app
        // version not active, so the start must stop at the update popup before the data download
        // and the menu.
        var answers = Play.AnswersWithLogin(login => login["remote_config_2"]["VERSION_ACTIVE"] = "0.9.0");
        var output = Play.Host("wait 10;screen;tap buttonYes", Play.NewFolder(), answers);
        Assert.Contains("A new version of the game is out", output);
        Assert.Contains("[Firebase] event update_game", output);
        Assert.Contains("[Application] OpenURL http://play.google.com/store/apps/details", output);
        Assert.Contains("[Application] Quit", output);
        Assert.DoesNotContain("[Scene] Menu", output);
        Assert.DoesNotContain("GetDownloadableRequest", output);
    }

    [Fact]
    public void MaintenanceShowsItsPopup()
    {
        // The script dumps five screens at 0.15, 0.25, 0.35, 0.55 and 0.95 seconds, so that a
        // popup shown only during loading is caught in at least one dump.
        var answers = Play.AnswersWithLogin(login => login["remote_config_2"]["MAINTAIN_DEVELOP"] = true);
        // the popup shows while the Loading scene reads the data; the menu follows (maintenance blocks the arena there)
        Assert.Contains("titlePopupText: Maintenance", Play.Host("wait 0.15;screen;wait 0.1;screen;wait 0.1;screen;wait 0.2;screen;wait 0.4;screen", Play.NewFolder(), answers));
    }

    [Fact]
    public void NoServerShowsTheNoInternetPopup()
    {
        // GAME_OFFLINE=1 is passed with no answers directory, and the popup must appear before any
        // login request is sent.
        var output = Play.Host("wait 3;screen", Play.NewFolder(), null, ("GAME_OFFLINE", "1"));
        Assert.Contains("titlePopupText: No Connection", output);
        Assert.DoesNotContain("DeviceAuthenticationRequest", output);
    }

    [Fact]
    public void ATimeoutLogsInAgainAndABanShowsItsPopup()
    {
        var timeout = Play.Host("wait 0.5", Play.NewFolder(), Play.AnswersWith("DeviceAuthenticationRequest.json", "{\"error\":{\"error\":\"timeout\"}}"));
        // Splitting on the request name gives one more piece than there are matches, so more than
        // three pieces means the login was sent at least three times in half a second, once more
        // after each timeout answer.
        Assert.True(timeout.Split("[GameSparks] DeviceAuthenticationRequest").Length > 3);
        // Error code 107 in the login answer must give the ban popup and keep the player out of
        // the menu.
        var banned = Play.Host("wait 1;screen", Play.NewFolder(), Play.AnswersWith("DeviceAuthenticationRequest.json", "{\"error\":{\"error\":107}}"));
        Assert.Contains("titlePopupText: Account Banned", banned);
        Assert.DoesNotContain("[Scene] Menu", banned);
    }

    [Fact]
    public void WithFirebaseAsTheDataSourceTheDataComesFromTheDatabase()
    {
        var scenes = Play.ScenesWith("Loading", loading =>
        {
            // Sets LoadDataFrom to FireBase on the Gamemanager entry of the Loading scene; the
            // changed scenes reach the game through GAME_SCENES, and the data must then come from
            // the database read and not from the download.
            foreach (var item in loading.AsArray())
                if ((string)item["name"] == "Gamemanager") item["set"]["LoadDataFrom"] = "FireBase";
        });
        var output = Play.Host("wait 10;screen", Play.NewFolder(), null, ("GAME_SCENES", scenes));
        Assert.Contains("[Firebase] database read /develop/1/game-data", output);
        Assert.DoesNotContain("GetDownloadableRequest", output);
        Assert.Contains("NameProfile: Player", output);
    }
}
