/*
 * Drives the progress bar at the top of a level. ReStartGame stores the target points and labels
 * the current and next level. AddProgressBar shows "points/target" and fills the bar.
 * ResetProgress empties the bar for a retry while keeping the stored target. The yellow marker is
 * shown once the bar is full.
 */
using UnityEngine;
using RoadCar.Sprite;

namespace RoadCar.Sprite
{
    public class GameMainProgressCtrl : MonoBehaviour
    {
        public tk2dTextMesh curLevelText;
        public tk2dTextMesh nextLevelText;
        public GameObject yellowObj;
        public tk2dUIProgressBar progressBar;
        public tk2dTextMesh centerText;
        public tk2dTextMesh addMoneyText;
        private int _overPoint;


        public void ReStartGame(int curLevel, int overPoint)
        {
            _overPoint = overPoint;
            curLevelText.text = curLevel.ToString();
            nextLevelText.text = (curLevel + 1).ToString();
            yellowObj.SetActive(false);
            progressBar.Value = 0;
            centerText.text = "0/" + overPoint.ToString();
        }

        public void ResetProgress() {

            progressBar.Value = 0;
            centerText.text = "0/" + _overPoint.ToString();
            yellowObj.SetActive(false);
        }

        public void AddProgressBar(int curPoint,int curParamPoint)
        {
            centerText.text = curPoint.ToString() + "/" + _overPoint.ToString();
            // Float division gives the ratio; 45 of 60 gives 0.75. The marker check reads the
            // value back from the bar.
            progressBar.Value = curPoint * 1.0f / _overPoint;
            if (progressBar.Value >= 1)
            {
                yellowObj.SetActive(true);
            }
            else
            {
                yellowObj.SetActive(false);
            }
        }

        private void PlayAnimation()
        {
            // ScaleFrom pops the text from 1.75 back to its current scale.
            iTween.ScaleFrom(addMoneyText.gameObject, iTween.Hash("scale", new Vector3(1.75f, 1.75f, 1f), "time", 0.5f, "easetype", "easeOutElastic"));
        }

  
    }
}
