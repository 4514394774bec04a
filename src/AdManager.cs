using System.Collections.Generic;
using SDK.Scripts.Plat;
using static SDK.Scripts.App.GameSDK;

/// <summary>
/// The parking and road games' ads, over AdsManager. ReqAd keeps whether each placement's ad was
/// created, AddIndex the seconds since the last round started (capped by the pacing setting), and
/// PlayAdRandom plays the interstitial once that time is up.
/// </summary>
public static class AdManager
{
	private static Dictionary<int, bool> created = new Dictionary<int, bool> ();
	private static Dictionary<int, int> times = new Dictionary<int, int> ();

	public static void ReqShowAdvertismentType (string adTypes, int placementId)
	{
		AdsManager.Instance.ReqShowAdvertismentType (adTypes, placementId);
	}

	public static void PlayAdVideo (int placementId)
	{
		AdsManager.Instance.PlayAdVideo (placementId);
	}

	public static void ReqHideAd (int placementId)
	{
		AdsManager.Instance.RemoveBanner (placementId);
	}

	public static void ReqAd (int ret, int adType, int placementId)
	{
		created [placementId] = ret == 1 && adType != 0;
	}

	public static void AddIndex (int time, int placementId)
	{
		times [placementId] = time;
	}

	/// <summary>
	/// Plays the interstitial when the pacing time has passed and its last creation did not fail.
	/// </summary>
	public static void PlayAdRandom (int placementId)
	{
		if (times.GetValueOrDefault (placementId) >= PrefsData.GetVideoSwitchKey ((int)MobClickType.fullscreen)
		    && created.GetValueOrDefault (placementId, true)) {
			PlayAdVideo (placementId);
		}
	}

	public static string GetWebCommon ()
	{
		return GamePlat.DoAction (platActionID.actionGet_WebCommomUrlStr, string.Empty);
	}
}
