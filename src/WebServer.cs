using System.Collections.Generic;
using SimpleJson;
using SDK.Scripts.Utils;
using static SDK.Scripts.App.GameSDK;

/// <summary>
/// Receives the answers of the game's web server.
/// </summary>
public interface IWeb
{
	void OnReqSwitchRet (int ret, Switch info);
}

/// <summary>
/// The server's switches, by name (values as text).
/// </summary>
public class Switch : Dictionary<string, string>
{
}

/// <summary>
/// The game's web server requests; answers go to the IWeb given.
/// </summary>
public class WebServer
{
	public SwitchInfo MSwitchInfo;

	public WebServer (IWeb web)
	{
		MSwitchInfo = new SwitchInfo (web);
	}

	public class SwitchInfo
	{
		private IWeb mWeb;

		public SwitchInfo (IWeb web)
		{
			mWeb = web;
		}

		/// <summary>
		/// Asks gameUnifySwitch; the answer {"ret":1,"data":{name:value…}} comes back as ret and the
		/// switches (ret 0 and none when the request fails).
		/// </summary>
		public void ReqSwitchInfo ()
		{
			HttpClient.Request (GamePlat.GetUrlByBaseInfo ("gameUnifySwitch"), string.Empty, data => {
				int ret = 0;
				Switch info = new Switch ();
				object json;
				if (data.isSuccess && SimpleJson.SimpleJson.TryDeserializeObject (data.msg, out json)) {
					JsonObject root = (JsonObject)json;
					ret = Util.string2int (root ["ret"].ToString ());
					foreach (KeyValuePair<string, object> item in (JsonObject)root ["data"]) {
						info [item.Key] = item.Value.ToString ();
					}
				}
				mWeb.OnReqSwitchRet (ret, info);
			});
		}
	}
}
