// Test helper: loads a scene through the host's scene list with a fresh data folder, and runs the
// host's typed commands against it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static bool registered;

    public static string DataDir { get; private set; }

    public static void Start(string scene, string dataDir = null)
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        if (dataDir == null)
        {
            dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "data");
        }
        DataDir = dataDir;
        Directory.CreateDirectory(dataDir);
        Engine.Reset();
        Application.persistentDataPath = dataDir;
        Engine.Start(scene);
    }

    // A fresh start of the program on the same data folder.
    public static void Restart(string scene)
    {
        Start(scene, DataDir);
    }

    public static string Do(string command)
    {
        return Scenes.Command(command.Split(' '));
    }

    public static string Show()
    {
        return Scenes.Show();
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static GameObject Named(string name)
    {
        return Engine.FindActive(name);
    }
}
