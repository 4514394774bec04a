/*
 * Drives the startup screen. It shows the English title and loading sprites, starts the login
 * through LoginManager, and loads the EleganCarGame scene in the background while a bar, a pointer
 * and a percentage animate. LoadScene passes targets through SetProgress into _currprogress. The
 * _SetProgress coroutine eases the display toward that target and sets waitLoad once the bar reads
 * full, and only then may the new scene activate. A four-second coroutine shows loginFailObj
 * unless a successful login stops it first.
 */
using DefaultNamespace;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SCREEN.UI;
using FrameWork;
using SDK;
using static SDK.Scripts.App.GameSDK;
using G_Engine;

public class Loading : MonoBehaviour
{

	public Image loginTitle_Sptite;
	public Sprite title_ChiesesSprite;
	public Sprite title_EnglishSprite;


	public Image loading_Sptite;
	public Sprite loading_ChiesesSprite;
	public Sprite loading_EnglishSprite;

	public bool isYSDK;
	public GameObject loginFailObj;

	private WebServer mWebServer;
	private WebData mWebData;

	private AsyncOperation asyncOperation;
	public Image progressBar;
	public Image progressPointer;
	public Text progressText;
	private float _currprogress;
	private bool waitLoad;
	private float _progressValue;

	private void Start()
	{
		AppStates.game = AppStates.GameType.Single;
		AdsManager.Instance.Init();
		LanguageSprite();
		LoginManager.Instance.LoginSuccess += LoginSuccessfull;
		LoginManager.Instance.LoginFail += LoginFailed;
		if (isYSDK)
		{
			LoginManager.Instance.OnOtherLogin();
	   }
		else
		{
			LoginManager.Instance.LoadSDK();
		}
		StartLoading("EleganCarGame");
		// Started by name so that LoginSuccessfull can stop it with StopCoroutine(string);
		// OnClickLogin starts it the same way.
		StartCoroutine("LoginFailCroutine");
	}

	void LanguageSprite()
	{
		loginTitle_Sptite.sprite = title_EnglishSprite;
		loginTitle_Sptite.SetNativeSize();

		loading_Sptite.sprite = loading_EnglishSprite;
		loading_Sptite.SetNativeSize();
	}

	public void StartLoading(string sceneName)
	{
		progressText.text = "0" + "%";
		asyncOperation = null;
		_currprogress = 0f;
		StartCoroutine(_SetProgress());
		_progressValue = 0f;
		waitLoad = false;
		StartCoroutine(LoadScene(sceneName));
	}

	IEnumerator LoadScene(string sceneName)
	{
		asyncOperation = SceneManager.LoadSceneAsync(sceneName);
		// With activation held back, Unity keeps progress at 0.9 until waitLoad lets the scene
		// switch.
		asyncOperation.allowSceneActivation = false;
		while (asyncOperation.progress < 0.9f)
		{
			// _progressValue stays 0 in this class, so p equals the raw progress; e.g. 0.8 gives
			// SetProgress(0.8).
			float p = asyncOperation.progress * (100 - _progressValue) / 100 + _progressValue / 100;
			if (p * 100.0f > _progressValue)
			{
				SetProgress(p);
			}
			yield return null;
		}
		// Once loading reaches 0.9 the target jumps to full, and the scene then waits for the
		// displayed bar to catch up.
		SetProgress(1);
		while (!waitLoad)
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

	private void SetProgress(float value)
	{
		// Values below 0.7 are ignored, so the bar stays at 0 until the load reports at least 70
		// percent.
		if (value <= 1f && value >= 0.7f)
		{
			_currprogress = value;
		}

	}

	IEnumerator _SetProgress()
	{
		float value = 0f;
		while (true)
		{
			if (_currprogress > value)
			{
				// Advances one percent per frame, so climbing from 0 to a target of 0.8 takes
				// about 80 frames.
				value += 0.01f;
				if (value > 1f)
				{
					value = 1f;
				}
				progressBar.fillAmount = value;
				// Maps 0..1 to a pointer angle from 90 to -90 degrees; 0.5 points at 0.
				float posz = 90f - 180 * value;
				float rot = transform.localRotation.eulerAngles.z - posz;
				progressPointer.transform.localEulerAngles = new Vector3(0, 0, posz);
				progressText.text = Mathf.FloorToInt(value * 100).ToString() + "%";
			}
			else if (_currprogress >= 1f)
			{
				// Reached only when the display is no longer behind a target of 1, which releases
				// LoadScene.
				waitLoad = true;
			}
			yield return null;
		}
	}

	void LoginSuccessfull()
	{
		StopCoroutine("LoginFailCroutine");
		loginFailObj.SetActive(false);
	}

	void LoginFailed()
	{
		loginFailObj.SetActive(true);
	}

	IEnumerator LoginFailCroutine()
	{
		yield return new WaitForSeconds(4);
		loginFailObj.SetActive(true);
	}

	private void OnDestroy()
	{
		LoginManager.Instance.LoginSuccess -= LoginSuccessfull;
		LoginManager.Instance.LoginFail -= LoginFailed;
	}

	public void OnClickLogin()
	{
		loginFailObj.SetActive(false);
		if (isYSDK)
		{
			LoginManager.Instance.OnOtherLogin();
	   }
		else
		{
			LoginManager.Instance.LoadSDK();
		}
		StartCoroutine("LoginFailCroutine");
	}

	
}
