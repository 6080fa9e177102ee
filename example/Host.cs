// The host: loads the scene, runs its first frame, then turns the player's commands on standard
// input (click PATH, wait N, pause, resume, quit) into the engine's calls, printing the lines of
// the screen that changed after each one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Scene.Build();
        Engine.Load();
        Engine.Frame();
        // Starting from an empty list makes every line of the first frame print as added, and the
        // returned list is the baseline for the next comparison.
        var shown = Show(new List<string>());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Splitting into at most two parts keeps the rest of the line, spaces and all, as one
            // argument, so "click Canvas/Stands/Taxi/Unlock" passes that whole path.
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    if (!Click(arg)) { Console.WriteLine("can't click " + arg); }
                    break;
                case "wait":
                    // TryParse leaves frames at 0 on a non-number, so "wait x" runs no frame, and
                    // a negative count runs none either.
                    int.TryParse(arg, out int frames);
                    for (int i = 0; i < frames; i++) { Engine.Frame(); }
                    break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                case "": break;
                default: Console.WriteLine("commands: click PATH, wait N, pause, resume, quit"); break;
            }
            shown = Show(shown);
        }
        Engine.Quit();
    }

    /// <summary>Every active object of the scene with its path, in hierarchy order.</summary>
    public static IEnumerable<(string path, GameObject go)> Objects()
    {
        var found = new List<(string, GameObject)>();
        void Walk(GameObject go, string path)
        {
            // An inactive object hides its whole subtree, even children whose own flag is on,
            // which matches activeInHierarchy.
            if (!go.activeSelf) { return; }
            found.Add((path, go));
            for (int i = 0; i < go.transform.childCount; i++)
            {
                var child = go.transform.GetChild(i).gameObject;
                Walk(child, path + "/" + child.name);
            }
        }
        foreach (var root in Engine.Roots) { Walk(root, root.name); }
        return found;
    }

    /// <summary>
    /// When two objects share a path, the first in hierarchy order wins. An unknown path yields the
    /// default tuple, whose go is null, so Click sees null and returns false.
    /// </summary>
    public static GameObject Find(string path) => Objects().FirstOrDefault(o => o.path == path).go;

    /// <summary>Clicks the Button at that path when it is active, interactable and enabled.</summary>
    public static bool Click(string path)
    {
        var button = Find(path)?.GetComponent<Button>();
        if (button == null || !button.interactable || !button.enabled) { return false; }
        Engine.Click(button);
        return true;
    }

    public static List<string> Lines() => Objects().Select(o =>
    {
        string line = o.path;
        var text = o.go.GetComponent<Text>();
        var image = o.go.GetComponent<Image>();
        var button = o.go.GetComponent<Button>();
        var audio = o.go.GetComponent<AudioSource>();
        if (text != null) { line += ": " + text.text; }
        if (image != null && image.sprite != null) { line += " [" + image.sprite.name + "]"; }
        // A Button counts as disabled when either flag is off, which is the same test Click uses
        // to refuse a click.
        if (button != null && !(button.interactable && button.enabled)) { line += " (disabled)"; }
        if (audio != null && audio.mute) { line += " (muted)"; }
        return line;
    }).ToList();

    static List<string> Show(List<string> before)
    {
        var now = Lines();
        var gone = before.ToList();
        var added = now.ToList();
        // Remove drops one occurrence per call, so duplicates are counted: before [A, A, B] and
        // now [A, C] print "- A" and "- B", then "+ C". A changed line shows as its old form
        // removed and its new form added.
        foreach (var l in now) { gone.Remove(l); }
        foreach (var l in before) { added.Remove(l); }
        foreach (var l in gone) { Console.WriteLine("- " + l); }
        foreach (var l in added) { Console.WriteLine("+ " + l); }
        return now;
    }
}
