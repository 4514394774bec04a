/*
 * Runs the continue panel shown after a crash. OnStartDownTime requests an ad and starts a
 * ten-second countdown drawn on a radial fill image. If the countdown runs out, ReStart hides the
 * panel and shows the fail panel. AliveClick pauses the countdown and plays a video when IsCanMove
 * has been set from outside. AdAlive clears the road's cars, resumes play and hides the panel.
 * Coroutines are started and stopped by name, so each start replaces any running countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RoadCar.Sprite;
using UnityEngine.UI;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;

namespace RoadCar.Sprite
{
    public class ContinuePanelCtrl : MonoBehaviour
    {
        public Image downImage;
        /// <summary>
        /// Set through IsCanMove from outside; AliveClick checks it before playing the video.
        /// </summary>
        private bool isCanMove;
        public bool IsCanMove { get { return isCanMove; } set { isCanMove = value; } }

        public void OnStartDownTime()
        {
            AdManager.ReqShowAdvertismentType("2.4.9", 700001);
            StopCoroutine("TimeDownEnd");
            StartCoroutine("TimeDownEnd");
        }

        public void JumpOver()
        {
            ReStart();
        }


        public void AliveClick()
        {
            if (isCanMove)
            {
                StopCoroutine("TimeDownEnd");
                AdManager.PlayAdVideo(700001);
            }
            else
            {
                // Without IsCanMove, a toast is shown instead and the countdown keeps running.
                SDK.Scripts.App.GameSDK.GamePlat.DoAction(platActionID.actionShowToast, "广告缓存失败");
            }
        }

        public void AdAlive()
        {
            // The road is cleared but its points are kept, and IsGame is set back to true so play
            // resumes at once.
            StopCoroutine("TimeDownEnd");
            GameMainCtrl.instance.AliveCurRoad();
            this.gameObject.SetActive(false);
            GameMainCtrl.instance.IsGame = true;
        }

        /// <summary>
        /// The fill goes 1.0, 0.9 … 0.1, one step per second. After the tenth wait currTime reaches
        /// 0 and ReStart runs.
        /// </summary>
        System.Collections.IEnumerator TimeDownEnd()
        {
            downImage.fillAmount = 1;
            int currTime = 10;
            while (currTime > 0)
            {
                downImage.fillAmount = currTime / 10.0f;
                yield return new WaitForSeconds(1);
                currTime--;
                if (currTime <= 0)
                {
                    ReStart();
                }
            }
        }

        private void ReStart()
        {
            this.StopCoroutine("TimeDownEnd");
            this.gameObject.SetActive(false);
            GameMainCtrl.instance.OnShowFailPanel();
        }
    }
}
