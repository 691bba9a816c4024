/*
 * Base class for the game tests. Its constructor clears the host's static option flags and
 * captures console output into log. Dispose resets the engine, restores standard output and
 * deletes the save folder. Helpers start the game, take a quest, look up named objects and
 * components, list the hidden objects still to find, find them all, list the clips playing and
 * read the saved JSON. Parallel runs are disabled because every test drives the same static Host
 * and Engine.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the host in a save folder of its own.
public abstract class GameTest : IDisposable
{
    protected readonly string save = Path.Combine(Path.GetTempPath(), "hidden-objects-" + Guid.NewGuid());
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        // These flags are static and some tests set them, so each test starts with all of them
        // off.
        Host.cheats = Host.webGlDemo = Host.showFps = false;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        if (Directory.Exists(save)) Directory.Delete(save, true);
    }

    protected void Start() { Host.Start(save); }

    protected void TakeQuest(string animal = "Fox")
    {
        Start();
        Host.Click(animal);
        // The first click on an unlocked animal opens its level, and the second click, in that
        // level, takes the quest.
        Host.Click(animal);
    }

    protected static T Get<T>(string name) { return Engine.Find(name).GetComponent<T>(); }

    protected static HiddenObject[] Hidden(string animal = "Fox")
    {
        // An object whose collider is off is found or out of play, so it is not listed.
        return UnityEngine.Object.FindObjectsOfType<HiddenObject>().Where(h => h.type.name == animal && h.GetComponent<Collider2D>().enabled).ToArray();
    }

    protected static void FindAll(string animal = "Fox")
    {
        foreach (HiddenObject hidden in Hidden(animal)) Host.Click(hidden.name);
        // The two seconds let each found object finish its animation and be deactivated.
        Host.Wait(2);
    }

    protected static string Playing()
    {
        return string.Join(",", Engine.activeObjects.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying).Select(a => a.clip.name));
    }

    protected string SavedJson { get { return File.ReadAllText(Path.Combine(save, "saveData.json")); } }
}
