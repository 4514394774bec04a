/*
 * Runs the in-game overlay of the car game. On Show it subscribes to the revive, success, failure
 * and progress events, then plays a three-step countdown that starts the game. Each event changes
 * which of the play, revive, success and failed panels is visible. Revive opens a three-second
 * window in which a rewarded ad can restore play, and the success panel offers a plain or an
 * ad-boosted diamond reward. The ad flow registers OnAdsReqCallBack, which registers
 * OnAdsPlayCallBack when an ad loads, and adsType decides what PayBonus grants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DefaultNamespace;
using SCREEN;
using SCREEN.UI;
using UnityEngine.UI;
using DG.Tweening;
using SDK.Scripts.App;

namespace MELDENEX.ElegantCar
{
	public class InGameScreen : SCREEN.UI.BaseScreen
	{
		public GameObject Revive;
		public GameObject SuccessPanel;
		public GameObject FailedPanel;
		public GameObject PlayPanel;
		public Text mCountNum;
		public Text mProgressNum;
		public Text mBonusNum;
		/// <summary>
		/// Countdown start value; CountNum plays a separate audio cue for 3, for 2 and for anything
		/// lower.
		/// </summary>
		const int mCount = 3;
		/// <summary>
		/// Diamonds granted by GetBonus and shown as X2 on the success panel.
		/// </summary>
		const int mBonus = 2;
		/// <summary>
		/// Seconds left in the revive window; reviveTween drives it from mCountRevive down to 0,
		/// and Update reads it.
		/// </summary>
		float left ;
		float mCountRevive = 3;
		public Image mCountSeconds;
		Tween reviveTween;
		
		
		public GameObject mTurnLeftLabel;
		public GameObject mTurnRightLabel;
		public GameObject mPassEffects;

        public Image trunLeft_Sprite;
        public Image turnRight_Sprite;
        public Image receive_Sprite;
        public Image backHall_Sprite;
        public Image successTitle_Sprite;
        public Image passRecive_Sprite;
        public Image threeRecive_Sprite;
        public Image failTitle_Sprite;
        public Image faliBack_Sprite;
        public Text desText;
        public Text desWinText;
        public Text reviveCountText;

        /// <summary>
        /// Shared by GetDoubleBonus and ClickRevive: a click within one second of any earlier
        /// click, or of this object's creation, is ignored.
        /// </summary>
        DateTime lastClick = DateTime.Now;

        /// <summary>
        /// Set before each ad request so PayBonus knows whether a watched ad revives the run or
        /// pays the game-over reward.
        /// </summary>
        private UIAdsType adsType;
        public enum UIAdsType
        {
            Revive,
            GameOver
        }

        private void Start()
        {
                // The tutorial turn labels are wired only on level 1.
                if (PlayerInfoManager.Instance.playerInfo.gameLevel == 1)
                {
                        GEventsManager.Instance.OnToturialColliderEvent.OnCallBackEventInt += ToturialEvent;

                }
                SetLanguageUI();
        }

        void SetLanguageUI()
        {
                LanguageCtrl.instance.UIImages.GetSpriteByName(trunLeft_Sprite,UISpriteNameType.GameScene_turnLeftSprite);
                LanguageCtrl.instance.UIImages.GetSpriteByName(turnRight_Sprite,UISpriteNameType.GameScene_turnRightSprite);
                LanguageCtrl.instance.UIImages.GetSpriteByName(receive_Sprite,UISpriteNameType.GameScene_AliveSprite);
                LanguageCtrl.instance.UIImages.GetSpriteByName(backHall_Sprite,UISpriteNameType.GameScene_BackHallSprite);
                LanguageCtrl.instance.UIImages.GetSpriteByName(successTitle_Sprite,UISpriteNameType.GameScene_SuccessTitleSprite);
                LanguageCtrl.instance.UIImages.GetSpriteByName(passRecive_Sprite,UISpriteNameType.GameScene_passReciveSprite);
                LanguageCtrl.instance.UIImages.GetSpriteByName(threeRecive_Sprite,UISpriteNameType.GameScene_passThreeReciveSprite);
                LanguageCtrl.instance.UIImages.GetSpriteByName(failTitle_Sprite,UISpriteNameType.GameScene_FailTitleSprite);
                LanguageCtrl.instance.UIImages.GetSpriteByName(faliBack_Sprite,UISpriteNameType.GameScene_BackHallSprite);
                
                desText.text="The better the car is, the easier to operate";
                desWinText.text = "The better the car is, the easier to operate！";
        }


        private void Update()
        {
                // Refreshes only while the window runs; e.g. left 1.4 of 3 fills about 0.47 and
                // shows 2 through CeilToInt.
                if (left > 0)
                {
                        mCountSeconds.fillAmount = left / mCountRevive;
                        reviveCountText.text = Mathf.CeilToInt(left).ToString();

                }
        }


        public override void Show()
		{
			base.Show();
            GEventsManager.Instance.OnReviveEvent.OnCallBackEventVoid += ShowRevive;
            GEventsManager.Instance.OnSuccessEvent.OnCallBackEventVoid += ShowSuccess;
            GEventsManager.Instance.OnFailedEvent.OnCallBackEventVoid += ShowFailed;
            GEventsManager.Instance.OnProgressEvent.OnCallBackEventInt += RefreshUI;
            ShowInGame();
            mCountNum.enabled = true;
            mCountNum.text = mCount.ToString();
            mProgressNum.text = "0%";
            mProgressNum.enabled = true;
            // The countdown ends by calling Game.Instance.StartGame, so play begins about 2.1
            // seconds after Show (three steps of 0.7 s).
            StartCoroutine(CountNum(mCount));
        }

		public override void Hide()
		{
			GEventsManager.Instance.OnReviveEvent.OnCallBackEventVoid -= ShowRevive;
			GEventsManager.Instance.OnSuccessEvent.OnCallBackEventVoid -= ShowSuccess;
			GEventsManager.Instance.OnFailedEvent.OnCallBackEventVoid -= ShowFailed;
			GEventsManager.Instance.OnProgressEvent.OnCallBackEventInt -= RefreshUI;
			mTurnLeftLabel.SetActive(false);
			mTurnRightLabel.SetActive(false);
			base.Hide();
			
			// Stops a running revive timer so that its OnComplete cannot show the failed panel
			// after the screen is hidden.
			reviveTween.Kill();
		}

		/// <summary>
		/// Recursive countdown: each call plays a cue, shrinks the number from scale 3 to 2 over
		/// 0.7 s, decrements the count and restarts itself until the count reaches 0.
		/// </summary>
		IEnumerator CountNum(int count) {
			if(count == mCount) {
				AudioManager.Instance.PlayAudio2D(Audios.TimeType, Audios.LeftTime3, false, 0);
			} else if(count == mCount - 1) {
				AudioManager.Instance.PlayAudio2D(Audios.TimeType, Audios.LeftTime2, false, 0);
			} else {
				AudioManager.Instance.PlayAudio2D(Audios.TimeType, Audios.LeftTime1, false, 0);
			}
			mCountNum.transform.localScale = Vector3.one * 3;
			mCountNum.transform.DOScale(Vector3.one * 2, 0.7f);
			// This wait uses scaled time, so the countdown halts while PauseGame holds
			// Time.timeScale at 0.
			yield return new WaitForSeconds(0.7f);
            count--;
            mCountNum.text = count.ToString();
            if (count > 0) {
                StartCoroutine(CountNum(count));
			} else {
				mCountNum.enabled = false;
				mProgressNum.enabled = true;
                Game.Instance.StartGame();
            }
		}

		/// <summary>
		/// With isRevive the countdown restarts and the progress text stays hidden until CountNum
		/// re-enables it; either way only the play panel stays visible.
		/// </summary>
		void ShowInGame(bool isRevive = false)
    {
        if (isRevive) {
            mCountNum.enabled = true;
            mCountNum.text = mCount.ToString();
            mProgressNum.enabled = false;
            StartCoroutine(CountNum(mCount));
        }
        PlayPanel.SetActive(true);
        SuccessPanel.SetActive(false);
        FailedPanel.SetActive(false);
        Revive.SetActive(false);

    }

    void ShowRevive()
    {
        
		PlayPanel.SetActive(false);
		SuccessPanel.SetActive(false);
		FailedPanel.SetActive(false);
		Revive.SetActive(true);
		left = mCountRevive;
		reviveCountText.text = left.ToString();
		// Tweens left from 3 to 0 over 3 seconds; if the tween completes without being killed, the
		// run counts as failed, but only while this screen is active.
		reviveTween = DOTween.To(()=> left, x=> left = x, 0f, mCountRevive).
			OnComplete(() =>
			{
				if (transform.gameObject.activeInHierarchy)
					ShowFailed();
			});
    }

    void ShowSuccess()
    {
        //report
        GameSDK.ModuleMgr.Module<FrameWork.Scripts.Module.GFW_Report>().SendGameCustomEvent(PlayerInfoManager.Instance.playerInfo.gameLevel, FrameWork.Scripts.Module.GFW_Report.ReportGameStyle.Win, FrameWork.Scripts.Module.GFW_Report.ReportGameId.ElegantCarGame);
        mPassEffects.SetActive(true);
        PlayPanel.SetActive(false);
        // Started by name; the pass effects play for two seconds before DelayPassUI shows the
        // success panel.
        StartCoroutine("DelayPassUI");
    }

    IEnumerator DelayPassUI()
    {
        yield return new WaitForSeconds(2f);
        desWinText.text = RandomStrings.GetPassDesc();
        mBonusNum.text = "X" + mBonus.ToString();
        SuccessPanel.SetActive(true);
        FailedPanel.SetActive(false);
        Revive.SetActive(false);
        mPassEffects.SetActive(false);


    }

    public void ShowFailed()
    {
        //report
        GameSDK.ModuleMgr.Module<FrameWork.Scripts.Module.GFW_Report>().SendGameCustomEvent(PlayerInfoManager.Instance.playerInfo.gameLevel, FrameWork.Scripts.Module.GFW_Report.ReportGameStyle.Fail, FrameWork.Scripts.Module.GFW_Report.ReportGameId.ElegantCarGame);
        // Drops any pending ad handlers so that a late ad result cannot revive or reward the
        // player after the failed panel appears.
        AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
        AdsManager.Instance.ShowAdsCallBackActions -= OnAdsPlayCallBack;
        desText.text = RandomStrings.GetFailDesc();
        PlayPanel.SetActive(false);
        SuccessPanel.SetActive(false);
        FailedPanel.SetActive(true);
        Revive.SetActive(false);
    }

        public void BackToMenu()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            Game.Instance.GameOver();
            ScreenManager.Instance.PushScreen(Screens.FrontScreen);
        }

        void RefreshUI(int progress)
        {
            // Values above 100 are capped; e.g. 130 shows 100%.
            if(progress > 100) {
                progress = 100;
            }
            mProgressNum.text = progress.ToString() + "%";
        }

        /// <summary>
        /// Plain reward: passes the level, returns to the front screen and adds mBonus (2)
        /// diamonds.
        /// </summary>
        public void GetBonus()
        {
            Game.Instance.PassGame();
            ScreenManager.Instance.PushScreen(Screens.FrontScreen);
            PlayerInfoManager.Instance.AddDiamond(mBonus);
            G_Engine.G_EventHandler.SendEvent(G_Engine.G_EventChannel.UI, EventsName.OnShowBonusEventName, 1);
        }

        public void GetDoubleBonus()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            TimeSpan ts = DateTime.Now - lastClick;
            lastClick = DateTime.Now;
            if (ts.TotalSeconds < 1)
            {
                Debug.Log("can not click again");
                return;
            }
            adsType = UIAdsType.GameOver;
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            // Removing the handler first keeps it registered only once, however often the button
            // is pressed.
            AdsManager.Instance.ReqAdsCallBackActions += OnAdsReqCallBack;
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.OverUI);
        }

        public void ClickRevive()
        {
            TimeSpan ts = DateTime.Now - lastClick;
            lastClick = DateTime.Now;
            if (ts.TotalSeconds < 1)
            {
                Debug.Log("can not click again");
                return;
            }
            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick, false, 0);
            adsType = UIAdsType.Revive;
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            AdsManager.Instance.ReqAdsCallBackActions += OnAdsReqCallBack;
            // Time stops while the ad loads and plays; OnAdsReqCallBack restarts it on a failed
            // load, and OnAdsPlayCallBack restarts it on any play result.
            PauseGame(true);
            AdsManager.Instance.ShowAds(AdsManager.AdsScene.ReviveUI);
        }

        /// <summary>
        /// Reacts to tutorial colliders by index: 0 shows the right-turn label, 1 swaps it for the
        /// left one, 2 hides both and 3 hides the right one; any other index changes nothing.
        /// </summary>
        public void ToturialEvent(int colliderIndex)
        {
            switch (colliderIndex)
            {
                case 0:
                    mTurnRightLabel.SetActive(true);
                    break;
                case 1:
                    mTurnRightLabel.SetActive(false);
                    mTurnLeftLabel.SetActive(true);
                    break;
                case 2:
                    mTurnLeftLabel.SetActive(false);
                    mTurnRightLabel.SetActive(false);

                    break;
                case 3:
                    mTurnRightLabel.SetActive(false);

                    break;
            }


        }
        /// <summary>
        /// First stage of the ad flow: it always unsubscribes itself, and only a LoadSucceed result
        /// registers OnAdsPlayCallBack for the play result.
        /// </summary>
        public void OnAdsReqCallBack(int ret)
        {
            AdsManager.Instance.ReqAdsCallBackActions -= OnAdsReqCallBack;
            if (ret == (int)AdsEnum.AdsLoadState.LoadSucceed)
            {
                AdsManager.Instance.ShowAdsCallBackActions += OnAdsPlayCallBack;
            }
            else {
                PauseGame(false);
                Debug.Log("DoubleProducePopup request ad error!");
            }
        }
        public void OnAdsPlayCallBack(int ret)
        {
            AdsManager.Instance.ShowAdsCallBackActions -= OnAdsPlayCallBack;
            // Time resumes before the switch, so a revive restarts with the game running; only a
            // completed ad pays, while a skipped or failed ad only logs.
            PauseGame(false);
            switch (ret)
            {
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
        /// Revive restarts the countdown, kills the revive timer so it cannot fail the run, and
        /// calls ReviveGame. GameOver passes the level and adds 6 diamonds instead of the plain
        /// mBonus.
        /// </summary>
        public void PayBonus()
        {
            switch (adsType)
            {
                case UIAdsType.Revive:
                    mTurnLeftLabel.SetActive(false);
                    mTurnRightLabel.SetActive(false);
                    ShowInGame(true);
					reviveTween.Kill();
                    Game.Instance.ReviveGame();
                    break;

                case UIAdsType.GameOver:
                    Game.Instance.PassGame();
                    ScreenManager.Instance.PushScreen(Screens.FrontScreen);
                    PlayerInfoManager.Instance.AddDiamond(6);
                    break;
            }

        }

        /// <summary>
        /// Sets Time.timeScale to 0 or 1, which also freezes scaled-time waits such as the one in
        /// CountNum.
        /// </summary>
        public void PauseGame(bool isPause)
        {
            if (!isPause)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0;
            }
        }

    }
}
