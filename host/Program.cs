// The start: does the engine host's part and no more. Loads the first scene, runs the frame loop and takes typed
// commands on standard input, one per line, as the engine would deliver touches (see README).
using System;
using System.Globalization;
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Runs one frame after loading the first scene, before the first command is read.
    /// </summary>
    static int Main()
    {
        EngineLoop.Install();
        SceneManager.LoadFirstScene();
        EngineLoop.Step();
        string line;
        // The loop ends when input runs out or the app has quit, and then Quit runs; the quit
        // command calls Quit itself and returns at once.
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Splits the line into at most two parts, the command and the rest, so a name with
            // spaces stays whole. A first word starting with # marks a comment line, which is
            // skipped.
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            var rest = words.Length > 1 ? words[1].Trim() : "";
            // Any failure, such as a bad number or an unknown name, prints its message, and the
            // loop reads the next line.
            try
            {
                switch (words[0])
                {
                    case "quit": Quit(); return 0;
                    case "wait": EngineLoop.RunFor(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "screen": PrintScreen(); break;
                    case "tap": Tap(rest); break;
                    case "drag": Drag(rest); break;
                    case "type": Type(rest); break;
                    case "pause": Pause(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    default: Console.WriteLine($"> unknown command '{words[0]}' (tap, drag, type, pause, wait, screen, quit)"); break;
                }
            }
            catch (Exception e) { Console.WriteLine("> " + e.Message); }
        }
        Quit();
        return 0;
    }

    /// <summary>The player's quit: OnApplicationQuit to every object, then each is disabled and destroyed (OnDisable,
    /// OnDestroy), as Unity does when the app closes.</summary>
    static void Quit()
    {
        // The roots are listed once, so the quit messages and the destroys cover the same objects.
        var roots = Runtime.Roots().ToList();
        foreach (var root in roots) root.BroadcastMessage("OnApplicationQuit");
        foreach (var root in roots) UnityEngine.Object.DestroyImmediate(root);
    }

    /// <summary>The app in the background for that many real seconds: OnApplicationPause(true) to every object, no
    /// frames, then OnApplicationPause(false).</summary>
    static void Pause(float seconds)
    {
        // The roots are read again after the sleep, and half a second of frames follows the
        // resume.
        foreach (var root in Runtime.Roots().ToList()) root.BroadcastMessage("OnApplicationPause", true);
        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(seconds));
        foreach (var root in Runtime.Roots().ToList()) root.BroadcastMessage("OnApplicationPause", false);
        EngineLoop.RunFor(0.5f);
    }

    /// <summary>
    /// Takes the first object whose name matches exactly. FindObjectsOfType returns only active
    /// objects, so a hidden object is not found.
    /// </summary>
    static GameObject Named(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name)
        ?? throw new ArgumentException($"no active object named '{name}'");

    static void Tap(string name)
    {
        // Text shown on screen is tried first, and a touch tap on the named object is the
        // fallback.
        if (!ScreenText.Tap(name)) EasyTouch.Tap(Named(name));
        EngineLoop.RunFor(0.5f);
    }

    static void Drag(string args)
    {
        // The last two words are X and Y, and the words before them form the name. For example,
        // "Big Knight 1.5 -2" drags "Big Knight" to (1.5, -2, 0).
        var p = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length < 3) throw new ArgumentException("drag NAME X Y");
        float x = float.Parse(p[^2], CultureInfo.InvariantCulture), y = float.Parse(p[^1], CultureInfo.InvariantCulture);
        EasyTouch.Drag(Named(string.Join(" ", p[..^2])), new Vector3(x, y, 0));
        EngineLoop.RunFor(0.5f);
    }

    static void Type(string args)
    {
        // The first word names the field. The rest, spaces included, is typed, and it may be
        // empty.
        var p = args.Split(' ', 2);
        if (!ScreenText.Type(p[0], p.Length > 1 ? p[1] : "")) throw new ArgumentException($"no text field named '{p[0]}'");
        EngineLoop.Step();
    }

    static void PrintScreen()
    {
        Console.WriteLine($"> scene: {SceneManager.GetActiveScene().name}");
        foreach (var t in ScreenText.VisibleTexts()) Console.WriteLine($">   text: {t}");
        // If the type is not found, only the on-screen tappables are listed. Distinct drops names
        // that appear in both lists.
        var buttonType = SceneList.FindType("Minevik.BaseButton");
        var touchables = buttonType == null ? Enumerable.Empty<string>()
            : UnityEngine.Object.FindObjectsOfType(buttonType).OfType<Behaviour>().Where(b => b.enabled).Select(b => b.name);
        Console.WriteLine("> tappable: " + string.Join(", ", ScreenText.Tappables().Concat(touchables).Distinct()));
    }
}
