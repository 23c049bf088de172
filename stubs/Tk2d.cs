// Stand-in for 2D Toolkit's sprite classes, written from what src/ calls. It is not 2D Toolkit:
// nothing is drawn; a sprite only knows its colour, sprite, clip and flip, a text mesh its text.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public int spriteId;
    /// <summary>The sprite collection's names in order, filled by whoever builds the object.</summary>
    public List<string> spriteNames = new List<string>();

    public int GetSpriteIdByName(string name) { return spriteNames.IndexOf(name); }
}

public class tk2dAnimatedSprite : tk2dSprite
{
    public string playingClip;
    public bool flippedX;

    public void Play(string clip) { playingClip = clip; }

    public void FlipX() { flippedX = !flippedX; }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public string shownText = "";

    public void Commit() { shownText = text; }
}
