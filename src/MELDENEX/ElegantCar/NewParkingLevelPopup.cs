/*
 * Shows the reward for the player's current parking level and pays it out, either once through the
 * free button or doubled after a rewarded ad. Show reads the level's ParkingLevelData, hides
 * reward icons whose amount is empty and repositions the rest. Each payout path (OnClickGet,
 * PayBonus, PayOneBonus) reads the same entry again, adds diamonds and coins to the player, and
 * sends the bonus event with 3 when both diamonds and coins are present or 1 when only diamonds
 * are. The ad path first registers OnAdsReqCallBack, which registers OnAdsPlayCallBack only after
 * a successful load; that handler pays double on completion and the single reward on cancel or
 * play failure.
 */
using System;
using DG.Tweening;
using G_Engine;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar{
     public class NewParkingLevelPopup : BaseScreen,IAdsInterface{
        public Text mLevel;
        public Text mParkingPrizeNum;
        public Text mDiamondNum;
        public Text mCoinsPrizeNum;
        public GameObject mPark;
        public GameObject mDiamond;
        public GameObject mCoins;
        public Transform mEffect;
        public GameObject FreeGetButton;
        /// <summary>
        /// Degrees added to mEffect's z rotation on every frame, so the spin rate follows the frame
        /// rate; at 60 fps the default of -3 turns 180 degrees per second in the negative
        /// direction.
        /// </summary>
        public int mRotateSpeed = -3;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first video tap always passes the one-second check
        /// in OnClickVideo.
        /// </summary>
        private DateTime lastClick;
        /// <summary>
        /// Set back to true by every Show and set to false by OnClickGet, so a second tap on the
        /// free button before the popup is shown again pays nothing.
        /// </summary>
        private bool canClickGet = true;

        public Image title_Sprite;
        public Image level_Sprite;
        public Image recive_Sprite;
        public Image free_Sprite;
        public Image Parking_Sprite;
        /// <summary>
        /// Start runs once per object, so the localized sprites are assigned only the first time
        /// the popup becomes active, not on every Show.
        /// </summary>
        private void Start() {
            SetLanguageUI();
        }

        private void SetLanguageUI() {
            LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite, UISpriteNameType.NewParkingPopup_titleSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(level_Sprite, UISpriteNameType.NewParkingPopup_levelSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(recive_Sprite, UISpriteNameType.NewParkingPopup_reciveSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(free_Sprite, UISpriteNameType.NewParkingPopup_freeReciveSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(Parking_Sprite, UISpriteNameType.NewParkingPopup_ParkingSprite);
        }

        private void Update() {
            mEffect.Rotate(0, 0, mRotateSpeed);
        }

        public override void Show() {
            base.Show();
            mLevel.text = PlayerInfoManager.Instance.playerInfo.parkingLevel.ToString();
            // The entry for level N is read at key N - 1 (level 5 reads key 4), and only while the
            // level is below the number of entries; otherwise the else branch logs and closes the
            // popup without filling any text.
            if (PlayerInfoManager.Instance.playerInfo.parkingLevel < ParkingLevelManager.parkingLevelDic.Count) {
                ParkingLevelData thisLevelData = ParkingLevelManager.parkingLevelDic[PlayerInfoManager.Instance.playerInfo.parkingLevel - 1];
                mPark.SetActive(thisLevelData.parkingBonus != 0);
                mDiamond.SetActive(thisLevelData.diamondBonus != 0);
                // Coins are shown only when coinBonus is greater than a default-constructed
                // BigInt; the same comparison decides the coin cases in the layout and payout code
                // below.
                mCoins.SetActive(!(thisLevelData.coinBonus <= new BigInt()));
                // Diamond placement: x = -9 when it is the only one of diamonds, parking and coins
                // that can be shown; x = 103 when parking is also shown; otherwise x = -103,
                // leaving the other side to the coins.
                if (thisLevelData.parkingBonus == 0 && thisLevelData.coinBonus <= new BigInt())
                    mDiamond.transform.localPosition = new Vector3(-9, -34, 0);
                else if (thisLevelData.parkingBonus != 0)
                    mDiamond.transform.localPosition = new Vector3(103, -34, 0);
                else
                    mDiamond.transform.localPosition = new Vector3(-103, -34, 0);
                
                // A parking-only reward hides the free button and centers the parking icon at x =
                // -9; any coin or diamond reward shows the button and moves parking left to x =
                // -104.
                if (thisLevelData.coinBonus <= new BigInt() && thisLevelData.diamondBonus == 0) {
                    FreeGetButton.SetActive(false);
                    mPark.transform.localPosition = new Vector3(-9, -45, 0);
                }
                else {
                    FreeGetButton.SetActive(true);
                    mPark.transform.localPosition = new Vector3(-104, -45, 0);
                }
                // All three amounts are written even for icons hidden above.
                mParkingPrizeNum.text = "+" + thisLevelData.parkingBonus;
                mDiamondNum.text = "+" + thisLevelData.diamondBonus;
                mCoinsPrizeNum.text = "+" + thisLevelData.coinBonus.GetShowNum();
            }
            else {
                Debug.LogError("should not show popup because the max parking level is 30.check the level! ");
                ScreenManager.Instance.ClosePopup();
            }
            canClickGet = true;
        }
        public void OnClickGet() {
            // The click sound plays before the guard, so a blocked tap is still heard.
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
            if (canClickGet == false) {
                return;
            }
            // The popup closes before the payout, and the level is read again here, so the reward
            // follows the level at the moment of the click rather than the one shown.
            ScreenManager.Instance.ClosePopup();
            canClickGet = false;
            if (PlayerInfoManager.Instance.playerInfo.parkingLevel < ParkingLevelManager.parkingLevelDic.Count) {
                ParkingLevelData thisLevelData = ParkingLevelManager.parkingLevelDic[PlayerInfoManager.Instance.playerInfo.parkingLevel - 1];
                PlayerInfoManager.Instance.AddDiamond(thisLevelData.diamondBonus);
                PlayerInfoManager.Instance.AddCoins(thisLevelData.coinBonus);
                // Event argument 3 means diamonds and coins, 1 means diamonds only; a coins-only
                // reward sends no bonus event.
                if (thisLevelData.diamondBonus != 0 && !(thisLevelData.coinBonus <= new BigInt())) {
                    G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName, 3);
                }
                else if (thisLevelData.diamondBonus != 0) {
                    G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName, 1);
                }

            }
        }
        
        public void OnClickVideo() {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
            // lastClick is updated even on rejected taps, so fast tapping keeps extending the
            // block: taps at 0 s, 0.5 s and 1.2 s give gaps of 0.5 and 0.7, and both later taps
            // are ignored.
            TimeSpan lTimeSpan = DateTime.Now - this.lastClick;
            this.lastClick = DateTime.Now;
            if (lTimeSpan.TotalSeconds < 1) {
                Debug.Log("can not click again");
                return;
            }
            // Removing before adding keeps exactly one subscription however often the button
            // passes the debounce.
            AdsManager.Instance.ReqAdsCallBackActions -= this.OnAdsReqCallBack;
            AdsManager.Instance.ReqAdsCallBackActions += this.OnAdsReqCallBack;
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.ParkLevel);
        }
        /// <summary>
        /// 广告请求回调方法
        /// </summary>
        /// <param name="ret"></param>
        public void OnAdsReqCallBack(int ret) {
            // Unsubscribes first so each ad request is answered once; on a failed load nothing is
            // paid and the popup stays open.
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
            // Removed on entry so one play result is handled once; result codes other than the
            // three below do nothing and leave the popup open.
            AdsManager.Instance.ShowAdsCallBackActions -= this.OnAdsPlayCallBack;
            switch (ret) {
                case (int)AdsEnum.RewardVideoPlayCode.Cancel:
                    //第三方种类说用户放弃奖励
                    Debug.Log("user cancel");
                    // A cancelled or failed video still grants the single reward through
                    // OnAdsFailed, which also closes the popup.
                    this.OnAdsFailed();
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.Completed:
                    //第三方种类说给予用户奖励
                    this.PayBonus();
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.PlayFailed:
                    //第三方种类表示不可预期错误
                    Debug.Log("unexpected bug");
                    this.OnAdsFailed();
                    break;
            }
        }
        
        /// <summary>
        /// Pays twice the level's reward: diamonds with an int multiply (5 becomes 10) and coins
        /// with BigInt * 2f. It does not touch canClickGet.
        /// </summary>
        public void PayBonus() {
                 ScreenManager.Instance.ClosePopup();
                 if (PlayerInfoManager.Instance.playerInfo.parkingLevel < ParkingLevelManager.parkingLevelDic.Count) {
                     ParkingLevelData thisLevelData = ParkingLevelManager.parkingLevelDic[PlayerInfoManager.Instance.playerInfo.parkingLevel - 1];
                     PlayerInfoManager.Instance.AddDiamond(2 *thisLevelData.diamondBonus);
                     PlayerInfoManager.Instance.AddCoins(thisLevelData.coinBonus * 2f);
                     if (thisLevelData.diamondBonus != 0 && !(thisLevelData.coinBonus <= new BigInt())) {
                         G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName, 3);
                     }
                     else if (thisLevelData.diamondBonus != 0) {
                         G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName, 1);
                     }
                 }
        }

        /// <summary>
        /// Closes first, then pays the unmultiplied reward, matching the free button without its
        /// click guard.
        /// </summary>
        public void OnAdsFailed() {
                 ScreenManager.Instance.ClosePopup();
                 PayOneBonus();
        }
        /// <summary>
        /// 领取奖励的方法
        /// </summary>
        public void PayOneBonus() {
                 // Same level check, payout and bonus event as OnClickGet, without closing the
                 // popup or changing canClickGet.
                 if (PlayerInfoManager.Instance.playerInfo.parkingLevel < ParkingLevelManager.parkingLevelDic.Count) {
                     ParkingLevelData thisLevelData = ParkingLevelManager.parkingLevelDic[PlayerInfoManager.Instance.playerInfo.parkingLevel - 1];
                     PlayerInfoManager.Instance.AddDiamond(thisLevelData.diamondBonus);
                     PlayerInfoManager.Instance.AddCoins(thisLevelData.coinBonus);
                     if (thisLevelData.diamondBonus != 0 && !(thisLevelData.coinBonus <= new BigInt())) {
                         G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName, 3);
                     }
                     else if (thisLevelData.diamondBonus != 0) {
                         G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName, 1);
                     }
                 }
        }
     }
}
