/*
 * On every enable, resets the local rotation and position of each listed transform to stored
 * values.
 */
using UnityEngine;

public class RestoreStyle2 : MonoBehaviour 
{
    public Vector3[] restoreRotation;
    public Vector3[] restorePosition;
    public Transform[] restoreGoList;

    void OnEnable()
    {
        // The three arrays are read in parallel by index, so both value arrays must be at least as
        // long as restoreGoList.
        for (int i = 0; i < restoreGoList.Length; i++)
        {
            restoreGoList[i].localEulerAngles = restoreRotation[i];
            restoreGoList[i].localPosition = restorePosition[i];
        }
    }
}
