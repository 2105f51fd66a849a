// The host's part of starting the game, as the Unity player does it: paths, start-up hooks, the boot
// scene's persistent objects, then frames until the game quits or standard input ends. Each line
// typed is run by the game's command terminal.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using CommandTerminal;
using UnityEngine;
using UnityEngine.StandIn;
using VALSAFEN;

public static class Program
{
    const float FrameTime = 1f / 60f;

    /// <summary>Boots the game as the player does, up to the main menu (the tests boot the same way).</summary>
    public static void Boot(string content, string persistent)
    {
        Player.SetPaths(Path.Combine(content, "Data"), persistent, Path.Combine(content, "StreamingAssets"),
            Path.Combine(content, "Resources"), Path.Combine(content, "Addressables"));

        // GM.Init is one of the hooks (before the scene loads), so the scene objects find every
        // manager ready.
        Player.RunInitializeHooks(typeof(GM).Assembly);
        LoadBootScene();

        // The boot ends when the data is in and the main menu shows; the terminal listens after.
        Player.RunUntil(() => GM.GameManager?.IsLoaded == true && GM.AudioManager?.IsLoaded == true, 600);
    }

    /// <summary>
    /// Arguments: [content folder, default ./content] [persistent folder, default the user's data
    /// folder]. The content folder holds Data, StreamingAssets, Resources and Addressables.
    /// </summary>
    static void Main(string[] args)
    {
        string content = Path.GetFullPath(args.Length > 0 ? args[0] : "content");
        string persistent = args.Length > 1
            ? Path.GetFullPath(args[1])
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "valsafen");
        Boot(content, persistent);

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        var clock = System.Diagnostics.Stopwatch.StartNew();
        long frames = 0;
        while (!Player.QuitRequested && !lines.IsCompleted)
        {
            // As in the player, an exception in a command is logged and the loop goes on.
            while (lines.TryTake(out string line))
            {
                try { Terminal.Shell.RunCommand(line); }
                catch (Exception e) { Debug.LogException(e); }
            }

            Player.Frame(FrameTime);
            frames++;

            int wait = (int)(frames * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0)
                Thread.Sleep(wait);
        }
    }

    /// <summary>
    /// The persistent objects of the boot scene. ApplicationEvents, CoroutineRunner and
    /// SteamClientController keep themselves across scene loads; the others sit under a
    /// DoNotDestroy root. The root is filled in while inactive, as a scene is, so every object
    /// wakes with its fields set.
    /// </summary>
    static void LoadBootScene()
    {
        new GameObject("ApplicationEvents").AddComponent<ApplicationEvents>();
        new GameObject("CoroutineRunner").AddComponent<CoroutineRunner>();
        new GameObject("SteamClientController").AddComponent<SteamClientController>();

        var root = new GameObject("Persistent");
        root.SetActive(false);
        root.AddComponent<DoNotDestroy>();

        var delayController = Child(root, "DelayController").AddComponent<DelayController>();
        delayController.DelayDataSet = Resources.Load<FloatDataSet>("Data/Delay_DataSet");

        var canvasObject = Child(root, "Canvas");
        var canvasInit = canvasObject.AddComponent<UICanvasInit>();
        canvasInit.Canvas = canvasObject.AddComponent<Canvas>();

        Child(root, "MusicController").AddComponent<MusicController>();

        root.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
