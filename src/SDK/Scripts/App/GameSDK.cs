using UnityEngine;
using SDK.Scripts.Plat;
using SDK.Scripts.Module;
using SDK.Scripts.Utils;

namespace SDK.Scripts.App
{
	/// <summary>
	/// The SDK's entry point: the platform of this build (Android) and the module registry.
	/// </summary>
	public static class GameSDK
	{
		public static BaseGamePlat GamePlat { get; private set; }

		public static ModuleManager ModuleMgr { get; private set; }

		static GameSDK ()
		{
			Debuger.debugerEvent += (methodName, msg) => Debug.Log (msg);
			GamePlat = new GamePlatAndroid ();
			ModuleMgr = new ModuleManager ();
		}

		/// <summary>
		/// Before the first scene: the object that receives the platform's UnitySendMessage answers.
		/// </summary>
		[RuntimeInitializeOnLoadMethod (RuntimeInitializeLoadType.BeforeSceneLoad)]
		private static void Init ()
		{
			GameObject go = new GameObject ("GameSDK");
			Object.DontDestroyOnLoad (go);
			go.AddComponent<GameSDKListener> ();
			GamePlat.RegisterListing (go.name);
		}
	}

	/// <summary>
	/// Hands the platform's "OnCallBack" messages to GamePlat and runs queued web answers on the main thread.
	/// </summary>
	public class GameSDKListener : MonoBehaviour
	{
		private void OnCallBack (string msg)
		{
			GameSDK.GamePlat.OnCallBack (msg);
		}

		private void Update ()
		{
			Common.SendMessageByMainThread ();
		}
	}
}
