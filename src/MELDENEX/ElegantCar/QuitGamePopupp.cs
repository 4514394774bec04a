/*
 * Quit confirmation popup. QuitGame reads the "AllUserMatch" switch: if the value contains a "|"
 * or "-", the popup shows a loading bar and loads the Hall scene asynchronously; otherwise it
 * stores the leave time, saves and quits the app. During loading, two coroutines share fields:
 * LoadScene sets the bar's target through SetProgress, _SetProgress moves the bar toward that
 * target and sets waitLoad once a target of 1 is reached, and LoadScene waits for waitLoad before
 * activating the scene. Show clears this state each time the popup opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using G_Engine;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MELDENEX.ElegantCar
{
	public class QuitGamePopupp : BaseScreen
	{
		public GameObject loadingObj;
		//UI图片资源
		public Image title_Sprite;
		public Image queding_Sprite;
		public Image quxiao_Sprite;
		public Image content_Sprite;
		private AsyncOperation asyncOperation;
		public Image ProgressBar;
		float _progressValue;
		/// <summary>
		/// The target fill for the bar; LoadScene writes it through SetProgress, and _SetProgress
		/// reads it.
		/// </summary>
		float _currprogress;
		private bool waitLoad;
		// Use this for initialization
		void Start()
		{
			SetLanguageUI();
		}
		//设置图片资源
		void SetLanguageUI()
		{
			LanguageCtrl.instance.UIImages.GetSpriteByName(title_Sprite, UISpriteNameType.QuitGame_title);
			LanguageCtrl.instance.UIImages.GetSpriteByName(queding_Sprite, UISpriteNameType.QuitGame_queding);
			LanguageCtrl.instance.UIImages.GetSpriteByName(quxiao_Sprite, UISpriteNameType.QuitGame_quxiao);
			LanguageCtrl.instance.UIImages.GetSpriteByName(content_Sprite, UISpriteNameType.QuitGame_content);
		}
		private void StartLoading()
		{
			loadingObj.SetActive(true);
			asyncOperation = null;
			_currprogress = 0;
			_progressValue = 0;
			waitLoad = false;
			StartCoroutine(_SetProgress());
			StartCoroutine(LoadScene("Hall"));
		}

		IEnumerator LoadScene(string sceneName)
		{
			asyncOperation = SceneManager.LoadSceneAsync(sceneName);
			asyncOperation.allowSceneActivation = false;
			// Unity holds async progress at 0.9 while allowSceneActivation is false, so this loop
			// ends at 0.9. SetProgress(1) then lets the bar fill to the end.
			while (asyncOperation.progress < 0.9f)
			{
                // With _progressValue at 0, this is just the raw progress: 0.45 gives 0.45, which
                // passes the check 45 > 0 and becomes the new target.
                float value = asyncOperation.progress * (100 - _progressValue) / 100 + _progressValue/100;
                if (((value * 100) > _progressValue))
                {
                    SetProgress(value);
                }
                yield return null;
            }
			SetProgress(1);
			while (waitLoad == false)
            {
                yield return null;
            }
            yield return null;
            asyncOperation.allowSceneActivation = true;
            UnloadUnused();          
        }
        public void UnloadUnused()
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        void SetProgress(float value)
        {
            // Targets above 1 are ignored, which keeps the bar's goal within 0 to 1.
            if (value <=1)
            {
                _currprogress = value;
            }
        }
        IEnumerator _SetProgress()
        {
            float value = 0;
            while (true)
            {
                if (value < _currprogress)
                {
                    // The bar climbs 0.01 per frame, so filling it from empty takes about 100
                    // frames however fast the scene loads. The clamp keeps fillAmount at or below
                    // 1.
                    value += 0.01f;
                    if (value > 1)
                    {
                        value = 1;
                    }
                    ProgressBar.fillAmount = value;
                }
                else if (_currprogress >= 1)
                {
                    waitLoad = true;
                }
                yield return null;
            }
        }
        public override void Show()
		{
			base.Show();
			// Resetting on every Show hides the loading view and empties any bar left from an
			// earlier opening.
			RestUI();
		}
        //重置
        void RestUI()
        {
            loadingObj.SetActive(false);
            asyncOperation = null;
            _currprogress = 0;
            _progressValue = 0;
            ProgressBar.fillAmount = 0;
            waitLoad = false;
        }

		public void ClosePopup()
		{
			ScreenManager.Instance.ClosePopup();
		}

		public void QuitGame()
		{
            var matchKey = PrefsData.GetSwitchByKey("AllUserMatch");
            if (matchKey.Contains("|"))
            {
                StartLoading();
            }
            else if (matchKey.Contains("-"))
            {
                StartLoading();
            }
            else
            {
                // The leave time is stored and saved before Application.Quit runs.
                PlayerInfoManager.Instance.playerInfo.lastLeftTime = TimeManager.Instance.DateTimeToStamp(DateTime.Now);
                PlayerInfoManager.Instance.SaveData();
                Application.Quit();
            }
		}
	}
}
