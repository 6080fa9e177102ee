using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Globals and the engine's scene are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scene as the host does: load, frames, clicks.</summary>
static class Play
{
    public static void New()
    {
        File.Delete("PlayerPrefs.json");
        Load();
    }

    public static void Load()
    {
        Scene.Build();
        Engine.Load();
        Engine.Frame();
    }

    public static void Wait(int frames)
    {
        for (int i = 0; i < frames; i++) { Engine.Frame(); }
    }

    public static void Click(string path) => Assert.True(Host.Click(path), "can't click " + path);

    public static GameObject Find(string path) => Host.Find(path);

    public static string Text(string path) => Find(path).GetComponent<Text>().text;
}
