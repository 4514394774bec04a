/*
 * Shared platform layer: it stores configuration, sends actions to the native side and turns JSON
 * callbacks into gamePlatEvent notifications. Init copies SDKPlatCfg into the properties, pushes
 * game id and version through DoAction and refreshes the channel. Replies arrive as JSON strings
 * at OnCallBack, which routes them by methodName. A login reply also parses the user data,
 * re-reads the channel and fetches BaseUrl, which GetUrlByBaseInfo appends to request URLs.
 * Subclasses override DoAction, Login, SwitchAccount and Pay; the base versions only log or do
 * nothing.
 */
using SimpleJson;
using SDK.Scripts.Utils;

namespace SDK.Scripts.Plat
{
	/// <summary>
	/// Shape of a callback message; errorCode arrives as a string and OnCallBack parses it to an
	/// int.
	/// </summary>
	public class JsonData
	{
		public string methodName {
			get;
			set;
		}

		public int callbackId {
			get;
			set;
		}

		public string data {
			get;
			set;
		}

		public string errorCode {
			get;
			set;
		}

		public JsonData ()
		{
		}
	}

	public class BaseGamePlat : IGamePlat
	{
		/// <summary>
		/// Listeners receive the callback kind ("login", "pay" or "action"), the numeric code and
		/// the raw data string.
		/// </summary>
		public delegate void GamePlatDelegate (string methodName, int code, string msg);

		private int _gameId;

		private int _gameVersion;

		private SDKPlatCfg _cfg;

		private int _userId;

		/// <summary>
		/// Set through RegisterListing; GamePlatAndroid passes it with every native call.
		/// </summary>
		private string _listingName = string.Empty;

		private string _appId = "0";

		private string _domain = string.Empty;

		private string _channel = string.Empty;

		private string _platName = string.Empty;

		/// <summary>
		/// Query string returned by the platform after login; it stays empty until OnLoginBack
		/// runs.
		/// </summary>
		private string _baseUrl = string.Empty;

		public event GamePlatDelegate gamePlatEvent = null;

		public BaseGamePlat ()
		{
		}

		public virtual void RegisterListing (string objectName)
		{
			ListingName = objectName;
		}

		public virtual void Init (SDKPlatCfg cfg)
		{
			AppId = cfg.appId;
			GameId = cfg.gameId;
			Domain = cfg.domain;
			Channel = cfg.channel;
			GameVersion = cfg.gameVersion;
			Cfg = cfg;
			// Values are sent as JSON strings, e.g. gameId 7 becomes {"gameId":"7"}.
			string msg = SimpleJson.SimpleJson.SerializeObject (new JsonObject {
				{
					"gameId",
					GameId.ToString ()
				}
			});
			DoAction (platActionID.action_SetGameId, msg);
			msg = SimpleJson.SimpleJson.SerializeObject (new JsonObject {
				{
					"gameVersion",
					GameVersion.ToString ()
				}
			});
			DoAction (platActionID.action_SetGameVersion, msg);
			// Runs last so that a channel reported by the platform replaces the configured one.
			UpdateChannel ();
		}

		private void UpdateChannel ()
		{
			// A platform that answers no channel keeps the configured one.
			string channel = DoAction (platActionID.actionGetChannelId, string.Empty);
			if (!string.IsNullOrEmpty (channel)) {
				Channel = channel;
			}
			Debuger.Log ("channel = " + Channel);
		}

		public virtual void Login (bool isGuest)
		{
		}

		public virtual void SwitchAccount ()
		{
		}

		public virtual void Pay (string payInfo)
		{
		}

		public virtual string DoAction (platActionID id, string str = "")
		{
			Debuger.LogDebug ("action = " + id + ",msg = " + str);
			return string.Empty;
		}

		public string ListingName {
			get {
				return _listingName;
			}
			set {
				_listingName = value;
			}
		}

		protected SDKPlatCfg Cfg {
			get {
				return _cfg;
			}
			set {
				_cfg = value;
			}
		}

		public string Channel {
			get {
				return _channel;
			}
			set {
				_channel = value;
			}
		}

		public int GameVersion {
			get {
				return _gameVersion;
			}
			set {
				_gameVersion = value;
			}
		}

		public string AppId {
			get {
				return _appId;
			}
			set {
				_appId = value;
			}
		}

		public int GameId {
			get {
				return _gameId;
			}
			set {
				_gameId = value;
			}
		}

		public string Domain {
			get {
				return _domain;
			}
			set {
				_domain = value;
			}
		}

		public int UserID {
			get {
				return _userId;
			}
			set {
				_userId = value;
			}
		}

		public string PlatName {
			get {
				return _platName;
			}
			set {
				_platName = value;
			}
		}

		public string BaseUrl {
			get {
				return _baseUrl;
			}
			set {
				_baseUrl = value;
			}
		}

		public void OnCallBack (string msg)
		{
			JsonData jsonData = Json.Deserialize<JsonData>(msg);
			string data = jsonData.data;
			// errorCode must be numeric, or int.Parse throws. switchAccount replies are handled
			// exactly like login replies, and unknown method names are ignored.
			int code = int.Parse (jsonData.errorCode);
			switch (jsonData.methodName) {
			case "login":
				OnLoginBack (code, data);
				break;
			case "pay":
				OnPayBack (code, data);
				break;
			case "action":
				OnEventBack (code, data);
				break;
			case "switchAccount":
				OnLoginBack (code, data);
				break;
			}
		}

		public void OnLoginBack (int code, string data)
		{
			// Only code 1 updates the user data, but listeners are notified for every code.
			if (code == 1) {
				ParseLoginMsg (data);
			}
			if (this.gamePlatEvent != null) {
				this.gamePlatEvent ("login", code, data);
			}
			// Channel and BaseUrl are re-read after every login reply, whether it succeeded or
			// not.
			UpdateChannel ();
			BaseUrl = DoAction (platActionID.actionGet_WebCommomUrlStr, string.Empty);
		}

		private bool ParseLoginMsg (string loginMsg)
		{
			// A missing "ret" counts as -1 and fails. On success, userId, username and password
			// are read when present; username and password are saved to Prefs, where
			// GamePlatWin.Login reads them when the config leaves them empty.
			JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject (loginMsg);
			if (jsonObject != null) {
				int ret = -1;
				if (jsonObject.ContainsKey ("ret")) {
					ret = Util.string2int (jsonObject ["ret"].ToString ());
				}
				if (ret < 0) {
					Debuger.LogDebug ("login plat faild ,ret = " + ret);
					return false;
				}
				if (jsonObject.ContainsKey ("userId")) {
					UserID = Util.string2int (jsonObject ["userId"].ToString ());
				}
				string username = string.Empty;
				string password = string.Empty;
				if (jsonObject.ContainsKey ("username")) {
					username = jsonObject ["username"].ToString ();
					Prefs.SetItem ("plat_username", username);
				}
				if (jsonObject.ContainsKey ("password")) {
					password = jsonObject ["password"].ToString ();
					Prefs.SetItem ("plat_password", password);
				}
			}
			return true;
		}

		public void OnPayBack (int code, string data)
		{
			if (this.gamePlatEvent != null) {
				this.gamePlatEvent ("pay", code, data);
			}
		}

		public void OnEventBack (int code, string data)
		{
			if (this.gamePlatEvent != null) {
				this.gamePlatEvent ("action", code, data);
			}
		}

		/// <summary>
		/// The login URL uses http and the others use https; an unknown key gives an empty string.
		/// </summary>
		public string GetUrl (string key)
		{
			string https = "https://";
			string http = "http://";
			switch (key) {
			case "login":
				return string.Format ("{0}wegame.{1}/user/h5Login", http, Domain);
			case "gameUnifySwitch":
				return string.Format ("{0}wegame.{1}/game/mobile/stat/gameUnifySwitch", https, Domain);
			case "recommendGame":
				return string.Format ("{0}gws.{1}/wx/getJumpInfo", https, Domain);
			}
			return string.Empty;
		}

		/// <summary>
		/// Joins the URL for key, a '?', and BaseUrl. An unknown key gives a string that starts
		/// with "?", which HttpClient.Request reports as a failure.
		/// </summary>
		public string GetUrlByBaseInfo (string key)
		{
			return string.Format ("{0}?{1}", GetUrl (key), BaseUrl);
		}
	}
}
