namespace SDK.Scripts.Plat
{
	/// <summary>
	/// Ids of the platform actions (game → platform) and events (platform → game, in errorCode).
	/// </summary>
	public enum platActionID
	{
		action_SetGameId = 101,
		action_SetGameVersion = 102,
		actionGetChannelId = 103,
		actionGet_WebCommomUrlStr = 104,
		actionShowToast = 105,
		actionShockPhone = 106,
		actionExitGameCallBack = 107,
		actionPopWebView = 108,
		actionBuiltGame = 109,
		action_SendEvent = 110,
		action_PayBox = 111,
		actionNewLoginByYSDK = 130,
		eventPlatLoginByYSDK = 131,
		action_CreateAdvert = 2001,
		action_ShowAdvert = 2002,
		action_RemoveAdvert = 2003,
		event_CreateAdvert = 2004,
		event_ShowAdvert = 2005,
		event_FaceTiming = 2006
	}
}
