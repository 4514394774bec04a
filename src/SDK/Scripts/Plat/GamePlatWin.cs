/*
 * Runs the platform layer without a native side: login goes over HTTP, Pay reports success at
 * once, and DoAction answers the channel and the common URL query locally.
 */
using System;
using SDK.Scripts.Utils;

namespace SDK.Scripts.Plat
{
	public class GamePlatWin : BaseGamePlat
	{
		private string PLAT_PWD_KEY = "PLAT_PWD_KEY_PLACEHOLDER";

		private string loginNoteFormat = "guest={0}&channel={1}&gameId={2}&gameVersion={3}&time={4}&sign={5}&username={6}&pwd={7}";

		public GamePlatWin ()
		{
		}

		/// <summary>
		/// The username and password come from the config, or from Prefs when the config field is
		/// empty. Only when both are non-empty does the request use guest=2, with pwd replaced by
		/// the MD5 of PLAT_PWD_KEY followed by the password; otherwise guest stays 1. The sign is
		/// built with the same time stamp that goes into the query.
		/// </summary>
		public override void Login (bool isGuest)
		{
			long timeStamp = Timer.GetTimeStamp (false);
			string userName = Cfg.userName == string.Empty ? Prefs.GetItem ("plat_username", string.Empty) : Cfg.userName;
			string pwd = Cfg.pwd == string.Empty ? Prefs.GetItem ("plat_password", string.Empty) : Cfg.pwd;
			int guest = 1;
			if (userName != string.Empty && pwd != string.Empty) {
				guest = 2;
				pwd = MD5.GetMD5 (PLAT_PWD_KEY + pwd);
			}
			string secretSign = GetSecretSign (guest, pwd, timeStamp, userName, Cfg.appKey);
			string loginNote = string.Format (loginNoteFormat, guest, Channel, GameId, GameVersion, timeStamp, secretSign, userName, pwd);
			ReqWebLogin (loginNote);
		}

		public override void Pay (string payInfo)
		{
			// Echoes payInfo back as a success with code 1, so listeners see the pay event
			// immediately.
			OnPayBack (1, payInfo);
		}

		public override string DoAction (platActionID id, string str = "")
		{
			Debuger.LogDebug ("action = " + id + ",msg = " + str);
			switch (id) {
			case platActionID.actionGetChannelId:
				return Channel;
			case platActionID.actionGet_WebCommomUrlStr:
				// This query string becomes BaseUrl after login; GameId fills both gameId and
				// chargeGameId.
				return string.Format ("userId={0}&gameId={1}&chargeGameId={2}&gameVersion={3}&appId={4}&supportType=1&channel={5}&apkVersion=100010&sdkVersion=100010&device=iphone-X&imei=&imsi=0&iccid=0&carrier=0&osInfo=&network=WIFI&radius=0&latitude=0&lontitude=0", UserID, this.GameId, this.GameId, this.GameVersion, this.AppId, Channel);
			}
			return string.Empty;
		}

		public string GetSecretSign (int guest, string pwd, long time, string userName, string appKey)
		{
			// Fields are joined with no separator in the order channel, game id, version, guest
			// flag, pwd, time, user name, app key; the result is then hashed and lowercased.
			string sign = string.Format ("{0}{1}{2}{3}{4}{5}{6}{7}", Channel, GameId, GameVersion, guest, pwd, time, userName, appKey);
			sign = MD5.GetMD5 (sign);
			sign = sign.ToLower ();
			return sign;
		}

		private void ReqWebLogin (string loginNote)
		{
			string url = "https://wegame." + Domain + "/user/h5Login";
			url = url + "?" + loginNote;
			// Logs only the part before '?', so the query carrying pwd and sign is left out of the
			// log.
			Debuger.LogDebug ("req login web url = " + url.Substring (0, url.IndexOf ('?')));
			// Uses a ten-second timeout, and the reply reaches LoginBack.
			HttpClient.Request (url, string.Empty, LoginBack, "GET", true, 10);
		}

		private void LoginBack (HttpClient.WebData data)
		{
			Debuger.LogDebug ("web login back, success = " + data.isSuccess);
			// HTTP success maps to code 1, which makes OnLoginBack parse the body; any failure
			// maps to code 0.
			if (data.isSuccess) {
				OnLoginBack (1, data.msg);
			} else {
				OnLoginBack (0, data.msg);
			}
		}
	}
}
