// Stand-in for 2D Toolkit's UI controls (tk2dUIProgressBar, tk2dUIScrollableArea).
using UnityEngine;

/// <summary>A bar filled to Value, kept within 0..1.</summary>
public class tk2dUIProgressBar : MonoBehaviour
{
    float value;

    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}

/// <summary>A scrolling area whose content is ContentLength long.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength { get; set; }
}
