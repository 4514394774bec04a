/*
 * Shows a mystery-box popup whose only reward is extra cars, paid for by a rewarded ad. A click is
 * accepted only while mysteryLimitTimes is above zero and at least one second after the previous
 * click. An accepted click registers OnAdsReqCallBack, which registers OnAdsPlayCallBack once an
 * ad loads. A completed ad runs PayBonus, and a skipped or failed ad closes the popup.
 */
using DefaultNamespace;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class MysteryBoxPopup : BaseScreen, IAdsInterface
    {
        public Image title_Sprite;

        public Text content_Text;
        public Image recive_Sprite;


        public GameObject videoButton;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first click always passes the guard.
        /// </summary>
        System.DateTime lastClick;

        void Start()
        {
            SetLanguageUI();

        }

        void SetLanguageUI()
        {
            LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite, UISpriteNameType.MySteryBox_titleSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(recive_Sprite, UISpriteNameType.LuckPopup_freeReciveSprite);
            content_Text.text="Car X4";
        }

        public override void Show()
        {
            base.Show();

        }


        public void OnClickVideo()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            if (PlayerInfoManager.Instance.playerInfo.mysteryLimitTimes <= 0)
            {

                ScreenManager.Instance.ShowTips("no more videos!");
                return;
            }
            System.TimeSpan ts = System.DateTime.Now - lastClick;
            lastClick = System.DateTime.Now;
            if (ts.TotalSeconds < 1)
            {
                Debug.Log("can not click again");
                return;
            }

            // Removing before adding keeps a single registration on repeated clicks.
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            AdsManager.Instance.ReqAdsCallBackActions += OnAdsReqCallBack;
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.MysteryBox);


        }

        public void OnAdsPlayCallBack(int ret)
        {
            AdsManager.Instance.ShowAdsCallBackActions -= OnAdsPlayCallBack;
            switch (ret)
            {
                case (int)SdkAdsMsgId.msgId_skip:
                    Debug.Log("user cancel");
                    OnAdsFailed();
                    break;
                case (int)SdkAdsMsgId.msgId_succes:
                    PayBonus();
                    break;
                case (int)SdkAdsMsgId.msgId_fail:
                    Debug.Log("unexpected bug");
                    OnAdsFailed();
                    break;

            }
        }
        public void OnAdsReqCallBack(int ret)
        {
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            if (ret == (int)AdsEnum.AdsLoadState.LoadSucceed)
            {
                AdsManager.Instance.ShowAdsCallBackActions += OnAdsPlayCallBack;
            }
            else {
                // A failed load only logs; the popup stays open for another try.
                Debug.Log("DoubleProducePopup request ad error!");
            }
        }

        public void PayBonus()
        {
            // Uses up one mystery use and saves it before the cars are granted and the popup
            // closes.
            PlayerInfoManager.Instance.playerInfo.mysteryLimitTimes--;
            PlayerInfoManager.Instance.SaveData();
            ScreenDataManager.Instance.BonusMysteryCars();
            ScreenManager.Instance.ClosePopup();

        }

        public void OnAdsFailed()
        {
            ScreenManager.Instance.ClosePopup();
        }
    }
}
