/*
 * Runs the start panel shown between levels. OnInit plays an ad, then SetCarSprite refreshes the
 * coin label and the car preview. SetCarSprite shows the first car the player does not own and
 * pulses it when it is affordable. OnNextClick reports a level start, requests an ad, records a
 * timer index, sets IsGame and shows the progress bar, then hides the panel and the top bar. The
 * car pool panel calls SetCarSprite when it closes, so the preview follows purchases.
 */
using UnityEngine;
using RoadCar.Sprite;
using static SDK.Scripts.App.GameSDK;
using FrameWork.Scripts.Module;
using DG.Tweening;

namespace RoadCar.Sprite
{
    public class NormalStartPanelCtrl : MonoBehaviour
    {
        public tk2dTextMesh winPanelMoney;
        public tk2dSprite carStyle;
        public Transform newCarObj;
        public GameObject topObj;
        public CarPoolPanelCtrl carPoolPanelCtrl;
        private Tween tranfTween;

        public void OnInit()
        {
            AdManager.PlayAdRandom(700003);
            SetCarSprite();
            topObj.SetActive(true);
        }

        public void OpenPool()
        {
            carPoolPanelCtrl.gameObject.SetActive(true);
        }

        public void OnNextClick()
        {
            int levelInt = LocalData.GetLevelInt();
            ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(levelInt, GFW_Report.ReportGameStyle.Start, GFW_Report.ReportGameId.RoadGame);
            AdManager.ReqShowAdvertismentType("1.5", 700005);
            var time = AdManagerCtrl.instance.OnStartTimer();
            AdManager.AddIndex(time, 700003);
            GameMainCtrl.instance.IsGame = true;
            GameMainCtrl.instance.progressCtrl.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
            topObj.SetActive(false);
        }

        public void SetCarSprite()
        {
            winPanelMoney.text = LocalData.GetPlayerUserCoin().ToString();
            // Shows the first unowned car in id order; when all are owned the old sprite remains.
            // The old pulse is stopped before the search, so an unaffordable or owned car never
            // keeps pulsing.
            KillTween();
            // Cars are read by keys 1 through Count. The preview sprite is named from carnameid,
            // while CarCtrl names in-game sprites from id.
            for (int a = 1; a <= DataManager.RoadCarDic.Count; a++)
            {
                RoadCarModel model = DataManager.RoadCarDic[a];
                if (!LocalData.GetCurCarHas(model.carnameid))
                {
                    if(LocalData.GetPlayerUserCoin() >= model.price)
                    {
                        tranfTween = newCarObj.DOScale(new Vector3(1.05f, 1.05f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
                    }
                    
                    carStyle.SetSprite("car_" + model.carnameid.ToString());
                    break;
                }
            }
        }

        /// <summary>
        /// Nulls the tween and always resets the scale, so calling it with no tween still leaves
        /// the preview at full size.
        /// </summary>
        private void KillTween()
        {
            if (tranfTween != null)
            {
                tranfTween.Kill();
                tranfTween = null;
            }
            newCarObj.localScale = Vector3.one;
        }

    }
}
