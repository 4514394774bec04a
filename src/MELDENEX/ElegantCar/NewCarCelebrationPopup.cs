/*
 * Shows the car chosen in ScreenDataManager.Instance.mNewCar with its level, name, ability and
 * sprite, together with a diamond reward of one less than its level. OnClickGet and ClosePopup
 * only close the popup. OnClickFreeGet starts a rewarded ad behind a one-second click guard. When
 * the ad completes, PayBonus closes the popup, adds the diamonds and sends the bonus event on the
 * UI channel.
 */
using System;
using UnityEngine;
using G_Engine;
using SCREEN.UI;
using DefaultNamespace;
using UnityEngine.UI;
using static SDK.Scripts.App.GameSDK;

namespace MELDENEX.ElegantCar
{
    public class NewCarCelebrationPopup : BaseScreen
    {


        public Text mLevel;
        public Text mProfile;
        public Text mName;
        public Text mDiamondNum;
        /// <summary>
        /// Set in Show from the car level; e.g. a level 5 car gives 4 diamonds, shown as X4.
        /// </summary>
        private int mDiamondGet;
        public Transform mEffects;
        /// <summary>
        /// Degrees added per frame rather than per second, so the spin speed follows the frame
        /// rate.
        /// </summary>
        public int mRotateSpeed;
        public Image mCar;

        public Image title_Sprite;
        public Image level_Sprite;
        public Image point_Sprite;

        public Image reciver_Sprite;
        public Image double_Sprite;


        /// <summary>
        /// Starts at DateTime.MinValue, so the first click always passes the one-second guard.
        /// </summary>
        System.DateTime lastClick;


        void Start()
        {
            SetLanguageUI();

        }


        void SetLanguageUI()
        {
            LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite,UISpriteNameType.NewCarCelePopup_titleSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(level_Sprite,UISpriteNameType.CarPopup_levelSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(point_Sprite,UISpriteNameType.CarPopup_pointSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(reciver_Sprite,UISpriteNameType.NewCarCelePopup_revicerSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(double_Sprite,UISpriteNameType.NewCarCelePopup_doubleSprite);
        }
        private void Update()
        {
            mEffects.Rotate(0, 0, mRotateSpeed);
        }

        public override void Show()
        {
            base.Show();


            // mNewCar must be a valid key into Cars.CarsModelData before Show runs.
            CarModel model = Cars.CarsModelData[ScreenDataManager.Instance.mNewCar];
            mLevel.text = model.level.ToString();
            mName.text = model.name;
            mProfile.text = model.ability.ToString();
            mDiamondGet = model.level - 1;
            mDiamondNum.text = "X" + mDiamondGet;
            mCar.overrideSprite = CarsManager.Instance.GetCarSprite(ScreenDataManager.Instance.mNewCar);
            mCar.SetNativeSize();
        }

        public void ClosePopup()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            ScreenManager.Instance.ClosePopup();
        }

        /// <summary>
        /// Closes without granting anything; the diamonds come only through the ad path.
        /// </summary>
        public void OnClickGet()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            ScreenManager.Instance.ClosePopup();
        }

        public void OnClickFreeGet()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            System.TimeSpan ts = System.DateTime.Now - lastClick;
            lastClick = System.DateTime.Now;
            if (ts.TotalSeconds < 1)
            {
                Debug.Log("can not click again");
                return;
            }

            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            // Removing before adding keeps a single registration on repeated clicks.
            AdsManager.Instance.ReqAdsCallBackActions += OnAdsReqCallBack;
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.NewCarUI);

        }

        public void OnAdsReqCallBack(int ret)
        {
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            if (ret == (int)AdsEnum.AdsLoadState.LoadSucceed)
            {
                AdsManager.Instance.ShowAdsCallBackActions += OnAdsPlayCallBack;
            }
            else {
                Debug.Log("DoubleProducePopup request ad error!");
            }
        }

        public void OnAdsPlayCallBack(int ret)
        {
            AdsManager.Instance.ShowAdsCallBackActions -= OnAdsPlayCallBack;
            switch (ret)
            {
                // A skipped or failed ad only logs and leaves the popup open.
                case (int)SdkAdsMsgId.msgId_skip:
                    Debug.Log("user cancel");
                    break;
                case (int)SdkAdsMsgId.msgId_succes:
                    PayBonus();
                    break;
                case (int)SdkAdsMsgId.msgId_fail:
                    Debug.Log("unexpected bug");
                    break;

            }
        }

        /// <summary>
        /// Pays the amount computed in Show, then raises OnShowBonusEventName on the UI channel
        /// with the value 1.
        /// </summary>
        public void PayBonus()
        {
            ScreenManager.Instance.ClosePopup();

            PlayerInfoManager.Instance.AddDiamond(mDiamondGet);
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName, 1);
        }
    }
}
