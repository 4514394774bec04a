using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parking and road games' saved data and the server switches, kept in PlayerPrefs.
/// Car lists: owned cars "id_money|id_money…", active cars "id|id…"; a first run owns and drives car 1.
/// </summary>
public static class PrefsData
{
	/// <summary>
	/// The player level starts at 1.
	/// </summary>
	public static int GetInt (string key)
	{
		return PlayerPrefs.GetInt (key, 1);
	}

	public static void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// A server switch; before the first answer "" for the text switches and "0" for the percentages.
	/// </summary>
	public static string GetSwitchByKey (string key)
	{
		return PlayerPrefs.GetString ("Switch_" + key, key == "AllUserMatch" || key == "WebItemScene" ? "" : "0");
	}

	public static void SetSwitch (Switch info)
	{
		foreach (KeyValuePair<string, string> item in info) {
			PlayerPrefs.SetString ("Switch_" + item.Key, item.Value);
		}
		PlayerPrefs.Save ();
	}

	public static bool BgMusic {
		get { return PlayerPrefs.GetInt ("BgMusic", 1) == 1; }
		set { SetInt ("BgMusic", value ? 1 : 0); }
	}

	public static bool IsShake {
		get { return PlayerPrefs.GetInt ("IsShake", 1) == 1; }
		set { SetInt ("IsShake", value ? 1 : 0); }
	}

	public static string GetUserId ()
	{
		return PlayerPrefs.GetString ("UserId", "");
	}

	public static void SetUserId (string userId)
	{
		PlayerPrefs.SetString ("UserId", userId);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Coins; SetPlayerInt adds to them.
	/// </summary>
	public static int GetPlayerInt ()
	{
		return PlayerPrefs.GetInt ("PlayerMoney", 0);
	}

	public static void SetPlayerInt (int add)
	{
		SetInt ("PlayerMoney", GetPlayerInt () + add);
	}

	/// <summary>
	/// Tutorial step, 0 before the first guide.
	/// </summary>
	public static int GetGuildInt ()
	{
		return PlayerPrefs.GetInt ("GuildStep", 0);
	}

	public static void SetGuildInt (int step)
	{
		SetInt ("GuildStep", step);
	}

	public static string GetCarString (string key)
	{
		return PlayerPrefs.HasKey (key) ? PlayerPrefs.GetString (key) : "1_" + DataManager.CarDataDic [1].valuenum;
	}

	public static void SetCarString (string key, string car)
	{
		PlayerPrefs.SetString (key, GetCarString (key) + "|" + car);
		PlayerPrefs.Save ();
	}

	public static bool isHasCar (string key, string carId)
	{
		return GetCarMoney (key, carId) != null;
	}

	/// <summary>
	/// The money of an owned car, null for a car not owned.
	/// </summary>
	public static string GetCarMoney (string key, string carId)
	{
		foreach (string car in GetCarString (key).Split ('|')) {
			string[] pair = car.Split ('_');
			if (pair [0] == carId) {
				return pair [1];
			}
		}
		return null;
	}

	public static void UpdateCarString (string key, string carId, int add)
	{
		string[] cars = GetCarString (key).Split ('|');
		for (int i = 0; i < cars.Length; i++) {
			string[] pair = cars [i].Split ('_');
			if (pair [0] == carId) {
				cars [i] = carId + "_" + (int.Parse (pair [1]) + add);
			}
		}
		PlayerPrefs.SetString (key, string.Join ("|", cars));
		PlayerPrefs.Save ();
	}

	public static string GetCurCarString (string key)
	{
		return PlayerPrefs.GetString (key, "1");
	}

	public static void SetCurCarString (string key, string carId)
	{
		PlayerPrefs.SetString (key, GetCurCarString (key) + "|" + carId);
		PlayerPrefs.Save ();
	}

	public static void UpdateCurCarString (string key, string oldId, string newId)
	{
		string[] cars = GetCurCarString (key).Split ('|');
		cars [Array.IndexOf (cars, oldId)] = newId;
		PlayerPrefs.SetString (key, string.Join ("|", cars));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// The shop's free cards "id_flag|…", flag 0 until claimed.
	/// </summary>
	public static string GetCardCar ()
	{
		return PlayerPrefs.GetString ("CardCar", "2_0|3_0|4_0");
	}

	public static void SetCardCar (int carId)
	{
		PlayerPrefs.SetString ("CardCar", ("|" + GetCardCar () + "|").Replace ("|" + carId + "_0|", "|" + carId + "_1|").Trim ('|'));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// A bought pack (958, 959, 988) not yet given out; 0 when none.
	/// </summary>
	public static int GetGoodsId ()
	{
		return PlayerPrefs.GetInt ("GoodsId", 0);
	}

	public static int GetAdGiftCount ()
	{
		return PlayerPrefs.GetInt ("AdGiftCount", 0);
	}

	public static void SetAdGiftCount ()
	{
		SetInt ("AdGiftCount", GetAdGiftCount () + 1);
	}

	public static int GetAdVideoCount ()
	{
		return PlayerPrefs.GetInt ("AdVideoCount", 0);
	}

	public static void SetAdVideoCount ()
	{
		SetInt ("AdVideoCount", GetAdVideoCount () + 1);
	}

	/// <summary>
	/// How many times the win panel offered more.
	/// </summary>
	public static int GetOpenNum ()
	{
		return PlayerPrefs.GetInt ("OpenNum", 0);
	}

	public static void AddOPenNum ()
	{
		SetInt ("OpenNum", GetOpenNum () + 1);
	}

	/// <summary>
	/// Whether this opening is one of those that always offer the recommended pack.
	/// </summary>
	public static bool isInConfig (int openNum)
	{
		return Array.IndexOf (PlayerPrefs.GetString ("PayOpenNums", "1|3|5").Split ('|'), openNum.ToString ()) >= 0;
	}

	/// <summary>
	/// Percent chance that the pack is offered instead of the video (ad type).
	/// </summary>
	public static int GetVideoRate (int type)
	{
		return PlayerPrefs.GetInt ("VideoRate" + type, 30);
	}

	/// <summary>
	/// Seconds of play between two ads of this type (MobClickType).
	/// </summary>
	public static int GetVideoSwitchKey (int type)
	{
		return PlayerPrefs.GetInt ("VideoSwitchKey" + type, 60);
	}

	public static int GetVideoSwitchKey2 (int type)
	{
		return GetVideoSwitchKey (type);
	}
}
