/*
 * Checks login, server switches, analytics reports, recommendations, the more-games entry and
 * purchase through the Loading and Hall scenes. The platform's answers are set through Platform
 * fields, and the HTTP side through ServerStandIn's switch file and request log. Each test that
 * changes a Platform field, the switch file or the web proxy puts it back in finally, because
 * later tests share those values. Asynchronous answers are awaited with Pump, which advances
 * frames in real time because web replies arrive on other threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using FrameWork.Scripts.Module;
using Server;
using UnityEngine;
using Xunit;
using static SDK.Scripts.App.GameSDK;

/// <summary>Jobs L2–L9: login, switches, analytics, recommendation, more games and purchase on the platform and server stand-ins.</summary>
public class SdkTests : SceneTest
{
	public SdkTests()
	{
		Platform.Log.Clear();
		// An earlier test's pending batch would hold position 1, and its timer (which ClearData leaves running) would
		// fire into this test's window.
		var mgr = ModuleMgr.Module<GFW_GameItemMgr>();
		(typeof(GFW_GameItemMgr).GetField("_recommend_time", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mgr) as System.Timers.Timer)?.Stop();
		mgr.ClearData();
	}

	Loading LoadLoading()
	{
		Load("Loading");
		return UnityEngine.Object.FindObjectOfType<Loading>();
	}

	/// <summary>The Loading scene's variant with isYSDK set, as the Inspector would; started and answered.</summary>
	Loading YsdkLoading()
	{
		// Loads Hall first, then builds the Loading component by hand on a new Canvas instead of
		// through the scene.
		Load("Hall");
		var loading = Scenes.Add<Loading>(Scenes.Child(new GameObject("Canvas"), "Loading"));
		loading.isYSDK = true;
		// The fail panel starts hidden, so a refusal has to show it.
		loading.loginFailObj.SetActive(false);
		loading.gameObject.SetActive(true);
		// Two frames: one to start the login and one for its answer.
		EngineHost.Frame();
		EngineHost.Frame();
		return loading;
	}

	[Fact]
	public void L2_LoadSdkLoginReachesLoadingAndAsksForSwitches()
	{
		// This test's user id; the finally block restores the default 10001.
		Platform.UserId = 20002;
		try
		{
			// The request list is shared with the server thread, so every access is locked.
			lock (ServerStandIn.Requests) ServerStandIn.Requests.Clear();
			var loading = LoadLoading();
			loading.loginFailObj.SetActive(true); // only LoginSuccess reaching Loading hides it
			EngineHost.Frame();
			// Loading asks the platform to log in.
			Assert.Contains("login", Platform.Log);
			Assert.False(loading.loginFailObj.activeSelf);
			Assert.Equal(20002, GamePlat.UserID);
			// Waits for the gameUnifySwitch request to reach the server.
			Pump(() => { lock (ServerStandIn.Requests) return ServerStandIn.Requests.Any(u => u.Contains("/game/mobile/stat/gameUnifySwitch?")); });
		}
		finally { Platform.UserId = 10001; }
	}

	[Fact]
	public void L3_YsdkLoginToastsAndStoresTheUser()
	{
		Platform.UserId = 30003;
		try
		{
			var loading = YsdkLoading();
			Assert.Contains("action actionShowToast login successful", Platform.Log);
			Assert.Equal("30003", PrefsData.GetUserId());
			Assert.Equal(30003, GamePlat.UserID);
			Assert.False(loading.loginFailObj.activeSelf);
		}
		finally { Platform.UserId = 10001; }
	}

	[Fact]
	public void L4_RefusedLoginShowsPanelAndRetryHidesIt()
	{
		Platform.RefuseLogin = true;
		try
		{
			var loading = LoadLoading();
			EngineHost.Frame();
			Assert.True(loading.loginFailObj.activeSelf);
			Platform.RefuseLogin = false;
			Scenes.Send("Canvas/Loading", "OnClickLogin", null);
			EngineHost.Frame();
			// The retry calls login a second time.
			Assert.Equal(2, Platform.Log.Count(l => l == "login"));
			Assert.False(loading.loginFailObj.activeSelf);
		}
		finally { Platform.RefuseLogin = false; }
	}

	[Fact]
	public void L5_SwitchesFromTheServerAreReadThroughPrefsData()
	{
		string file = ServerStandIn.SwitchFile, saved = File.ReadAllText(file);
		try
		{
			// Writes the switch answer the server will send; the finally block restores the saved
			// file.
			File.WriteAllText(file, "{\"AllUserMatch\":\"12|34\",\"biShang\":\"40\",\"WebItemScene\":\"https://ad.example/a\"}");
			LoadLoading();
			// Pump is needed because the answer is written to PlayerPrefs from another thread.
			Pump(() => PrefsData.GetSwitchByKey("biShang") == "40");
			Assert.Equal("12|34", PrefsData.GetSwitchByKey("AllUserMatch"));
			Assert.Equal("https://ad.example/a", PrefsData.GetSwitchByKey("WebItemScene"));
		}
		finally { File.WriteAllText(file, saved); }
	}

	[Fact]
	public void L6_ReportEventsReachThePlatformWithTheirFields()
	{
		LoadLoading();
		EngineHost.Frame();
		var report = ModuleMgr.Module<GFW_Report>();
		Platform.Log.Clear();
		report.StartGame();
		report.SendGameCustomEvent(4, GFW_Report.ReportGameStyle.Win, GFW_Report.ReportGameId.ParkingGame);
		report.SendGameCustomEvent(5, GFW_Report.ReportGameStyle.Fail, GFW_Report.ReportGameId.RoadGame);
		report.SendGameToturialEvent(2);
		report.SendAdClickEvent("ParkingStartGame", "Hall");
		report.RepertPayBox(1201, 10, 958);
		// Each report line starts with this prefix, where T replaces a timestamp of nine or more
		// digits, matched by the regex below.
		string head = "action action_SendEvent H5GC|android|T|10001|";
		Assert.Equal(new[] {
			head + "1009|1",
			head + "1017|300|null|100020|4|2|null|null|null|null|null|null|null|1|null|null",
			head + "1017|300|null|100020|5|3|null|null|null|null|null|null|null|3|null|null",
			head + "1001|2|1",
			head + "1004|1001|ParkingStartGame|Hall|AdClick|0",
			"action action_PayBox {\"payRet\":1201,\"paySceneId\":\"600000\",\"paySceneDetail\":\"\",\"goodsPrice\":10,\"goodsId\":958}" },
			Platform.Log.Select(l => Regex.Replace(l, @"\|\d{9,}\|", "|T|")));
	}

	[Fact]
	public void L7_RecommendedItemComesFromTheServer()
	{
		Platform.UserId = 10000; // the stand-in recommends 959 to this user
		try
		{
			Scenes.Open("ParkingGame"); // logged in as the hall would, so AdPanelCtrl asks for the recommendation
			var recommend = ModuleMgr.Module<GFW_Recommend>();
			// Waits for the server's answer to arrive in the module.
			Pump(() => recommend.GetItemId() == 959);
			Assert.True(recommend.IdHanRecomId());
		}
		finally { Platform.UserId = 10001; }
	}

	[Fact]
	public void L8_MoreGameShowsTheServersIconAndStartsTheGame()
	{
		// MoreGame sits next to Loading under the same parent.
		var image = LoadLoading().transform.parent.Find("MoreGame").GetComponent<MoreGameCtrl>().moreGameImage;
		Pump(() => image.sprite != null);
		// The sprite is named after the icon URL it was loaded from.
		Assert.Equal("https://gws.game-platform.example/icon/1001.png", image.sprite.name);
		Scenes.Send("Canvas/MoreGame", "OnClick", null);
		Assert.Equal("action actionBuiltGame {\"gameId\":1001,\"fromGameId\":0,\"isHost\":1,\"gameEngine\":6,\"gameSrcPath\":\"game1001\","
			+ "\"orientation\":\"portrait\",\"h5Type\":3,\"h5GameUrl\":\"https://gws.game-platform.example/h5/1001/1/index.html\"}", Platform.Log.Last());
	}

	[Fact]
	public void L9_PayIsUnpaidUnlessTheTestSaysPaid()
	{
		LoadLoading();
		var answers = new List<string>();
		// Collects only pay answers from the platform event; the finally block removes the
		// listener.
		SDK.Scripts.Plat.BaseGamePlat.GamePlatDelegate listener = (method, code, msg) => { if (method == "pay") answers.Add(code + " " + msg); };
		GamePlat.gamePlatEvent += listener;
		try
		{
			string order = "{\"goodsid\":958,\"price\":10}";
			GamePlat.Pay(order);
			EngineHost.Frame();
			Platform.PayAnswer = 1;
			GamePlat.Pay(order);
			EngineHost.Frame();
			// The default PayAnswer 0 gives code 0, setting it to 1 gives 1, and both answers echo
			// the order.
			Assert.Equal(new[] { "0 " + order, "1 " + order }, answers);
		}
		finally
		{
			GamePlat.gamePlatEvent -= listener;
			Platform.PayAnswer = 0;
		}
	}

	// ---- rules and error paths the jobs rest on ----

	[Fact]
	public void RefusedYsdkLoginShowsPanelAndStoresNoUser()
	{
		Platform.RefuseLogin = true;
		try
		{
			var loading = YsdkLoading();
			Assert.True(loading.loginFailObj.activeSelf);
			Assert.Contains("action actionShowToast 登录失败", Platform.Log);
			// A refused login stores no user id.
			Assert.Equal("", PrefsData.GetUserId());
		}
		finally { Platform.RefuseLogin = false; }
	}

	[Fact]
	public void FailedSwitchRequestLeavesTheDefaults()
	{
		string file = ServerStandIn.SwitchFile, saved = File.ReadAllText(file);
		try
		{
			File.WriteAllText(file, "not json"); // the stand-in drops the connection
			LoadLoading();
			EngineHost.Frame();
			// A fresh WebData and WebServer send the request directly, so its callback can be
			// awaited.
			var web = new WebData();
			bool back = false;
			web.InfoCallBack += () => back = true;
			new WebServer(web).MSwitchInfo.ReqSwitchInfo();
			Pump(() => back);
			// Failure leaves ret 0 and an empty switch map, and PrefsData keeps the defaults ""
			// and "0".
			Assert.Equal(0, web.mRet);
			Assert.Empty(web.mSwitch);
			Assert.Equal("", PrefsData.GetSwitchByKey("AllUserMatch"));
			Assert.Equal("0", PrefsData.GetSwitchByKey("biShang"));
		}
		finally { File.WriteAllText(file, saved); }
	}

	[Fact]
	public void FailedRecommendRequestsClearTheItemAndTellTheWaitingCallers()
	{
		LoadLoading();
		var recommend = ModuleMgr.Module<GFW_Recommend>();
		// The module outlives a test: an earlier 988 would let the wait end before this request's answer, which could then land after the failed one.
		typeof(GFW_Recommend).GetField("itemId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(recommend, 0);
		// A first, normal request must bring 988 before the failing one is sent.
		recommend.ReqRecomd();
		Pump(() => recommend.GetItemId() == 988);
		var proxy = WebRequest.DefaultWebProxy;
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9"); // nothing listens there
		try
		{
			recommend.ReqRecomd();
			// A failed request sets the item back to 0.
			Pump(() => recommend.GetItemId() == 0);
			Assert.False(recommend.IdHanRecomId());
			string told = null;
			// A caller waiting on position 3 is told False with its own index.
			ModuleMgr.Module<GFW_GameItemMgr>().GetRecommendGame(3, (ret, info, index) => told = ret + " " + index);
			Pump(() => told != null);
			Assert.Equal("False 3", told);
		}
		finally { WebRequest.DefaultWebProxy = proxy; }
	}

	[Fact]
	public void RecommendPositionsGoInOneBatchAndAppsStartByPackage()
	{
		LoadLoading();
		var mgr = ModuleMgr.Module<GFW_GameItemMgr>();
		var got = new Dictionary<int, GFW_GameItemMgr.RecommendInfo>();
		mgr.GetRecommendGame(2, (ret, info, index) => got[index] = info);
		bool again = false;
		mgr.GetRecommendGame(2, (ret, info, index) => again = ret); // the same position in one window: both are told
		mgr.GetRecommendGame(0, (ret, info, index) => got[index] = info); // positions start at 1
		// Cleared after the calls are queued, so only the batch request sent for them is counted.
		lock (ServerStandIn.Requests) ServerStandIn.Requests.Clear();
		Pump(() => got.ContainsKey(2) && again && UnityEngine.Object.FindObjectOfType<MoreGameCtrl>().moreGameImage.sprite != null);
		// %7C is an encoded |, so one request carried positions 1 and 2.
		lock (ServerStandIn.Requests) Assert.Single(ServerStandIn.Requests, u => u.Contains("position=1%7C2%7C&"));
		// Position 0 gets no answer, so only position 2 is stored.
		Assert.Single(got);
		Platform.Log.Clear();
		mgr.ClickRecommendGame(got[2].key);
		// The unknown key starts nothing, so the log holds only the launch of the package for the
		// known key.
		mgr.ClickRecommendGame("no such key");
		Assert.Equal(new[] { "action eventPlatLoginByYSDK {\"os\":1,\"packageName\":\"com.example.game1002\","
			+ "\"defaultActivity\":\"com.example.game1002.MainActivity\",\"scheme\":\"game1002://\"}" }, Platform.Log);
	}
}
