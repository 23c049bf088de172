using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game from the host as a player does, with a fresh PlayerPrefs file, and reads what the
/// player would see, hear or have stored.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "climb-" + Guid.NewGuid() + ".txt");
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();
    protected GameHost host;

    /// <summary>Opens the intro with these stored values ("KEY=V KEY=V") and waits until its buttons are in place.</summary>
    protected void Open(string stored = "")
    {
        File.WriteAllText(prefsFile, stored.Replace(' ', '\n'));
        Console.SetOut(printed);
        UnityEngine.Random.seed = 5;
        host = new GameHost(prefsFile);
        host.Wait(1.5f);
    }

    /// <summary>From the intro, taps Play and waits through the slowed start until the game runs.</summary>
    protected void StartGame()
    {
        Tap("PlayButton");
        host.Wait(2.1f);
        host.Wait(4.6f);
    }

    protected void Play(string stored = "")
    {
        Open(stored);
        StartGame();
    }

    protected void Tap(string name)
    {
        Vector2 p = host.PixelOf(name);
        host.Tap(p.x, p.y);
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static string SpriteOf(string name)
    {
        tk2dSprite s = Find(name).GetComponent<tk2dSprite>();
        return s.spriteNames[s.spriteId];
    }

    protected static string ClipOf(string name) { return Find(name).GetComponent<tk2dAnimatedSprite>().playingClip; }

    protected static AudioSource AudioOf(string name) { return Find(name).GetComponent<AudioSource>(); }

    protected static string LastSound(string name)
    {
        AudioClip clip = AudioOf(name).lastPlayedClip;
        return clip == null ? null : clip.name;
    }

    protected static float X(string name) { return Find(name).transform.position.x; }

    protected static float Y(string name) { return Find(name).transform.position.y; }

    protected static int Stored(string key) { return PlayerPrefs.GetInt(key); }

    protected static string Scene { get { return Engine.LoadedLevelName; } }

    protected static int Count(Func<GameObject, bool> which) { return Engine.Objects().Count(which); }

    protected int Printed(string text) { return Regex.Matches(printed.ToString(), Regex.Escape(text)).Count; }

    protected static WorldController World { get { return Find("WorldController").GetComponent<WorldController>(); } }

    protected static HeroBehavior Hero { get { return Find("Player").GetComponent<HeroBehavior>(); } }

    /// <summary>Puts a clone of one of the scene's prefabs where the test needs it.</summary>
    protected static GameObject Place(GameObject prefab, float x, float y)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0.1f), Quaternion.identity);
    }

    /// <summary>Drops a rock on the hero and waits until the score menu shows.</summary>
    protected void DieAndWaitForScoreMenu()
    {
        Place(World.m_goFallingRockObstaclePrefab, X("Player"), Y("Player") + 0.2f);
        host.Wait(5.5f);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
    }
}
