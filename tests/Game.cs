using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The one scene of the run, as the example builds it, with PlayerPrefs in a temporary file.</summary>
public static class Game
{
    /// <summary>What the start left, before any test ran: the window shown, the level built, the camera and the torso.</summary>
    public static readonly (EWindowType window, string level, Vector3 camera, Vector3 looking, Vector3 torso) Started;

    static Game()
    {
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "ragdoll-tests-" + Guid.NewGuid() + ".txt");
        Program.Start();
        // The menu frames the camera on its first frame after the start.
        Engine.Frame();
        var camera = Camera.main.transform;
        Started = (WindowsManager_UUI.Instance.Windows.FirstOrDefault(w => w.gameObject.activeSelf)?.Type ?? EWindowType.NONE,
            Level.Instance.Name, camera.position, camera.forward, Part(ERagdollPart.TORS).transform.position);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Do(params string[] lines)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { foreach (var line in lines) Program.Execute(line); }
        finally { Console.SetOut(old); }
        Assert.DoesNotContain("Exception:", output.ToString());
        return output.ToString();
    }

    public static GameObject Named(string name) => Engine.Objects.First(g => g.activeInHierarchy && g.name == name);
    public static RagdollHelper Part(ERagdollPart part) => RagdollHelper.GetHelper(part);

    /// <summary>Back to the main menu, as Escape in game does.</summary>
    public static void Menu()
    {
        if (WindowsManager_UUI.Instance.CurrentWindow == EWindowType.IN_GAME) Do("key Escape");
        PlayerData.IsPlaying = false;
        // The game keeps a left round's slow time for the next one, whose first reading ends it if that reaches the wait.
        WindowsManager_UUI.Instance.Windows.OfType<InGameWindow_UUI>().Single().DeltaTimeToWaitMagnitude = 0;
        Do("Canvas ChangeWindow MAIN", "wait 0.1");
    }

    /// <summary>Opens the game and throws with Play.</summary>
    public static void Throw()
    {
        Menu();
        Do("Canvas ChangeWindow IN_GAME", "wait 0.5", "InGame StartGame");
    }

    /// <summary>
    /// A thrown body with its part 0.8 m short of the item's centre on the spawn's side, at that height, every part
    /// moving at that speed toward it along the axis it faces the spawn on; returns that axis.
    /// </summary>
    public static Vector3 FlyAt(ERagdollPart part, Component item, float height, float speed)
    {
        Vector3 at = item.transform.position;
        Vector3 axis = Math.Abs(at.x) > Math.Abs(at.z) ? new Vector3(Math.Sign(at.x), 0, 0) : new Vector3(0, 0, Math.Sign(at.z));
        Throw();
        Player.CachedTransform.position += new Vector3(at.x, height, at.z) - axis * 0.8f - Part(part).transform.position;
        foreach (var body in Player.Instance.Rigidbodies) body.velocity = axis * speed;
        return axis;
    }

    /// <summary>The level's item of that name.</summary>
    public static T Item<T>(string name) where T : Component =>
        Level.Instance.GetComponentsInChildren<T>().First(c => c.name == name);

    /// <summary>A run of the example as its own process, with its own home for its saved progress.</summary>
    public static string Example(string home, params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["HOME"] = home;
        using var process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", lines) + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }
}
