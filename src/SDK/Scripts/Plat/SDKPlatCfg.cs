/*
 * Holds the values that BaseGamePlat.Init copies. The constructor fills in defaults, e.g. new
 * SDKPlatCfg(7, 3) gives appId "7", channel "test" and empty strings for the rest.
 */
using SimpleJson;
using UnityEngine;
using SDK.Scripts.Utils;

namespace SDK.Scripts.Plat
{
	public struct SDKPlatCfg
	{
		public string appKey;

		public string appId;

		public int gameId;

		public int gameVersion;

		public string domain;

		public string channel;

		public string userName;

		public string pwd;

		public SDKPlatCfg (int game_id, int game_version)
		{
			gameId = game_id;
			gameVersion = game_version;
			appKey = string.Empty;
			appId = game_id.ToString ();
			domain = string.Empty;
			channel = "test";
			userName = string.Empty;
			pwd = string.Empty;
		}
	}
}
