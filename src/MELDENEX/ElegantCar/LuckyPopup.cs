/*
 * Runs a reward popup that, each time it is shown, randomly picks either extra cars or a timed
 * five-times coin boost. The player pays for it with three diamonds or by watching a rewarded ad.
 * The ad is allowed only while luckyLimitTimes is above zero and not twice within one second. The
 * ad flow registers OnAdsReqCallBack, then OnAdsPlayCallBack once an ad loads, and PayBonus grants
 * the chosen gift; a skipped or failed ad closes the popup.
 */
using DefaultNamespace;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
    public class LuckyPopup : BaseScreen, IAdsInterface
    {

        enum LuckyType
        {
            CarGift,
            CoinGift,
        }
        const int diamondPrice = 3;
        public Text bonusDesc;
        public GameObject videoButton;

        public Image title_Sprite;
        public Image recive_Sprite;
        public Image free_Sprite;
        public GameObject priceObj;
      
        /// <summary>
        /// Chosen again on every Show and read by PayBonus.
        /// </summary>
        LuckyType currentType = LuckyType.CoinGift;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first video click always passes the one-second
        /// guard.
        /// </summary>
        System.DateTime lastClick;

        void Start()
        {
            SetLanguageUI();

        }

        void SetLanguageUI()
        {
            LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite,UISpriteNameType.LuckPopup_titleSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(recive_Sprite,UISpriteNameType.LuckPopup_reciveSprite);
            LanguageCtrl.instance.UIImages.GetSpriteByName(free_Sprite,UISpriteNameType.LuckPopup_freeReciveSprite);
            priceObj.transform.localPosition =new Vector3(-48f,-24.45f,0f);
        }

        public override void Show()
        {
            base.Show();

            // Random.Range with floats includes both ends, so any value up to 1 picks the car gift
            // and the split is about even.
            float nextRandomNum = Random.Range(0f, 2f);
            if (nextRandomNum <= 1f)
            {
                currentType = LuckyType.CarGift;
                bonusDesc.text = "Car X4" ;
            }
            else {
                currentType = LuckyType.CoinGift;
                bonusDesc.text = "5 times gold coin income lasts 60 seconds";
            }
        }

        public void OnClickDiamond()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            // UseDiamonds decides whether the 3 diamonds could be spent; when it returns false,
            // nothing is granted and a tip is shown instead.
            if (PlayerInfoManager.Instance.UseDiamonds(diamondPrice))
            {
                PayBonus();
            }
            else {

                ScreenManager.Instance.ShowTips("no enough diamonds!");
            }

        }

        public void OnClickVideo()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            // Checked before the click guard, so a refused click does not reset lastClick.
            if (PlayerInfoManager.Instance.playerInfo.luckyLimitTimes <= 0)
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

            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            // Removing before adding keeps a single registration on repeated clicks.
            AdsManager.Instance.ReqAdsCallBackActions += OnAdsReqCallBack;
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.LuckyBox);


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
                // A failed load only writes a log; the popup stays open.
                Debug.Log("DoubleProducePopup request ad error!");
            }
        }

        public void PayBonus()
        {
            // Runs for the diamond path as well, so both ways of paying use up one lucky use, and
            // the count is saved before the popup closes.
            PlayerInfoManager.Instance.playerInfo.luckyLimitTimes--;
            PlayerInfoManager.Instance.SaveData();
            ScreenManager.Instance.ClosePopup();
            switch (currentType)
            {
                case LuckyType.CarGift:
                    ScreenDataManager.Instance.BonusGiftCars();
                    break;
                case LuckyType.CoinGift:
                    TimeManager.Instance.AddX5ProduceTime();
                    break;
            }


        }

        public void OnAdsFailed()
        {
            ScreenManager.Instance.ClosePopup();
        }

    }
}
