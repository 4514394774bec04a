/*
 * Runs the first start panel. StartGame hides the banner and the panel, shows the progress bar
 * only when the saved level is past the tutorial, and sets IsGame so cars respond. OpenCarPool
 * shows the shop.
 */
using UnityEngine;
using RoadCar.Sprite;

namespace RoadCar.Sprite
{
    public class GameStartPanelCtrl : MonoBehaviour
    {
        public GameObject topBanerObj;
        public GameObject topProgress;
        public CarPoolPanelCtrl carPoolPanel;

        public void StartGame()
        {
            if (LocalData.GetLevelInt() > 0)
            {
                topProgress.SetActive(true);
            }
            topBanerObj.SetActive(false);
            this.gameObject.SetActive(false);
            GameMainCtrl.instance.IsGame = true;
        }

        public void OpenCarPool()
        {
            carPoolPanel.gameObject.SetActive(true);
        }
    }
}
