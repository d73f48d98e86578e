// The start: builds the scenes from code, runs the frame loop and turns typed commands into input.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Intro";
        string data = "./data";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--scene")
            {
                scene = args[++i];
            }
            else if (args[i] == "--data")
            {
                data = args[++i];
            }
        }
        Application.persistentDataPath = data;
        System.IO.Directory.CreateDirectory(data);
        Engine.LogSink = Console.WriteLine;
        Scenes.Register();
        if (!Engine.HasScene(scene))
        {
            Console.WriteLine("Unknown scene: " + scene);
            return 2;
        }
        Engine.Start(scene);
        // As on a device, the first frame (Awake, Start, the first Update) runs before any input.
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Console.WriteLine("> " + string.Join(" ", words));
                Console.Write(Scenes.Command(words));
            }
        }
        PlayerPrefs.Save();
        return 0;
    }
}
