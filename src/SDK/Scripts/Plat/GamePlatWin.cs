using System;
using SDK.Scripts.Utils;

namespace SDK.Scripts.Plat
{
	public class GamePlatWin : BaseGamePlat
	{
		private string PLAT_PWD_KEY = "PLAT_PWD_KEY_PLACEHOLDER";

		private string note102 = "guest={0}&channel={1}&gameId={2}&gameVersion={3}&time={4}&sign={5}&username={6}&pwd={7}";

		public GamePlatWin ()
		{
		}

		public override void Login (bool isGuest)
		{
			long timeStamp = Timer.GetTimeStamp (false);
			string text = Cfg.userName == string.Empty ? Prefs.GetItem ("plat_username", string.Empty) : Cfg.userName;
			string text2 = Cfg.pwd == string.Empty ? Prefs.GetItem ("plat_password", string.Empty) : Cfg.pwd;
			int num = 1;
			if (text != string.Empty && text2 != string.Empty) {
				num = 2;
				text2 = MD5.GetMD5 (PLAT_PWD_KEY + text2);
			}
			string secretSign = GetSecretSign (num, text2, timeStamp, text, Cfg.appKey);
			string loginNote = string.Format (note102, num, Channel, GameId, GameVersion, timeStamp, secretSign, text, text2);
			ReqWebLogin (loginNote);
		}

		public override void Pay (string payInfo)
		{
			OnPayBack (1, payInfo);
		}

		public override string DoAction (platActionID id, string str = "")
		{
			Debuger.LogDebug ("action = " + id + ",msg = " + str);
			switch (id) {
			case platActionID.actionGetChannelId:
				return Channel;
			case platActionID.actionGet_WebCommomUrlStr:
				string text = string.Format ("userId={0}&gameId={1}&chargeGameId={2}&gameVersion={3}&appId={4}&supportType=1&channel={5}&apkVersion=100010&sdkVersion=100010&device=iphone-X&imei=&imsi=0&iccid=0&carrier=0&osInfo=&network=WIFI&radius=0&latitude=0&lontitude=0", UserID, this.GameId, this.GameId, this.GameVersion, this.AppId, Channel);
				return text;
			}
			return string.Empty;
		}

		public string GetSecretSign (int guest, string pwd, long time, string userName, string appKey)
		{
			string text = string.Format ("{0}{1}{2}{3}{4}{5}{6}{7}", Channel, GameId, GameVersion, guest, pwd, time, userName, appKey);
			text = MD5.GetMD5 (text);
			text = text.ToLower ();
			return text;
		}

		private void ReqWebLogin (string loginNote)
		{
			string text = "https://wegame." + Domain + "/user/h5Login";
			text = text + "?" + loginNote;
			Debuger.LogDebug ("req login web url = " + text.Substring (0, text.IndexOf ('?')));
			HttpClient.Request (text, string.Empty, LoginBack, "GET", true, 10);
		}

		private void LoginBack (HttpClient.WebData data)
		{
			Debuger.LogDebug ("web login back, success = " + data.isSuccess);
			if (data.isSuccess) {
				OnLoginBack (1, data.msg);
			} else {
				OnLoginBack (0, data.msg);
			}
		}
	}
}
