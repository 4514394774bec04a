// Stand-in for 2D Toolkit's text mesh and its font asset (tk2dTextMesh, tk2dFontData).
using UnityEngine;

/// <summary>A bitmap font asset.</summary>
public class tk2dFontData : MonoBehaviour
{
}

/// <summary>A text label drawn with a tk2dFontData font.</summary>
public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";

    public tk2dFontData font { get; set; }
}
