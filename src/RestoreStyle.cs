/*
 * On every enable, resets this object's local rotation to the stored Euler angles, undoing changes
 * made while it was in use.
 */
using UnityEngine;

public class RestoreStyle : MonoBehaviour
{
    public Vector3 restoreRotation;

    void OnEnable()
    {
        transform.localEulerAngles = restoreRotation;
    }

}
