/*
 * Fits this object's y scale to the level's parking count on enable: 6 spaces give 270 / 6 = 45,
 * times 0.217 ≈ 9.77.
 */
using UnityEngine;

public class ControlObsScale : MonoBehaviour
{
    public float scaleProp = 0.217f;
    private void OnEnable()
    {
        LevelDataModel levelModel = DataManager.GetDicLevelModel();
        if (levelModel != null)
        {
            float spacing = 270f / levelModel.parkingnum;
            transform.localScale = new Vector3(transform.localScale.x, spacing * scaleProp, transform.localScale.z);
        }
    }
}
