using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A device with the game installed: a fresh save folder and server file each, the Player run
/// frame by frame, and everything printed kept in Lines. A setting given as JSON is written to a
/// file in the device's folder and the setting names that file.
/// </summary>
public sealed class Player : IDisposable
{
    private static readonly string[] s_Settings =
    {
        "BOWLING_DATA_PATH", "BOWLING_SERVER_DATA", "BOWLING_PLATFORM", "BOWLING_REMOTE_SETTINGS", "BOWLING_SOCIAL_USER", "BOWLING_FB_INVITES", "BOWLING_SCREEN"
    };

    public readonly List<string> Lines = new List<string>();
    public readonly string Folder;
    public Host Host;

    public Player(params string[] i_Settings)
    {
        Folder = Directory.CreateTempSubdirectory("bowling-test").FullName;
        foreach (string setting in s_Settings)
        {
            Environment.SetEnvironmentVariable(setting, null);
        }
        Environment.SetEnvironmentVariable("BOWLING_DATA_PATH", Path.Combine(Folder, "save"));
        Environment.SetEnvironmentVariable("BOWLING_SERVER_DATA", Path.Combine(Folder, "server.json"));
        for (int i = 0; i + 1 < i_Settings.Length; i += 2)
        {
            string value = i_Settings[i + 1];
            if (value.StartsWith("{"))
            {
                File.WriteAllText(Path.Combine(Folder, i_Settings[i] + ".json"), value);
                value = Path.Combine(Folder, i_Settings[i] + ".json");
            }
            Environment.SetEnvironmentVariable(i_Settings[i], value);
        }
        Engine.Output = Lines.Add;
        Launch();
    }

    /// <summary>
    /// Starts the program again over the same save folder.
    /// </summary>
    public void Launch(string i_Scene = GameScene.k_Name)
    {
        GameManager.s_IsSocialLoginDismissed = false;
        GameManager.s_IsRateUsDismissed = false;
        Host = new Host();
        Host.Start(i_Scene);
        Host.Frames(1);
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public string Do(params string[] i_Commands)
    {
        int start = Lines.Count;
        foreach (string command in i_Commands)
        {
            Host.Frames(Host.Execute(command));
        }
        return string.Join("\n", Lines.Skip(start));
    }

    /// <summary>
    /// The test's own call on the scripts; returns what it printed.
    /// </summary>
    public string Call(Action i_Action)
    {
        int start = Lines.Count;
        i_Action();
        return string.Join("\n", Lines.Skip(start));
    }

    /// <summary>
    /// The game reloads its scene, as its restart buttons do.
    /// </summary>
    public void Restart()
    {
        GameManager.Instance.RestartGame();
        Do("wait 1.2");
    }

    public string Show() { return Host.Show(); }

    /// <summary>
    /// Pull back straight down the screen, then tap: the ball runs down the middle of the lane.
    /// </summary>
    public string ThrowStraight() { return Do("down 540 400", "move 540 300", "move 540 200", "up", "down 540 400", "up"); }

    /// <summary>
    /// Pull back to the right: the ball leaves the lane on the left and misses.
    /// </summary>
    public string ThrowWide() { return Do("down 540 400", "move 600 300", "move 640 200", "up", "down 540 400", "up"); }

    /// <summary>
    /// Saves the tutorial as done and starts the program again.
    /// </summary>
    public void SkipTutorial()
    {
        DataManager.Instance.HasDoneTutorial = true;
        Launch();
    }

    public static GameObject Find(string i_Name)
    {
        return Engine.AllObjects().First(go => go.name == i_Name);
    }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        foreach (string setting in s_Settings)
        {
            Environment.SetEnvironmentVariable(setting, null);
        }
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }
}
