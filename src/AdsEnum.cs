/// <summary>
/// The platform's ad answers: creation ret 1 is success; show ret 2 cancelled, 3 watched, 6 failed.
/// </summary>
public class AdsEnum
{
	public enum AdsLoadState
	{
		LoadSucceed = 1
	}

	public enum RewardVideoPlayCode
	{
		Cancel = 2,
		Completed = 3,
		PlayFailed = 6
	}
}

public enum AdState
{
	none,
	loaded = 3,
	failed = 6
}

/// <summary>
/// Ad types as the platform counts them.
/// </summary>
public enum MobClickType
{
	fullscreen = 2
}

/// <summary>
/// A popup that earns its reward through a video ad.
/// </summary>
public interface IAdsInterface
{
	void OnAdsReqCallBack (int ret);
	void OnAdsPlayCallBack (int ret);
	void PayBonus ();
	void OnAdsFailed ();
}

namespace DefaultNamespace
{
	public enum SdkAdsMsgId
	{
		msgId_skip = 2,
		msgId_succes = 3,
		msgId_fail = 6
	}
}
