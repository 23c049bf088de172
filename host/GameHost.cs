using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game: sets up an Android phone with a 480 x 800 screen, loads the
/// intro and runs frames of 1/60 s, turning the commands into touches, keys and focus changes.
/// </summary>
public sealed class GameHost
{
    public const float FrameSeconds = 1f / 60;

    public GameHost(string prefsFile)
    {
        Engine.Reset();
        Application.platform = RuntimePlatform.Android;
        SystemInfo.deviceType = DeviceType.Handheld;
        Screen.width = 480;
        Screen.height = 800;
        Input.touches = new Touch[0];
        Input.keysHeld.Clear();
        Input.mouseButtonHeld = false;
        PlayerPrefs.Open(prefsFile);
        Scenes.Register();
        Engine.LoadScene(0);
    }

    public void Frame() { Engine.Frame(FrameSeconds); }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameSeconds); i++) Frame();
    }

    void Finger(Vector2 position, Vector2 delta, TouchPhase phase)
    {
        Input.touches = new[] { new Touch { position = position, deltaPosition = delta, phase = phase } };
        Frame();
    }

    /// <summary>A finger down at the pixel for one frame, lifted the next.</summary>
    public void Tap(float x, float y)
    {
        Finger(new Vector2(x, y), new Vector2(0, 0), TouchPhase.Began);
        Finger(new Vector2(x, y), new Vector2(0, 0), TouchPhase.Ended);
        Input.touches = new Touch[0];
    }

    /// <summary>A finger at the pixel that moves dx pixels across in one frame, then is lifted.</summary>
    public void Swipe(float x, float y, float dx)
    {
        Finger(new Vector2(x, y), new Vector2(0, 0), TouchPhase.Began);
        Finger(new Vector2(x + dx, y), new Vector2(dx, 0), TouchPhase.Moved);
        Finger(new Vector2(x + dx, y), new Vector2(0, 0), TouchPhase.Ended);
        Input.touches = new Touch[0];
    }

    /// <summary>The back key, held for two frames so that one fixed step, where the scripts read it, sees it.</summary>
    public void Back()
    {
        Input.keysHeld.Add(KeyCode.Escape);
        Frame();
        Frame();
        Input.keysHeld.Remove(KeyCode.Escape);
    }

    public void Pause() { Engine.SendToAll("OnApplicationPause", true); }

    /// <summary>The screen pixel where a tap reaches the centre of the named object.</summary>
    public Vector2 PixelOf(string name)
    {
        return Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
    }

    public string Look()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene " + Engine.LoadedLevelName + " timeScale " + F(Time.timeScale));
        foreach (GameObject go in Engine.Objects())
        {
            sb.Append(go.name + " " + go.transform.position);
            if (go.GetComponent<Collider>() != null)
            {
                Vector2 p = Camera.main.WorldToScreenPoint(go.transform.position);
                sb.Append(" tap " + Math.Round(p.x) + " " + Math.Round(p.y));
            }
            tk2dSprite sprite = go.GetComponent<tk2dSprite>();
            if (sprite != null && sprite.spriteId >= 0 && sprite.spriteId < sprite.spriteNames.Count)
                sb.Append(" sprite " + sprite.spriteNames[sprite.spriteId] + " " + sprite.color);
            tk2dAnimatedSprite anim = sprite as tk2dAnimatedSprite;
            if (anim != null) sb.Append(" clip " + (anim.playingClip ?? "none") + (anim.flippedX ? " flipped" : ""));
            tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
            if (text != null) sb.Append(" text \"" + text.shownText + "\"");
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null && renderer.material.mainTexture != null) sb.Append(" texture " + renderer.material.mainTexture.name);
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null)
                sb.Append(audio.isPlaying ? " audio playing" : " audio stopped").Append(audio.lastPlayedClip != null ? ", last clip " + audio.lastPlayedClip.name : "");
            sb.AppendLine();
        }
        return sb.ToString();
    }

    static string F(float f) { return f.ToString("0.#####", CultureInfo.InvariantCulture); }

    /// <summary>Runs one command line; false once the game has quit.</summary>
    public bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] n = w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        switch (w.Length == 0 ? "" : w[0])
        {
            case "tap": Tap(n[0], n[1]); break;
            case "swipe": Swipe(n[0], n[1], n[2]); break;
            case "back": Back(); break;
            case "pause": Pause(); break;
            case "wait": Wait(n[0]); break;
            case "look": Console.Write(Look()); break;
            case "": break;
            default: Console.WriteLine("commands: tap X Y, swipe X Y DX, back, pause, wait S, look"); break;
        }
        return !Engine.HasQuit;
    }
}
