/*
 * Runs the win panel. SetMoney reports the win for the current level, requests an ad and shows the
 * amount. The player then collects it either normally or, if an ad is ready, doubled. Collecting
 * shrinks the panel; when that tween ends, the game moves to the next level and brings up the
 * start panel.
 */
using UnityEngine;
using FrameWork.Scripts.Module;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 获胜界面
    /// </summary>
    public class WinPanelCtrl : MonoBehaviour
    {
        public GameObject animationObj;
        public tk2dTextMesh winPanelMoney;
        public NormalStartPanelCtrl normalStartCtrl;
        private bool isCanMove;

        public bool IsCanMove
        {
            get
            {
                return isCanMove;
            }
            set
            {
                isCanMove = value;
            }
        }

        public void SetMoney(int money)
        {
            int levelvalue = LocalData.GetLevelInt();
            ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(levelvalue,GFW_Report.ReportGameStyle.Win,GFW_Report.ReportGameId.RoadGame);
            AdManager.ReqShowAdvertismentType("2.4.9",700002);
            winPanelMoney.text = money.ToString();
        }
       /// <summary>
        /// 播放过场动画
        /// </summary>
        void ScaleComplete()
        {
            gameObject.SetActive(false);
            // The scale is restored here because ReciveWinMoney shrank it to zero, so the next win
            // shows at full size.
            animationObj.transform.localScale = Vector3.one;
            GameMainCtrl.instance.GoNextLevel();
            normalStartCtrl.gameObject.SetActive(true);
            GameMainCtrl.instance.progressCtrl.gameObject.SetActive(false);
            normalStartCtrl.OnInit();
            iTween.ScaleFrom(normalStartCtrl.gameObject, iTween.Hash("scale",new Vector3(0.85f,0.85f,1.0f), "time", 0.5f, "easetype", "easeOutElastic"));
       }
        /// <summary>
        /// isCanMove is set from outside through IsCanMove; when it is false, a toast appears
        /// instead of the video.
        /// </summary>
        public void DoubleClick()
        {
            if (isCanMove)
            {
                AdManager.PlayAdVideo(700002);
            }
            else
            {
                GamePlat.DoAction(platActionID.actionShowToast, "广告缓存失败");
            }
        }
        //双倍领取金币
        public void ReciveDoubleWinMoney()
        {
            // The shown amount is parsed back from the text SetMoney wrote and added once more
            // before the normal collect.
            LocalData.AddPlayerUserCoin(int.Parse(winPanelMoney.text));
            ReciveWinMoney();
        }
        //领取金币
        public void ReciveWinMoney()
        {
            iTween.ScaleTo(animationObj, iTween.Hash("scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 0.3f, "easetype", "linear", "oncomplete", "ScaleComplete", "oncompletetarget", this.gameObject));
        }
    }
}
