/*
 * Shows the remaining time of a double-production boost and lets the player extend it, either by
 * paying diamonds or by watching a rewarded video. Each frame, Update reads leftPlusCoinsSeconds
 * to refresh an mm:ss label and a progress bar. The video path has two stages: OnClickFreeGet
 * subscribes the load callback and requests an ad. On a successful load, that callback subscribes
 * the play callback, which adds boost time only when the video completes. Each callback
 * unsubscribes itself when it fires.
 */
using System;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;
using MELDENEX;
namespace MELDENEX.ElegantCar
{
    public class DoubleProducePopup : BaseScreen
    {
        const int price = 3;
        /// <summary>
        /// Full scale of the progress bar. For example, 300 seconds left gives a fill of 300/600 =
        /// 0.5; Unity clamps fillAmount to the 0..1 range.
        /// </summary>
        const int max = 60 * 10;//10分钟
        public Text leftTime;
        public Text mPriceText;
        public Image mProgress;
        public GameObject videoButton;

        public Image useDiamonBg;
        public Image freeBg;
        public RawImage doubleBg;
        public Texture chineseBg;
        public Texture englishBg;

        void Start()
        {
            mPriceText.text = price.ToString();
            SetLanguageUI();
        }

        void SetLanguageUI()
        {
            LanguageCtrl.instance.UIImages.GetSpriteByName(useDiamonBg, UISpriteNameType.DoubleProdect_button);
            LanguageCtrl.instance.UIImages.GetSpriteByName(freeBg, UISpriteNameType.DoubleProdect_doubleGet);
            doubleBg.texture = englishBg;
        }

        void Update()
        {
            leftTime.text = GetTimeString();
            mProgress.fillAmount = PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds / (float)max;
        }

        public override void Show()
        {
            base.Show();
        }

        public void ClosePopup()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            SCREEN.UI.ScreenManager.Instance.ClosePopup();
        }

        public void OnClickAccecalate()
        {
            // Boost time is added only when UseDiamonds returns true; otherwise only a tip is
            // shown.
            if (PlayerInfoManager.Instance.UseDiamonds(price))
            {
                AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
                AudioManager.Instance.PlayAudio2D(Audios.GetBonusType, Audios.GetCoins, false, 0);
                TimeManager.Instance.AddPlusProduceTime();
            }
            else
            {
                SCREEN.UI.ScreenManager.Instance.ShowTips("no enough diamonds!");
            }
        }

        /// <summary>
        /// Starts as DateTime.MinValue, so the first tap's interval is huge and passes the
        /// one-second check.
        /// </summary>
        DateTime lastClick;
        public void OnClickFreeGet()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            TimeSpan ts = DateTime.Now - lastClick;
            // Updated before the check, so every tap, including an ignored one, restarts the
            // one-second window.
            lastClick = DateTime.Now;
            if (ts.TotalSeconds < 1)
            {
                Debug.Log("can not click again");
                return;
            }

            if (PlayerInfoManager.Instance.playerInfo.doubleLimitTimes <= 0)
            {
                SCREEN.UI.ScreenManager.Instance.ShowTips("no more videos!");
                return;
            }

            // Removing before adding keeps at most one subscription of this handler, so repeated
            // taps don't queue duplicate callbacks.
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            AdsManager.Instance.ReqAdsCallBackActions += OnAdsReqCallBack;
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.DoubleBonusUI);
        }

        public void OnAdsReqCallBack(int ret)
        {
            // Unsubscribing first means each ad request is handled once.
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            if (ret == (int)AdsEnum.AdsLoadState.LoadSucceed)
            {
                AdsManager.Instance.ShowAdsCallBackActions += OnAdsPlayCallBack;
            }
            else
            {
                Debug.Log("DoubleProducePopup request ad error!");
            }
        }

        public void OnAdsPlayCallBack(int ret)
        {
            AdsManager.Instance.ShowAdsCallBackActions -= OnAdsPlayCallBack;

            switch (ret)
            {
                case (int)AdsEnum.RewardVideoPlayCode.Cancel:
                    Debug.Log("user cancel");
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.Completed:
                    // A video use is spent only on Completed; Cancel and PlayFailed leave the
                    // count and the boost time unchanged.
                    PlayerInfoManager.Instance.playerInfo.doubleLimitTimes--;
                    PlayerInfoManager.Instance.SaveData();
                    TimeManager.Instance.AddPlusProduceTime();
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.PlayFailed:
                    Debug.Log("unexpected bug");
                    break;
            }
        }

        string GetTimeString()
        {
            //格式化剩余时间
            float floorH = Mathf.FloorToInt(PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds / (60 * 60f));
            // Example: 3725 seconds gives floorH 1, then floorM floor(62.08 - 60) = 2, then floorS
            // 3725 - 120 - 3600 = 5.
            float floorM = Mathf.FloorToInt(PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds / 60f - floorH * 60);
            float floorS = Mathf.FloorToInt(PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds - floorM * 60 - floorH * 3600);
            // Hours are left out, so 3725 seconds shows as "02:05".
            return floorM.ToString("00") + ":" + floorS.ToString("00");
        }
    }
}
