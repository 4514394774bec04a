/*
 * Tutorial popup that plays a video and lets the player start only after a delay. Start sets the
 * video clip and the localised button sprite, then runs ShowClickButton. After three seconds,
 * ShowClickButton shows the button, scales it to full size, then enables its Button and Animator.
 * Show reports tutorial step 1. StartGame reports the game start and step 2, closes the popup,
 * opens the in-game screen and stores that the level tutorial has been shown.
 */
using FrameWork.Scripts.Module;
using SCREEN.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static SDK.Scripts.App.GameSDK;

namespace MELDENEX.ElegantCar
{
    public class ToturialPopup : BaseScreen
    {
        public Image mButton;
        public RawImage mImage;

        public VideoClip englishVideo;
        public VideoClip video;

        void Start()
        {
            StartCoroutine("ShowClickButton");
            SetLanguageUI();
        }

        void SetLanguageUI()
        {
            // GetComponentInChildren also searches this object, so the first VideoPlayer found
            // here or below receives englishVideo.
            VideoPlayer videoPlayer = GetComponentInChildren<VideoPlayer>();
            videoPlayer.clip = englishVideo;

            LanguageCtrl.instance.UIImages.GetSpriteByName(mButton, UISpriteNameType.ToturialPopup_start);
        }

        void Update()
        {
            
        }

        public override void Show()
        {
            base.Show();

            ModuleMgr.Module<GFW_Report>().SendGameToturialEvent(1);
        }

        public void StartGame()
        {
            if (AppStates.game == AppStates.GameType.Single)
            {
                // The stand-alone start event is sent only when the app runs on its own.
                ModuleMgr.Module<GFW_Report>().SendStandStartGame();
            }
            // Reported with the player's current gameLevel, for every app type, after the optional
            // stand-alone event.
            ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(PlayerInfoManager.Instance.playerInfo.gameLevel, GFW_Report.ReportGameStyle.Start, GFW_Report.ReportGameId.ElegantCarGame);
            ModuleMgr.Module<GFW_Report>().SendGameToturialEvent(2);

            AudioManager.Instance.PlayAudio2D(Audios.ButtonClickType, Audios.ButtonClick);
            ScreenManager.Instance.ClosePopup();
            ScreenManager.Instance.PushScreen(Screens.InGameScreen);
            // Written through SaveData so the flag is kept with the rest of the player data.
            PlayerInfoManager.Instance.playerInfo.hasShowLevelToturial = true;
            PlayerInfoManager.Instance.SaveData();
            
        }

        IEnumerator ShowClickButton()
        {
            yield return new WaitForSeconds(3);
            mButton.enabled = true;
            // Button and Animator are enabled only when the 0.15 second scale tween ends, so the
            // button becomes clickable after it has fully grown.
            mButton.transform.DOScale(Vector3.one, 0.15f).onComplete = delegate {
                mButton.GetComponent<Button>().enabled = true;
                mButton.GetComponent<Animator>().enabled = true;
            }; ;
        }
       
    }
}
