/*
 * Shows two objects in turn, swapping them every gapTime seconds, and plays this object's
 * AudioSource on enable when background music is turned on.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour
{
    public GameObject Object;        // First Game Object
    public GameObject Object2;       // Second Game Object
    public float gapTime;            // Switch Time
    /// <summary>
    /// Seconds gathered since the last swap.
    /// </summary>
    float temp = 0;
    /// <summary>
    /// True means Object is the one currently meant to be shown. The first swap therefore hides
    /// Object, and until then both keep their scene state.
    /// </summary>
    bool IsDisplay = true;

    void OnEnable()
    {
        if (PrefsData.BgMusic)
        {
            // Needs an AudioSource on this same object.
            GetComponent<AudioSource>().Play();
        }
    }

    void Update()
    {
        Effect();
    }
    public void Effect()
    {

        temp += Time.deltaTime;
        // Resetting to 0 drops the overshoot. With gapTime 0.5 and two 0.3 s frames, the swap
        // happens at 0.6, and the next cycle starts from 0 rather than 0.1.
        if (temp >= gapTime)
        {
            if (IsDisplay)
            {
                Object.SetActive(false);
                Object2.SetActive(true);
                IsDisplay = false;
                temp = 0;
            }
            else
            {
                Object.SetActive(true);
                Object2.SetActive(false);
                IsDisplay = true;
                temp = 0;
            }
        }
    }
}
