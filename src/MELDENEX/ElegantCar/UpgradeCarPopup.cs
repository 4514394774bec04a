/*
 * Offers to replace a car being placed with its upgrade from ScreenDataManager.GetUpgradeCars, in
 * return for watching a rewarded ad. Show reads the car type and place index from
 * ScreenDataManager and draws both cars. UpgradeCar requests an ad. OnAdsReqCallBack listens for
 * the play result only after a successful load. OnAdsPlayCallBack produces the target car on
 * completion, or the original car on cancel or failure, then closes the popup. The produced flag
 * lets Hide add the original car only when neither ad path has produced one.
 */
using FrameWork.Scripts.Module;
using SCREEN.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class UpgradeCarPopup : BaseScreen, IAdsInterface
    {
        CarType upgradeCar;
        CarType upgradeTargetCar;

        public Image upgradeCarImg;
        public Text upgradeCarName;
        public Text upgradeCarLv;

        public Text targetCarName;
        public Text targetCarLv;
        public Image targetCarImg;

        public Image title_Sprite;
        public Image level1_Sprite;
        public Image level2_Sprite;

        public Image free_Sprite;
        public Text desText;

        /// <summary>
        /// Time of the last upgrade tap. Its default DateTime value lets the first tap pass the
        /// one-second check.
        /// </summary>
        private DateTime lastClick;

        /// <summary>
        /// Place index passed to ProduceCar; -1 until Show reads it from ScreenDataManager.
        /// </summary>
        int upgradeIndex = -1;
        // Set once a car has been produced in the reserved place.
        bool produced;
        // Use this for initialization
        void Start()
        {
            SetLanguageUI();
        }

        void SetLanguageUI()
        {
            LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite, UISpriteNameType.UpgradeCar_titleSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(free_Sprite, UISpriteNameType.UpgradeCar_freeSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(level1_Sprite, UISpriteNameType.CarPopup_levelSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(level2_Sprite, UISpriteNameType.CarPopup_levelSprite);

            desText.text = "Upgrade to a premium car right away";
        }

        public override void Show()
        {
            base.Show();
            // Reset on each Show, so Hide produces a car for this opening unless an ad path does
            // first.
            produced = false;
            upgradeIndex = ScreenDataManager.Instance.needUpgradeCarIndex;
            upgradeCar = ScreenDataManager.Instance.needUpgradeCarType;
            // Both the car to upgrade and its target are looked up in Cars.CarsModelData for their
            // level and name.
            upgradeTargetCar = ScreenDataManager.Instance.GetUpgradeCars(upgradeCar);

            CarModel upgradeCarModel = Cars.CarsModelData[upgradeCar];
            CarModel targetCarModel = Cars.CarsModelData[upgradeTargetCar];

            upgradeCarImg.overrideSprite = CarsManager.Instance.GetCarSprite(upgradeCar);
            targetCarImg.overrideSprite = CarsManager.Instance.GetCarSprite(upgradeTargetCar);
            upgradeCarImg.SetNativeSize();
            targetCarImg.SetNativeSize();

            upgradeCarLv.text = upgradeCarModel.level.ToString();
            targetCarLv.text = targetCarModel.level.ToString();
            upgradeCarName.text = upgradeCarModel.name;
            targetCarName.text = targetCarModel.name;
        }

        public void UpgradeCar()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
            // A tap within one second of the previous tap is ignored. lastClick is updated even
            // then, so taps every half second keep being rejected until a full second passes
            // between two taps.
            TimeSpan ts = DateTime.Now - lastClick;
            lastClick = DateTime.Now;
            if (ts.TotalSeconds < 1)
            {
                Debug.Log("can not click again");
                return;
            }

            // Taken off first, so a tap before the last request answered adds no second handler;
            // subscribed before ShowAds so the load result is caught.
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            AdsManager.Instance.ReqAdsCallBackActions += OnAdsReqCallBack;
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.UpgradeCar);
        }

        public void OnAdsReqCallBack(int ret)
        {
            // Unsubscribed at once, so this handler answers a single load result.
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            if (ret == (int)AdsEnum.AdsLoadState.LoadSucceed)
            {
                // Only a successful load waits for a play result. A failed load produces nothing
                // here, which leaves Hide to place the original car when the popup closes.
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
            // Codes other than these three fall through without producing a car or closing the
            // popup.
            switch (ret)
            {
                case (int)AdsEnum.RewardVideoPlayCode.Cancel:
                    Debug.Log("user cancel");
                    OnAdsFailed();
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.Completed:
                    PayBonus();
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.PlayFailed:
                    Debug.Log("unexpected bug");
                    OnAdsFailed();
                    break;
            }
        }

        public void PayBonus()
        {
            // Set before closing so that Hide, if it runs, does not produce a second car in the
            // same place.
            produced = true;
            ScreenDataManager.Instance.ProduceCar(upgradeTargetCar,upgradeIndex);
            ScreenManager.Instance.ClosePopup();
        }

        public void OnAdsFailed()
        {
            produced = true;
            // On cancel or failure, the car being upgraded is placed unchanged at the same index.
            ScreenDataManager.Instance.ProduceCar(upgradeCar, upgradeIndex);
            ScreenManager.Instance.ClosePopup();
        }

        public override void Hide()
        {
            // Closed with Back before the ad ended: the bought car still takes its place.
            if (!produced)
            {
                produced = true;
                ScreenDataManager.Instance.ProduceCar(upgradeCar, upgradeIndex);
            }
            base.Hide();
        }
    }
}
