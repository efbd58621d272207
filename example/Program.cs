// The start: does the host's part (loads the scenes, runs frames of 1/60 s in real time) and reads
// typed commands from standard input. See README.md.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main loads the launch scene, then reads one command per line until end of input or quit; each
/// command moves the game on by calling Frames, so nothing advances between commands.
/// </summary>
public static class Program
{
    /// <summary>
    /// One simulated frame; wait divides its seconds by this, so "wait 0.5" becomes
    /// Math.Round(30.0) = 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 60;

    public static int Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        // A "--data" followed by a path sets the persistent data folder to that full path; a
        // trailing "--data" with nothing after it is ignored.
        if (data >= 0 && data + 1 < args.Length) Application.persistentDataPath = System.IO.Path.GetFullPath(args[data + 1]);
        // The two addresses below are built from this server's Url before any scene loads, and the
        // server is disposed only when Main returns.
        using var server = new PublisherServer(StringManager.secret);
        StringManager.postAdRateURLStr = server.Url + "?r=api/setting2";
        StringManager.postSelfRecommend = server.Url + "?r=api/ads";
        Scenes.Register();
        Scenes.Load(Scenes.Launch);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // At most four parts, so the last argument of send keeps its spaces: "send Car Hit a
            // b" gives cmd[3] = "a b".
            var parts = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
            if (parts[0] == "quit") break;
            // A failing command, such as a missing argument or an unparsable number, is printed
            // and the loop goes on to the next line.
            try { Run(parts); }
            catch (Exception e) { Console.WriteLine("error: " + e); }
        }
        // Reached on quit and on end of input alike.
        PlayerPrefs.Save();
        return 0;
    }

    static void Run(string[] cmd)
    {
        switch (cmd[0])
        {
            case "wait":
                Frames((int)Math.Round(float.Parse(cmd[1], CultureInfo.InvariantCulture) / FrameTime));
                break;
            case "click":
                var button = Clickable(cmd[1]);
                if (button != null) button.onClick.Invoke();
                else Console.WriteLine("no clickable button at " + cmd[1]);
                Frames(1);
                break;
            case "send":
                var target = GameObject.Find(cmd[1]);
                if (target == null) Console.WriteLine("no active object " + cmd[1]);
                else target.SendMessage(cmd[2], cmd.Length > 3 ? cmd[3] : null);
                Frames(1);
                break;
            case "touch":
                Input.SetTouch(cmd[1] == "begin");
                Frames(1);
                break;
            case "print":
                var go = Find(cmd[1]);
                var text = go?.GetComponent<Text>();
                Console.WriteLine(go == null ? cmd[1] + ": none" : cmd[1] + ": active=" + go.activeInHierarchy + (text != null ? " text=" + text.text : ""));
                break;
            default:
                Console.WriteLine("unknown command: " + cmd[0]);
                break;
        }
    }

    /// <summary>Runs frames, each at least 1/60 s of real time.</summary>
    static void Frames(int count)
    {
        var clock = Stopwatch.StartNew();
        for (int i = 0; i < count; i++)
        {
            Loop.Frame(FrameTime);
            // Sleeps until the cumulative target time, which is (i+1) frames of 16.67 ms: after
            // frame 0, with 5 ms used, ahead is 16 - 5 = 11. A late frame sleeps less on later
            // frames rather than none.
            int ahead = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
    }

    /// <summary>The button at a path, if a player can press it.</summary>
    public static Button Clickable(string path)
    {
        var button = Find(path)?.GetComponent<Button>();
        // A button that exists but is disabled, not interactable or inactive in its hierarchy
        // counts as no button, and click then reports it.
        return button != null && button.enabled && button.interactable && button.gameObject.activeInHierarchy ? button : null;
    }

    /// <summary>The object at a path from a root, active or not.</summary>
    public static GameObject Find(string path)
    {
        // "/UI_GameMenu/Panel/Text_Score" gives "UI_GameMenu" and "Panel/Text_Score"; roots
        // sharing that name are tried in turn until one holds the rest of the path.
        var parts = path.Trim('/').Split('/', 2);
        foreach (var root in Loop.Roots())
            if (root.name == parts[0])
            {
                var t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
        return null;
    }
}
