/*
 * Singleton that maps each ad scene to a platform placement ID, accepted ad types, a show
 * probability and a daily limit, and drives ad playback through GamePlat. ShowAds looks up a scene
 * and sends a create-advert action. The platform replies through gamePlatEvent, which OnEventBack
 * only receives after Init has subscribed it; the constructor does this only for the Combine game
 * type. A successful create reply leads to PlayAdVideo with the returned placement ID, and show
 * replies with ret 2, 3 or 6 are passed to ShowAdsCallBackActions. IsShowAds acts as a global
 * switch checked by IsShowAdsUI.
 */
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJson;
using SCREEN.UI;

public class AdsManager
{
	/// <summary>
	/// Only scenes added to AdsDic in the constructor can be shown; any other value takes the error
	/// path in ShowAds and IsShowAdsUI.
	/// </summary>
	public enum AdsScene
	{
		OfflineUI,
		DoubleBonusUI,
		RegisterUI,
		NewCarUI,
		OverUI,
		ReviveUI,
		QuitUI,
		ReturnUI,
		TryBallUI,
		LuckyBox,
		MysteryBox,
		UpgradeCar,
		ParkLevel,
	}

	/// <summary>
	/// sceneID is sent as placementId and supportAdsType as appAdTypes. probability is a percentage
	/// from 0 to 100 checked by IsShowAdsUI, and limitTimes is a daily cap read by
	/// PlayerInfoManager; it stays 0 where it is not set.
	/// </summary>
	public class AdsData
	{
		public int sceneID;
		public string supportAdsType;
		public float probability;
		public int limitTimes;
	}

	/// <summary>
	/// Called with the show-reply ret code for cases 2, 3 and 6 only, before any tip is shown.
	/// </summary>
	public Action<int> ShowAdsCallBackActions;
	/// <summary>
	/// Called with the ret parsed from a create-advert reply, before the video is played or the
	/// not-ready tip appears.
	/// </summary>
	public Action<int> ReqAdsCallBackActions;
	/// <summary>
	/// Bounds used by GetRandomTimes.
	/// </summary>
	private readonly float minTimes;
	private readonly float maxTimes;
	private static AdsManager mInstance;

	private bool mShowAds;
	public Dictionary<AdsScene, AdsData> AdsDic;

	internal string uncaughtErrors;
	internal string cancelTips;
	internal string cacheFailedTips;

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each scene can be configured once. If the game
	/// type is not Combine, Init must be called separately before platform replies are handled.
	/// </summary>
	private AdsManager ()
	{
		minTimes = 2f;
		maxTimes = 8f;
		mShowAds = true;
		AdsDic = new Dictionary<AdsScene, AdsData> ();
		AdsDic.Add (AdsScene.OfflineUI, new AdsData () { 
			sceneID = 800001,
			supportAdsType = "2.4.8.9",
			probability=100f
		});
		AdsDic.Add (AdsScene.DoubleBonusUI, new AdsData () { 
			sceneID = 800002,
			supportAdsType = "2.4.8.9",
			probability=100f,
			limitTimes = 3
		});
		AdsDic.Add (AdsScene.RegisterUI, new AdsData () { 
			sceneID = 800003,
			supportAdsType = "2.4.8.9",
			probability=100f
		});
		AdsDic.Add (AdsScene.NewCarUI, new AdsData () { 
			sceneID = 800004,
			supportAdsType = "2.4.8.9",
			probability=100f
		});
		AdsDic.Add (AdsScene.ReviveUI, new AdsData () { 
			sceneID = 800006,
			supportAdsType = "2.4.8.9",
			probability=100f
		});
		AdsDic.Add (AdsScene.OverUI, new AdsData () { 
			sceneID = 800005,
			supportAdsType = "2.4.8.9",
			probability=100f
		});

		AdsDic.Add (AdsScene.LuckyBox, new AdsData () { 
			sceneID = 800008,
			supportAdsType = "2.4.8.9",
			probability=100f,
			limitTimes = 5
		});
		AdsDic.Add (AdsScene.MysteryBox, new AdsData () { 
			sceneID = 800010,
			supportAdsType = "2.4.8.9",
			probability=100f,
			limitTimes = 5
		});
		AdsDic.Add (AdsScene.UpgradeCar, new AdsData () { 
			sceneID = 800009,
			supportAdsType = "2.4.8.9",
			probability=100f
		});
		AdsDic.Add (AdsScene.ParkLevel, new AdsData () { 
			sceneID = 800007,
			supportAdsType = "2.4.8.9",
			probability=100f
		});

		// Tips shown through ScreenManager for a show error, a cancelled show, and a failed
		// create.
		uncaughtErrors = "video errors";
		cancelTips = "video was canceled";
		cacheFailedTips = "video was not ready";
		if (AppStates.game == AppStates.GameType.Combine)
			Init ();
	}

	/// <summary>
	/// Removing a handler that is not subscribed has no effect, so repeated calls are allowed.
	/// </summary>
	public void ClearEventBack ()
	{
		GamePlat.gamePlatEvent -= OnEventBack;
	}

	public static AdsManager Instance {
		get {
			return mInstance ?? (mInstance = new AdsManager ());
		}
	}

	/// <summary>
	/// Each call adds another subscription. Calling it twice without ClearEventBack makes
	/// OnEventBack run twice for each platform event.
	/// </summary>
	public void Init ()
	{
		GamePlat.gamePlatEvent += OnEventBack;
	}

	public void CallBack ()
	{
		IsShowAds = true;
		// TryBallUI has no entry in AdsDic; its probability is logged as 0.
		Debug.Log ("after InfoCallBack:" + IsShowAds + "-----" + AdsDic [AdsScene.ReviveUI].probability 
			+ "---------" + (AdsDic.TryGetValue (AdsScene.TryBallUI, out AdsData tryBall) ? tryBall.probability : 0f));
	}

	/// <summary>
	/// Unity's float Range includes both ends and the result is floored, so this returns 2 to 7,
	/// and 8 only on an exact maximum roll. For example, a roll of 5.7 gives 5.
	/// </summary>
	public int GetRandomTimes ()
	{
		var t = Mathf.FloorToInt (UnityEngine.Random.Range (minTimes, maxTimes));
		return t;
	}

	public bool IsShowAds {
		get{ return mShowAds; }
		set{ mShowAds = value; }
	}

	/// <summary>
	/// Rolls a number from 0 to 100 and passes when it is at most the scene's probability. With
	/// probability 100 every roll passes. Returns false when ads are off, or when the scene has no
	/// entry, in which case it also logs an error.
	/// </summary>
	public bool IsShowAdsUI (AdsScene scene)
	{
		if (!IsShowAds)
			return false;
		if (!AdsDic.ContainsKey (scene)) {
			Debug.LogError ("no such ads key,please check the code:" + scene);
			return false;
		}
		var tData = AdsDic [scene];
		float random = UnityEngine.Random.Range (0f, 100f);
		if (random <= tData.probability) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// This only sends the create request; playback starts later in OnEventBack, once the platform
	/// replies.
	/// </summary>
	public void ShowAds (AdsScene scene)
	{		
		if (!AdsDic.ContainsKey (scene)) {
			Debug.LogError ("no such ads key,please check the code");
			return;
		}

		var tData = AdsDic [scene];

		Debug.Log ("support:" + tData.supportAdsType + "---ID:" + tData.sceneID);
		ReqShowAdvertismentType (tData.supportAdsType, tData.sceneID);
	}

	public void RemoveBanner (int placeParamId)
	{
		JsonObject isShowJsonOb = new JsonObject { ["placementId"] = placeParamId.ToString () };
		string showAdParam = SimpleJson.SimpleJson.SerializeObject (isShowJsonOb);
		GamePlat.DoAction (platActionID.action_RemoveAdvert, showAdParam);

	}

	/// <summary>
	/// The reply to this action arrives in OnEventBack as event_CreateAdvert.
	/// </summary>
	public void ReqShowAdvertismentType (string adType, int placementId)
	{

		JsonObject isShowJsonOb = new JsonObject {
			["appAdTypes"] = adType,
			["placementId"] = placementId.ToString (),
			["appExtra"] = string.Empty,
			["extraInfo"] = string.Empty
		};
		string showAdParam = SimpleJson.SimpleJson.SerializeObject (isShowJsonOb);
		GamePlat.DoAction (platActionID.action_CreateAdvert, showAdParam);

	}

	public void PlayAdVideo (int placeParamId)
	{

		// placementId is sent as a string and fitMode as the number 2; for example, 800002 becomes
		// "800002".
		JsonObject isShowJsonOb = new JsonObject { ["placementId"] = placeParamId.ToString (), ["fitMode"] = 2 };
		string showAdParam = SimpleJson.SimpleJson.SerializeObject (isShowJsonOb);
		Debug.LogError ("showAdParam:" + showAdParam);
		GamePlat.DoAction (platActionID.action_ShowAdvert, showAdParam);

	}

	/// <summary>
	/// Only "action" events are handled, and a message that is not valid JSON is dropped. ret and
	/// adType default to 1, so a create reply that lacks them still plays the video. int.TryParse
	/// writes 0 on failure, so a key that is present but not numeric replaces its default with 0.
	/// </summary>
	private void OnEventBack (string methodName, int code, string msg)
	{
		Debug.Log (methodName + "-OnEventBack--" + code + "---" + msg);
		if (methodName == "action") {
			object jsonOb = null;
			if (!SimpleJson.SimpleJson.TryDeserializeObject (msg, out jsonOb)) {
				return;
			}
			JsonObject jsonData = (JsonObject)jsonOb;
			object jsonObject = null;

			int ret = 1;
			int adType = 1;
			int placementId = 600004;
			if (jsonData != null) {

				if (jsonData.TryGetValue ("ret", out jsonObject))
					int.TryParse (jsonObject.ToString (), out ret);

				if (jsonData.TryGetValue ("placementId", out jsonObject))
					int.TryParse (jsonObject.ToString (), out placementId);
				// The event code is the platform action ID of the reply.
				switch ((platActionID)code) {
				case platActionID.event_CreateAdvert:
					{

						if (jsonData.TryGetValue ("adType", out jsonObject))
							int.TryParse (jsonObject.ToString (), out adType);		
						
						if (ReqAdsCallBackActions != null) {
							Debug.Log ("ReqAdsCallBackActions-------" + ret);
							ReqAdsCallBackActions (ret);
						}
						// Plays only if the create call succeeded with ret 1 and reported a
						// non-zero ad type; otherwise the not-ready tip is shown. The request
						// listener has already been called in both cases.
						if (adType != 0 && ret == 1)
							PlayAdVideo (placementId);				
						else
							ScreenManager.Instance.ShowTips (cacheFailedTips);
					}
					break;
				case platActionID.event_ShowAdvert:
					{
						if (jsonData.TryGetValue ("ret", out jsonObject))
							int.TryParse (jsonObject.ToString (), out ret);		
						// 2 shows the cancel tip, 3 means the video finished and the listener pays
						// the reward, and 6 shows the error tip. Any other ret is ignored without
						// calling the listener.
						switch (ret) {
						case 2:
							if (ShowAdsCallBackActions != null) {
								Debug.Log ("ShowAdsCallBackActions-------" + ret);
								ShowAdsCallBackActions (ret);
							}
							ScreenManager.Instance.ShowTips (Instance.cancelTips);
							Debug.Log ("cancel ads!");
							break;
						case 3:
							if (ShowAdsCallBackActions != null) {
								Debug.Log ("ShowAdsCallBackActions-------" + ret);
								ShowAdsCallBackActions (ret);
							}
							Debug.Log ("ads finished! pay out bonus");
							break;
						case 6:
							if (ShowAdsCallBackActions != null) {
								Debug.Log ("ShowAdsCallBackActions-------" + ret);
								ShowAdsCallBackActions (ret);
							}
							ScreenManager.Instance.ShowTips (Instance.uncaughtErrors);
							Debug.Log ("uncaught errrors!");
							break;
						}
					}
					break;
				// Other platform action codes are ignored.
				default:
					{
					}
					break;
				}
			}
		}
	}
}
