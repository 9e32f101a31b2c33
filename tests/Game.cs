/*
 * Base for every test class. Each instance gives the game a new temp folder as persistentDataPath
 * and builds the scene. Play runs commands in order, and Find wraps GameObject.Find. The assembly
 * attribute runs tests one at a time, because the scene, Console and Application are shared static
 * state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene, with a data folder of its own.
public abstract class Game
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "leafdown-" + Guid.NewGuid());

    protected Game()
    {
        Directory.CreateDirectory(DataFolder);
        Application.persistentDataPath = DataFolder;
        Scene.Build();
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }
}
