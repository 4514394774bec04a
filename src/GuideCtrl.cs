/*
 * Each time it is enabled, shows the left and right guide objects only when the stored
 * "PlayerLevel" is 1, and hides both otherwise.
 */
using UnityEngine;

public class GuideCtrl : MonoBehaviour
{
    public GameObject leftObj;
    public GameObject rightObj;
    private void OnEnable()
    {
        //辅助线
        if (PrefsData.GetInt("PlayerLevel") == 1)
        {
            leftObj.SetActive(true);
            rightObj.SetActive(true);
        }
        else
        {
            leftObj.SetActive(false);
            rightObj.SetActive(false);
        }
    }
}
