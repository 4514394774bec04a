/*
 * Forwards platform calls to Java methods on the current Unity activity. Every call passes
 * ListingName, the callback name "OnCallBack" and a trailing long from 0 to 3 that differs for
 * each kind of call. Exceptions from the Java bridge are swallowed by Common.SafeCall.
 */
using UnityEngine;
using SimpleJson;
using SDK.Scripts.Utils;

namespace SDK.Scripts.Plat
{
	public class GamePlatAndroid : BaseGamePlat
	{
		/// <summary>
		/// Looked up once from UnityPlayer.currentActivity and shared by all instances.
		/// </summary>
		private static AndroidJavaObject _jo = null;

		private static AndroidJavaObject GetJavaObject ()
		{
			if (_jo == null) {
				var jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				_jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			}
			return _jo;
		}

		private AndroidJavaObject jo{
			get {
				return GetJavaObject ();
			}
		}

		public GamePlatAndroid ()
		{

		}

		public override void Init (SDKPlatCfg cfg)
		{
			// Set before base.Init so the platform name is in place from the start.
			PlatName = "android";
			base.Init (cfg);
		}

		public override void Login (bool isGuest)
		{
			Common.SafeCall (() => {
				jo.Call ("login", ListingName, "OnCallBack", 0l);
			});
		}

		public override void SwitchAccount ()
		{
			Common.SafeCall (() => {
				jo.Call ("switchAccount", ListingName, "OnCallBack", 1l);
			});
		}

		public override void Pay (string payInfo)
		{
			Common.SafeCall (() => {
				jo.Call ("pay", ListingName, "OnCallBack", payInfo, 2l);
			});
		}

		public override string DoAction (platActionID id, string str = "")
		{
			string actionResult = string.Empty;
			Common.SafeCall (() => {
				actionResult = jo.Call<string> ("action", ListingName, "OnCallBack", (int)id, str, 3l);
			});
			// Stays empty if the Java call throws.
			return actionResult;
		}
	}
}
