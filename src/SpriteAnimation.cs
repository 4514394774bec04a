/*
 * Loops the sprites in ActionArray on the attached Image at AnimSpeed frames per second, starting
 * from NowFrameIndex clamped into the array.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent, RequireComponent(typeof(Image))]
public class SpriteAnimation : MonoBehaviour
{
    private Image mRender;

    public Sprite[] ActionArray;
    public int NowFrameIndex;
    private float AnimTimer;
    public float AnimSpeed = 6f;
    private float AnimTimeInterval;

    void Awake()
    {
        mRender = GetComponent<Image>();
        // Computed once, so later AnimSpeed changes have no effect; with the default of 6 a frame
        // lasts about 0.167 s.
        AnimTimeInterval = 1 / AnimSpeed;
        if (ActionArray.Length > 0)
        {
            if (NowFrameIndex < 0)
                NowFrameIndex = 0;
            if (NowFrameIndex >= ActionArray.Length)
                NowFrameIndex = ActionArray.Length - 1;
            mRender.overrideSprite = ActionArray[NowFrameIndex];
        }
    }

    void Update()
    {
        if (ActionArray.Length <= 0)
            return;
        AnimTimer += Time.deltaTime;
        if (AnimTimer >= AnimTimeInterval)
        {
            // Subtracting the interval keeps leftover time, so the average rate holds; at most one
            // frame advances per Update, and the index wraps to 0 after the last sprite.
            AnimTimer -= AnimTimeInterval;
            NowFrameIndex++;
            NowFrameIndex %= ActionArray.Length;
            mRender.overrideSprite = ActionArray[NowFrameIndex];
        }
    }
}
