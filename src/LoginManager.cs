/*
 * Singleton that starts platform login through GamePlat and reacts to the result. LoadSDK and
 * OnOtherLogin each re-register OnEventBack, initialize GamePlat with an SDKPlatCfg, and then
 * start either the standard login or the guest login action. A "login" reply fires LoginSuccess or
 * LoginFail and then requests switch info through a new WebServer. An "action" reply carrying the
 * YSDK login code is parsed as JSON, which stores the user ID and requests switch info unless that
 * was already done.
 */
using System;
using SDK.Scripts.Plat;
using static SDK.Scripts.App.GameSDK;
using SimpleJson;
using UnityEngine;
using SCREEN.UI;

public class LoginManager
{
	public const int appId = 0;
	public const string appKey = "YOUR_APP_KEY";
	public const string secretKey = "YOUR_SECRET_KEY";

	private WebServer mWebServer;
	private WebData mWebData;
	public Action LoginSuccess;
	public Action LoginFail;
	private static LoginManager mInstance;


	private LoginManager ()
	{
		
	}

	public static LoginManager Instance {
		get {
			return mInstance ?? (mInstance = new LoginManager ());
		}
	}

	/// <summary>
	/// Removing the handler before adding it keeps a single subscription even when this is called
	/// more than once.
	/// </summary>
	public void OnOtherLogin ()
	{
		Debug.LogError ("应用宝登录");
		GamePlat.gamePlatEvent -= OnEventBack;
		GamePlat.gamePlatEvent += OnEventBack;
		// The constructor value and gameVersion both use 100030 here, while LoadSDK uses 100020.
		var platCfg = new SDKPlatCfg (appId, 100030);
		platCfg.appKey = appKey;
		platCfg.appId = appId.ToString ();
		platCfg.gameId = appId;
		platCfg.domain = "game-platform.example";
		platCfg.gameVersion = 100030;
		platCfg.channel = "wx.syretro";
		GamePlat.Init (platCfg);
		GamePlat.DoAction (platActionID.actionNewLoginByYSDK, "GUEST_LOGIN");
	}

	/// <summary>
	/// Clears the event back.
	/// </summary>
	public void ClearEventBack ()
	{
		GamePlat.gamePlatEvent -= OnEventBack;
	}

	public void LoadSDK ()
	{
		Debug.LogError ("SDK登录");
		GamePlat.gamePlatEvent -= OnEventBack;
		GamePlat.gamePlatEvent += OnEventBack;
		var platCfg = new SDKPlatCfg (appId, 100020);
		platCfg.appKey = appKey;
		platCfg.appId = appId.ToString ();
		platCfg.gameId = appId;
		platCfg.domain = "game-platform.example";
		platCfg.gameVersion = 100020;
		platCfg.channel = "wx.syretro";
		GamePlat.Init (platCfg);
		GamePlat.Login (false);
	}

	private void OnEventBack (string methodName, int code, string msg)
	{
		Debug.Log (methodName + "-OnEventBack--" + code + "---" + msg);
		if (methodName == "login") {
			Debug.Log ("methonName == login");
			(code == 1 ? LoginSuccess : LoginFail)?.Invoke ();
			mWebData = new WebData ();
			mWebData.InfoCallBack += CallBack;
			mWebServer = new WebServer (mWebData);
			mWebServer.MSwitchInfo.ReqSwitchInfo ();
		} else if (methodName == "action") {		
			Debug.LogError ("methonName == action");
			if (code == (int)platActionID.eventPlatLoginByYSDK) {
				Debug.LogError ("code == platActionID.eventPlatLoginByYSDK");
				var jsonOb = (JsonObject)SimpleJson.SimpleJson.DeserializeObject (msg);
				var loginCode = 0;
				var loginMsg = string.Empty;
				Debug.LogError ("jsonOb == true");
				if (jsonOb.ContainsKey ("code")) {
					loginCode = int.Parse (jsonOb ["code"].ToString ());
				}
				if (jsonOb.ContainsKey ("msg")) {
					loginMsg = jsonOb ["msg"].ToString ();
				}
				if (loginCode == 1) {
					Debug.LogError ("errorcode == 1");
					if (LoginSuccess != null) {
						LoginSuccess ();
					}
					GamePlat.DoAction (platActionID.actionShowToast, "login successful");
					object jsonObject = null;
					// The msg field is itself a JSON string. It is deserialized again to read
					// userId, which is kept as a string in prefs and parsed as an int for
					// GamePlat.UserID.
					var loginMsgJson = (JsonObject)SimpleJson.SimpleJson.DeserializeObject (loginMsg);
					if (loginMsgJson.TryGetValue ("userId", out jsonObject)) {
						PrefsData.SetUserId (jsonObject.ToString ());
						GamePlat.UserID = int.Parse (jsonObject.ToString ());
						Debug.LogError ("应用宝userid:" + GamePlat.UserID);
					} else {
						Debug.LogError ("userid保存失败:");
					}
					// Requests switch info only if no earlier login event has already created
					// WebData.
					if (mWebData == null) {
						mWebData = new WebData ();
						mWebData.InfoCallBack += CallBack;
						mWebServer = new WebServer (mWebData);
						mWebServer.MSwitchInfo.ReqSwitchInfo ();
					}
				} else {
					if (LoginFail != null) {
						LoginFail ();
					}
					GamePlat.DoAction (platActionID.actionShowToast, "登录失败");
				}
			}
		} else {
			Debug.LogError ("not login and action call back");
		}
	}

	/// <summary>
	/// Attached to InfoCallBack; nothing happens once the switch info arrives.
	/// </summary>
	private void CallBack ()
	{
	}
}
