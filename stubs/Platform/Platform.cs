// Stands in for the maker's Android platform SDK (login, pay, actions) behind UnityPlayer.currentActivity.
// It answers on the next frame by UnitySendMessage(listener, method, {"methodName","callbackId","data","errorCode"}).
// Action ids are read from the game's enum SDK.Scripts.Plat.platActionID by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

public static class Platform
{
	public static bool RefuseLogin;          // login and YSDK login answer "failed"
	public static int PayAnswer;             // errorCode of the pay answer: 0 unpaid, 1 paid
	public static int ShowAdvertRet = 3;     // event_ShowAdvert ret: 2 cancelled, 3 finished, 6 error
	public static int UserId = 10001;        // the guest user
	public static string Channel = "standin";
	public static List<string> Log = new List<string> (); // every call: "login", "pay <info>", "action <name> <param>"

	static int gameId, gameVersion;
	static List<KeyValuePair<int, string[]>> pending = new List<KeyValuePair<int, string[]>> (); // frame queued, message
	static Type actionType;

	public static object Call (string method, object[] a)
	{
		string listener = (string)a [0], back = (string)a [1];
		switch (method) {
		case "login":
		case "switchAccount":
			Log.Add (method);
			var user = new JsonObject { ["ret"] = 0, ["userId"] = UserId, ["username"] = "guest" + UserId, ["password"] = "" };
			Answer (listener, back, method, a [2], RefuseLogin ? "" : user.ToJsonString (), RefuseLogin ? 0 : 1);
			return null;
		case "pay":
			Log.Add ("pay " + a [2]);
			Console.WriteLine ("[platform] pay " + a [2]);
			Answer (listener, back, method, a [3], (string)a [2], PayAnswer);
			return null;
		}
		string name = Enum.GetName (ActionType (), (int)a [2]), param = (string)a [3];
		Log.Add ("action " + name + " " + param);
		switch (name) {
		case "action_SetGameId":
			gameId = int.Parse ((string)JsonNode.Parse (param) ["gameId"]);
			break;
		case "action_SetGameVersion":
			gameVersion = int.Parse ((string)JsonNode.Parse (param) ["gameVersion"]);
			break;
		case "actionGetChannelId":
			return Channel;
		case "actionGet_WebCommomUrlStr":
			return "userId=" + UserId + "&gameId=" + gameId + "&gameVersion=" + gameVersion + "&channel=" + Channel + "&network=WIFI";
		case "actionNewLoginByYSDK":
			var msg = RefuseLogin ? "refused" : new JsonObject { ["userId"] = UserId }.ToJsonString ();
			Event (listener, back, a [4], "eventPlatLoginByYSDK", new JsonObject { ["code"] = RefuseLogin ? 0 : 1, ["msg"] = msg });
			break;
		case "action_CreateAdvert":
			JsonNode ad = JsonNode.Parse (param);
			Event (listener, back, a [4], "event_CreateAdvert", new JsonObject {
				["ret"] = 1, ["adType"] = int.Parse (((string)ad ["appAdTypes"]).Split ('.') [0]), ["placementId"] = int.Parse ((string)ad ["placementId"]) });
			break;
		case "action_ShowAdvert":
			Event (listener, back, a [4], "event_ShowAdvert", new JsonObject {
				["ret"] = ShowAdvertRet, ["placementId"] = int.Parse ((string)JsonNode.Parse (param) ["placementId"]) });
			break;
		case "actionShowToast":
			Console.WriteLine ("[platform] toast " + param);
			break;
		case "actionShockPhone":
			Console.WriteLine ("[platform] vibrate");
			break;
		case "actionPopWebView":
			Console.WriteLine (string.IsNullOrEmpty (param) ? "[platform] web view closed" : "[platform] web view " + param);
			break;
		case "actionBuiltGame":
		case "eventPlatLoginByYSDK":
			Console.WriteLine ("[platform] start game " + param);
			break;
		case "action_SendEvent":
			Console.WriteLine ("[platform] event " + param);
			break;
		case "action_PayBox":
			Console.WriteLine ("[platform] pay box " + param);
			break;
		}
		return "";
	}

	static Type ActionType ()
	{
		return actionType ?? (actionType = AppDomain.CurrentDomain.GetAssemblies ()
			.Select (asm => asm.GetType ("SDK.Scripts.Plat.platActionID")).First (t => t != null));
	}

	static void Event (string listener, string back, object callbackId, string eventName, JsonObject data)
	{
		Answer (listener, back, "action", callbackId, data.ToJsonString (), (int)Enum.Parse (ActionType (), eventName));
	}

	static void Answer (string listener, string back, string method, object callbackId, string data, int code)
	{
		var json = new JsonObject { ["methodName"] = method, ["callbackId"] = Convert.ToInt32 (callbackId), ["data"] = data, ["errorCode"] = code.ToString () };
		pending.Add (new KeyValuePair<int, string[]> (Time.frameCount, new[] { listener, back, json.ToJsonString () }));
		EngineHost.UpdateStep -= Deliver;
		EngineHost.UpdateStep += Deliver;
	}

	// UnitySendMessage on the frame after the call (answers queued before EngineHost.Reset are dropped).
	static void Deliver ()
	{
		var now = pending.ToArray ();
		pending.RemoveAll (m => m.Key != Time.frameCount);
		foreach (var m in now) {
			GameObject go = m.Key < Time.frameCount ? GameObject.Find (m.Value [0]) : null;
			if (go != null)
				go.SendMessage (m.Value [1], m.Value [2]);
		}
	}
}
