/*
 * Runs the fail panel. SetMoney reports a fail event for the saved level, requests an ad and shows
 * the reward amount. ReciveWinMoney shrinks animationObj with iTween; when the tween ends,
 * ScaleComplete hides the panel, clears the road and progress, and reopens the start panel with an
 * elastic pop. DoubleClick plays a video when IsCanMove allows it. ReciveDoubleWinMoney adds the
 * shown amount to the coins and then takes the normal collect path; ReciveWinMoney itself adds no
 * coins.
 */
using UnityEngine;
using RoadCar.Sprite;
using static SDK.Scripts.App.GameSDK;
using FrameWork.Scripts.Module;
using SDK.Scripts.Plat;
using DG.Tweening;

namespace RoadCar.Sprite
{
    public class FailPanelCtrl : MonoBehaviour
    {
        public GameObject animationObj;

        public tk2dTextMesh winPanelMoney;
        public NormalStartPanelCtrl normalStartCtrl;

        private bool isCanMove;
        public bool IsCanMove { get { return isCanMove; } set { isCanMove = value; } }
        public void DoubleClick()
        {
            if(isCanMove)
            {
                AdManager.PlayAdVideo(700006);
            }
            else
            {
                SDK.Scripts.App.GameSDK.GamePlat.DoAction(platActionID.actionShowToast, "广告缓存失败");
            }
        }

        public void SetMoney(int money)
        {
            int levelInt = LocalData.GetLevelInt();
            ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(levelInt, GFW_Report.ReportGameStyle.Fail, GFW_Report.ReportGameId.RoadGame);
            AdManager.ReqShowAdvertismentType("4.2.9", 700006);
            winPanelMoney.text = money.ToString();
        }



        public void ReciveDoubleWinMoney()
        {
            // The amount is parsed back from the label, so it equals the value SetMoney wrote
            // there.
            LocalData.AddPlayerUserCoin(int.Parse(winPanelMoney.text));
            ReciveWinMoney();
        }

        /// <summary>
        /// iTween calls this by name through oncomplete on this GameObject. It resets animationObj
        /// to full scale so the next opening does not start shrunk to zero.
        /// </summary>
        private void ScaleComplete() {
            this.gameObject.SetActive(false);
            animationObj.transform.localScale = Vector3.one;
            GameMainCtrl.instance.ClearCurRoad();
            normalStartCtrl.gameObject.SetActive(true);
            normalStartCtrl.OnInit();
            // ScaleFrom plays the start panel from 0.85 up to its current scale.
            iTween.ScaleFrom(normalStartCtrl.gameObject, iTween.Hash("scale", new Vector3(0.85f, 0.85f, 1f), "time", 0.5f, "easetype", "easeOutElastic"));
        }

        public void ReciveWinMoney()
        {
            iTween.ScaleTo(animationObj, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.3f, "easetype", "linear", "oncomplete", "ScaleComplete", "oncompletetarget", this.gameObject));
        }
    }
}
