// Stand-in for the 2D Toolkit plug-in: a text mesh holds its text and a sprite its sprite's name and
// colour. Nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dSprite : MonoBehaviour
{
    public string spriteName = "";
    public Color color = Color.white;

    public void SetSprite(string name) => spriteName = name;
}

namespace tk2dRuntime.TileMap
{
    // Imported by platform.cs only; nothing of it is used.
    static class Marker { }
}
