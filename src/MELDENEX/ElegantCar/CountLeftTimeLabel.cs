/*
 * Shows the remaining double-coin time each frame in TimeManager's mm:ss format and deactivates
 * its own GameObject when the time runs out; once inactive its Update stops, so it stays hidden
 * until something enables it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    [RequireComponent(typeof(Text))]
    public class CountLeftTimeLabel : MonoBehaviour
    {
        private Text doubleTimeLeft;
        // Use this for initialization
        void Start()
        {
            doubleTimeLeft = GetComponent<Text>();
        }
        // Update is called once per frame
        void Update()
        {
            if (PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds > 0)
            {
                doubleTimeLeft.text = TimeManager.Instance.GetTimeString(PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds);
            }
            else
            {
                if (this.gameObject.activeInHierarchy)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
