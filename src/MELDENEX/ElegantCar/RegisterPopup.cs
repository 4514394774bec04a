/*
 * Sign-in popup that hosts the day cells. The double-reward button accepts one press per second
 * and, while today is unclaimed, requests an ad from AdsManager. The load callback subscribes the
 * play callback only when loading succeeds. A completed video pays the doubled gift through the
 * cell at index RegisterDays, and RefreshButton greys out the button once today is claimed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using G_Engine;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
	public class RegisterPopup : BaseScreen
	{
		public List<RegisterItem> list = new List<RegisterItem>();
		public GameObject button_Gray;
		//UI图片资源
		public Image title_Sprite;
		public Image double_Sprite;
		public Image graydouble_Sprite;
		private DateTime lastClick;

		// Use this for initialization
		void Start()
		{
			RefreshButton();
			SetLanguageUI();
		}
		//设置图片资源
		void SetLanguageUI()
		{
			LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite, UISpriteNameType.Register_title);
			LanguageCtrl.instance.UIImages.GetSpriteByName(double_Sprite, UISpriteNameType.Register_doubleReciver);
			LanguageCtrl.instance.UIImages.GetSpriteByName(graydouble_Sprite, UISpriteNameType.Register_graydoubleReciver);
		}
		public void ClosePopup()
        {
			AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
			ScreenManager.Instance.ClosePopup();
		}

		public void GetDoubleBonus()
		{
			// lastClick is updated before the check, so any press within a second of the previous
			// press is refused, even if that press was refused too. Presses at 0, 0.6 and 1.3
			// seconds let only the first through. The default value of lastClick lets the first
			// press pass.
			TimeSpan span = DateTime.Now - lastClick;
			lastClick = DateTime.Now;
			if (span.TotalSeconds < 1)
			{
				Debug.Log("can not click again");
				return;
			}
			if(!PlayerInfoManager.Instance.HasRegisterToday)
			{
				// Removing the handler first keeps at most one subscription after repeated
				// presses; removing a handler that was never added does nothing.
				AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
				AdsManager.Instance.ReqAdsCallBackActions += OnAdsReqCallBack;
				AdsManager.Instance.ShowAds(AdsManager.AdsScene.RegisterUI);
			}
		}

		public void OnAdsReqCallBack(int ret)
        {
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
            // Each callback unsubscribes itself before acting, so one request leads to at most one
            // payout.
            AdsManager.Instance.ShowAdsCallBackActions -= OnAdsPlayCallBack;
            switch (ret)
            {
                case (int)AdsEnum.RewardVideoPlayCode.Cancel:
                    Debug.Log("user cancel");
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.Completed:
                    PayBonus();
                    break;
                case (int)AdsEnum.RewardVideoPlayCode.PlayFailed:
                    Debug.Log("unexpected bug");
                    break;
            }
        }

		public void PayBonus()
		{
			// The cell list must be in day order, because the cell at index RegisterDays receives
			// the doubled payout.
			list[RegisterManager.Instance.RegisterDays].OnGetDouble();
		}

		public void RefreshButton()
		{
			button_Gray.SetActive(PlayerInfoManager.Instance.HasRegisterToday);
		}
	}
}
