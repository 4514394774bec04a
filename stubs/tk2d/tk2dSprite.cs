// Stand-in for 2D Toolkit's sprites and sprite collections (tk2dBaseSprite, tk2dSprite, tk2dSpriteCollectionData).
using UnityEngine;

/// <summary>A sprite collection asset; sprites are picked from it by name.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
}

/// <summary>Shows one named sprite of its collection, tinted by color.</summary>
public class tk2dBaseSprite : MonoBehaviour
{
    Color tint = Color.white;
    public string spriteName { get; private set; }

    public tk2dSpriteCollectionData Collection { get; set; }

    public Color color
    {
        get { return tint; }
        set { tint = value; }
    }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}
