/*
 * Offers the coins produced while the player was away and grants them once or doubled after a
 * rewarded ad. Show computes leaveNum from the coins-per-second rate and the away time reported by
 * TimeManager and displays it. GetCoins adds it directly, while GetDoubleCoins requests an ad
 * whose completion leads to PayBonus adding twice that amount. Both payout paths refresh the coin
 * display, store the current time as lastLeftTime so the next away period is counted from now,
 * close the popup and send bonus event 2.
 */
using G_Engine;
using SCREEN.UI;
using System;
using UnityEngine;
using UnityEngine.UI;


namespace MELDENEX.ElegantCar {
    public class OfflinePopup : BaseScreen {
        public Text mTotal;
        public Transform mEffects;
        public int mRotateSpeed;
        /// <summary>
        /// Initialised to the creation time, so a double-coins tap within one second of the popup
        /// object being created is ignored.
        /// </summary>
        private DateTime lastClick = DateTime.Now;
        /// <summary>
        /// Set by each Show and read by both payouts; it keeps the last computed value until Show
        /// runs again.
        /// </summary>
        private BigInt leaveNum;

        public Text titleDes;
        public Image title_Sprite;
        public Image recive_Sprite;
        public Image double_Sprite;
        private void Start() {
            SetLanguageUI();
        }

        private void SetLanguageUI() {
            LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite, UISpriteNameType.OfficeLine_title);
            LanguageCtrl.instance.UIImages.GetSpriteByName(recive_Sprite, UISpriteNameType.OfficeLine_recive);
            LanguageCtrl.instance.UIImages.GetSpriteByName(double_Sprite, UISpriteNameType.OfficeLine_doubleRecive);
            // Written after the sprites, so this fixed English line replaces whatever titleDes
            // held in the prefab.
            titleDes.text = "Come and claim your free coins!";
        }
        public override void Show() {
            base.Show();
            // The rate is multiplied by the away time cast to float; for example 12 coins per
            // second over 600 seconds gives 7200.
            leaveNum =ScreenDataManager.Instance.ProduceCoinsPerSecond() * (float)TimeManager.Instance.LeaveTotalTime();
            mTotal.text =  leaveNum.GetShowNum();
        }


        private void Update() {
            mEffects.Rotate(0, 0, mRotateSpeed);
        }

        /// <summary>
        /// Closes without paying and without touching lastLeftTime, so the away time is not reset.
        /// </summary>
        public void ClosePopup() {
            ScreenManager.Instance.ClosePopup();
        }

        public void GetCoins() {
            AudioManager.Instance.PlayAudio2D(Audios.GetBonusType, Audios.GetCoins);
            PlayerInfoManager.Instance.AddCoins(leaveNum);
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshOwnCoinsEventName);
            // lastLeftTime is stamped before closing so the same away period cannot be claimed
            // twice.
            PlayerInfoManager.Instance.playerInfo.lastLeftTime = TimeManager.Instance.DateTimeToStamp(DateTime.Now);
            ScreenManager.Instance.ClosePopup();
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName,2);
        }
        public void GetDoubleCoins() {
            TimeSpan lTimeSpan = DateTime.Now - this.lastClick;
            this.lastClick = DateTime.Now;
            // Taps less than one second apart are dropped, and the sound below only plays once a
            // tap passes.
            if (lTimeSpan.TotalSeconds < 1) {
                Debug.Log("can not click again");
                return;
            }
            AudioManager.Instance.PlayAudio2D(Audios.GetBonusType, Audios.GetCoins);
            AdsManager.Instance.ReqAdsCallBackActions -= this.OnAdsReqCallBack;
            // Removing before adding leaves a single subscription after repeated taps.
            AdsManager.Instance.ReqAdsCallBackActions += this.OnAdsReqCallBack;
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.OfflineUI);
        }
        /// <summary>
        /// 广告请求回调方法
        /// </summary>
        /// <param name="ret"></param>
        public void OnAdsReqCallBack(int ret) {
            // Handled once per request; a failed load only logs and the popup stays open with both
            // buttons.
            AdsManager.Instance.ReqAdsCallBackActions -= this.OnAdsReqCallBack;
            if (ret == (int)AdsEnum.AdsLoadState.LoadSucceed) {
                //请求成功
                AdsManager.Instance.ShowAdsCallBackActions += this.OnAdsPlayCallBack;
            }
            else {
                //请求失败
                Debug.Log("DoubleProducePopup request ad error!");
            }
        }
        /// <summary>
        /// 广告播放回调方法
        /// </summary>
        /// <param name="ret"></param>
        public void OnAdsPlayCallBack(int ret) {
            // A cancelled or failed video only logs, with no fallback payout; the player can still
            // use the single claim.
            AdsManager.Instance.ShowAdsCallBackActions -= this.OnAdsPlayCallBack;
            switch (ret) {
                case (int)AdsEnum.RewardVideoPlayCode.Cancel:
                    //第三方种类说用户放弃奖励
                    Debug.Log("user cancel");
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.Completed:
                    //第三方种类说给予用户奖励
                    this.PayBonus();
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.PlayFailed:
                    //第三方种类表示不可预期错误
                    Debug.Log("unexpected bug");
                    break;
            }
        }
        public void PayBonus() {
            // Doubles with BigInt * 2f, then stamps the time and closes exactly as GetCoins does.
            PlayerInfoManager.Instance.AddCoins(leaveNum * 2f);
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnRefreshOwnCoinsEventName);
            PlayerInfoManager.Instance.playerInfo.lastLeftTime = TimeManager.Instance.DateTimeToStamp(DateTime.Now);
            ScreenManager.Instance.ClosePopup();
             G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName,2);
        }
    }
}
