// Test helpers: the program run as its users run it (the host, fed typed commands), and a fresh world in this process.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string Answers => Path.Combine(AppContext.BaseDirectory, "answers");

    public static string NewFolder() => Directory.CreateTempSubdirectory("game-test-").FullName;

    /// <summary>Runs the host with the commands on its input; returns what it printed.</summary>
    public static string Host(string commands, string dataDir, string answersDir = null, params (string name, string value)[] settings)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["GAME_DATA_DIR"] = dataDir;
        start.Environment["GAME_ANSWERS"] = answersDir ?? Answers;
        foreach (var (name, value) in settings) start.Environment[name] = value;
        using var process = Process.Start(start);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(120_000), "the host did not end");
        Assert.Equal(0, process.ExitCode);
        return output + error.Result;
    }

    /// <summary>What each `screen` command printed: [0] is what came before the first one.</summary>
    public static string[] Screens(string output) => output.Split("> scene:");

    /// <summary>A copy of the shipped answers with the login answer changed.</summary>
    public static string AnswersWithLogin(Action<JsonNode> change)
    {
        var folder = NewFolder();
        foreach (var file in Directory.GetFiles(Answers)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        var path = Path.Combine(folder, "DeviceAuthenticationRequest.json");
        var login = JsonNode.Parse(File.ReadAllText(path));
        change(login["scriptData"]);
        File.WriteAllText(path, login.ToJsonString());
        return folder;
    }

    /// <summary>A copy of the shipped answers with one answer file replaced.</summary>
    public static string AnswersWith(string file, string json)
    {
        var folder = AnswersWithLogin(_ => { });
        File.WriteAllText(Path.Combine(folder, file), json);
        return folder;
    }

    /// <summary>A copy of the scene list with one scene's file changed.</summary>
    public static string ScenesWith(string scene, Action<JsonNode> change)
    {
        var folder = NewFolder();
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "scenes"))) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        var path = Path.Combine(folder, scene + ".json");
        var list = JsonNode.Parse(File.ReadAllText(path));
        change(list["scenes"][scene]);
        File.WriteAllText(path, list.ToJsonString());
        return folder;
    }

    /// <summary>The shipped login answer's scriptData.</summary>
    public static JsonNode Login() => JsonNode.Parse(File.ReadAllText(Path.Combine(Answers, "DeviceAuthenticationRequest.json")))["scriptData"];

    /// <summary>A new world where the login answer has just been stored (the profile store emptied first).</summary>
    public static void ReceiveLogin(JsonNode login)
    {
        NewWorld();
        typeof(UserDatabaseController).GetField("userDatabase", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
            .SetValue(null, new UserDatabase());
        var manager = new GameObject("Gamemanager").AddComponent<Gamemanager>();
        manager.LoadDataFrom = DOWNLOAD_DATA.FireBase;
        UserDatabaseController.ReceiveUserData(login.ToJsonString());
    }

    /// <summary>What the program printed while the action ran (requests to the server stand-in among it).</summary>
    public static string Printed(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>An empty world with its own data folder: no objects, no saved values.</summary>
    public static void NewWorld()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", NewFolder());
        Environment.SetEnvironmentVariable("GAME_ANSWERS", Answers);
        PlayerPrefs.Reload();
        EngineLoop.Install();
        Runtime.Clear();
    }
}
