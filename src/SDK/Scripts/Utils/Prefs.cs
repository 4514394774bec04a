using UnityEngine;

namespace SDK.Scripts.Utils
{
	/// <summary>
	/// The SDK's saved strings, kept in PlayerPrefs.
	/// </summary>
	public class Prefs
	{
		public static void SetItem (string key, string value)
		{
			PlayerPrefs.SetString (key, value);
			PlayerPrefs.Save ();
		}

		public static string GetItem (string key, string defaultValue)
		{
			return PlayerPrefs.GetString (key, defaultValue);
		}
	}
}
