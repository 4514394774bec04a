/*
 * Drives the RoadGame scene through the test host to check the road-crossing game end to end. It
 * covers level setup, spawning, taps, crashes, scoring, the win, fail and continue panels, the car
 * shop, the tutorial, the top bar and advert calls. Small helpers find the main controller, the
 * road, each lane and its leading car, and Tap sends StopMove to a lane's car by its full
 * hierarchy path. Begin, Crash and CrashAfterAPoint build a standard round. The level is written
 * to PlayerPrefs before Load, the crossing lanes are frozen so only lane 0 can score, then a crash
 * is forced to end the round. Results are read from LocalData, the platform call log and UI
 * objects found by path.
 */
using System;
using System.Linq;
using System.Reflection;
using RoadCar.Sprite;
using SDK.Scripts.Plat;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using R = RoadCar.Sprite;

/// <summary>Jobs R1–R13: the road-crossing game in scene RoadGame as the host builds it.</summary>
public class RoadTests : SceneTest
{
	// A fresh process: the board's AdsManager not listening (the road game is reached from the hub), no cached car list.
	public RoadTests()
	{
		// Takes every AdsManager handler off the platform event and adds none back, matching a
		// player who reached the road game from the hub.
		AdsListening(false);
		// Clears LocalData's private static car cache by reflection, so the owned-car list is read
		// again from this test's PlayerPrefs rather than carried over from an earlier test in the
		// same process.
		typeof(LocalData).GetField("localCars", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		LocalData.IsBuyCar = false;
		// Platform.Log is shared by every test, so it is emptied here and Logged checks see only
		// this test's calls.
		Platform.Log.Clear();
	}

	static R.GameMainCtrl Main => R.GameMainCtrl.instance;
	static RoadCtrl Road => UnityEngine.Object.FindObjectOfType<RoadCtrl>();
	static T Ui<T>(string name) where T : Component => Scenes.Find("UI/" + name).GetComponent<T>();
	/// <summary>
	/// allDepatures holds one spawner per lane, and a lane's cars are children of its transform, so
	/// Lane(k).childCount counts the cars on that lane.
	/// </summary>
	static Transform Lane(int k) => Road.allDepatures[k].transform;
	/// <summary>
	/// Child 0 is the lane's leading car; null when the lane is empty, which RunUntil conditions
	/// must allow for.
	/// </summary>
	static CarCtrl First(int k) => Lane(k).childCount > 0 ? Lane(k).GetChild(0).GetComponent<CarCtrl>() : null;
	/// <summary>
	/// Builds the path recursively from the root down, e.g. transform B under A under root R gives
	/// R/A/B.
	/// </summary>
	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	/// <summary>
	/// StopMove toggles: a moving car stops and a stopped one starts again, and Crash relies on
	/// both.
	/// </summary>
	static void Tap(int lane) => Send(PathOf(Lane(lane)) + "/CarModel(Clone)", "StopMove");

	/// <summary>Opens the road at a level and starts the round; every crossing lane gets one car, stopped at its entry, so lane 0 scores alone.</summary>
	void Begin(int level)
	{
		// The level is read from PlayerPrefs when the scene loads, so it must be set before Load.
		PlayerPrefs.SetInt("RoadLocalLevel", level);
		Load("RoadGame");
		// A minimum and maximum spawn time of 999 on every lane but 0 keeps those lanes from
		// spawning a second car within any test's time limit.
		for (int k = 1; k < Road.allDepatures.Length; k++) Road.allDepatures[k].minTime = Road.allDepatures[k].maxTime = 999;
		Send("UI/GameStartPanel", "StartGame");
		// Stopping each crossing car at its entry keeps it out of lane 0's path, so only lane 0's
		// cars can cross and score.
		for (int k = 1; k < Road.allDepatures.Length; k++) Tap(k);
	}

	/// <summary>Stops the leading up-lane car in the crossing and lets the crossing car go into it.</summary>
	void Crash()
	{
		// Waits up to 30 s of game time for lane 0's leading car to come within 60 units of y = 0,
		// where it sits in the crossing.
		RunUntil(() => First(0) != null && Mathf.Abs(First(0).transform.position.y) < 60, 30);
		Tap(0);
		// Restarts lane 1's car, stopped since Begin, so it drives into the stopped up-lane car.
		Tap(1);
		// The collision ends the round, and IsGame turning false is the sign of it.
		RunUntil(() => !Main.IsGame, 5);
	}

	/// <summary>A level-1 round that scores, then crashes; the points it had.</summary>
	int CrashAfterAPoint()
	{
		Begin(1);
		// Waits up to 8 s for lane 0 to score at least one crossing.
		RunUntil(() => Road.CurPoint > 0, 8);
		Crash();
		// Read after the crash, so callers can compare later totals with the points the round
		// held.
		return Road.CurPoint;
	}

	/// <summary>
	/// Level 1 builds Road1 with a target of 15, and level 104 builds Road5 with a target of 3744.
	/// </summary>
	[Theory]
	[InlineData(1, "Road1(Clone)", "0/15")]
	[InlineData(104, "Road5(Clone)", "0/3744")]
	public void R1_EachLevelBuildsItsRoadWithItsTarget(int level, string road, string progress)
	{
		PlayerPrefs.SetInt("RoadLocalLevel", level);
		Load("RoadGame");
		Assert.NotNull(Scenes.Find("GameMain/Road/" + road).GetComponent<RoadCtrl>());
		Assert.Equal(progress, Ui<GameMainProgressCtrl>("Progress").centerText.text);
		Assert.Equal((level + 1).ToString(), Main.progressCtrl.nextLevelText.text);
		// Speed rises with the level and is capped past 60: level 1 gives 230 + 1 = 231, and level
		// 104 gives 260.
		Assert.Equal(level > 60 ? 260 : 230 + level, Road.RoadSpeed);
		// The level-start report carries |level|1|; R7 and R9 look for |1|2| and |1|3| after a win
		// and a fail.
		Assert.True(Logged("action_SendEvent", "|" + level + "|1|"));
	}

	[Fact]
	public void R2_StartGameShowsTheProgressAndStartsTheRound()
	{
		PlayerPrefs.SetInt("RoadLocalLevel", 2);
		Load("RoadGame");
		// A second of play without StartGame spawns nothing on lane 0 and leaves the round
		// unstarted.
		EngineHost.Run(1);
		Assert.False(Main.IsGame);
		Assert.Equal(0, Lane(0).childCount);
		Send("UI/GameStartPanel", "StartGame");
		Assert.True(Main.IsGame);
		Assert.True(Main.progressCtrl.gameObject.activeSelf);
		Assert.False(Scenes.Find("UI/GameStartPanel").activeSelf || Scenes.Find("UI/TopBanner").activeSelf);
		// Each lane holds exactly one car as soon as the round starts.
		Assert.All(Road.allDepatures, d => Assert.Equal(1, d.transform.childCount));
	}

	[Fact]
	public void R3_SpawnersSendOwnedCarsAlongTheirLanes()
	{
		PlayerPrefs.SetInt("RoadLocalLevel", 7); // four lanes, one per direction
		Load("RoadGame");
		Send("UI/GameStartPanel", "StartGame");
		EngineHost.Run(0.5f);
		// Expected unit directions by roadIndex: 0 up, 1 left, 2 right, 3 down; the speed 237 is
		// level 7's 230 + 7.
		var dirs = new[] { new Vector2(0, 1), new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, -1) };
		foreach (var d in Road.allDepatures)
		{
			var car = d.GetComponentInChildren<CarCtrl>();
			Assert.Contains("CarModel", car.name);
			Assert.Equal(dirs[d.roadIndex] * 237, car.rigidBody.velocity);
			// Sprite names look like car_7; Substring(4) drops the four-character prefix and
			// leaves 7.
			int id = int.Parse(car.carSprite.spriteName.Substring(4));
			// A fresh player owns only cars 1 to 6, so every spawn falls in that range.
			Assert.InRange(id, 1, 6);
			// The spawned car takes its price and collider width from the RoadCarDic row for its
			// id.
			Assert.Equal(DataManager.RoadCarDic[id].carvalue, car.CarPrice);
			Assert.Equal(float.Parse(DataManager.RoadCarDic[id].colliderx), car.collderCtr.size.x);
		}
	}

	[Fact]
	public void R4_TapStopsAndRestartsACarAndACrossLaneHitEndsTheRound()
	{
		Begin(1);
		// Lane 1's car was stopped in Begin; a frame later its velocity is zero and its particle
		// effect is hidden.
		var crossing = First(1);
		EngineHost.Frame();
		Assert.Equal(Vector2.zero, crossing.rigidBody.velocity);
		Assert.False(crossing.particleParent.activeSelf);
		Crash();
		// A crash asks the platform to vibrate and shows the shake flash.
		Assert.True(Logged("actionShockPhone", ""));
		Assert.True(Scenes.Find("GameMain/ShakeFlash").activeSelf);
		EngineHost.Frame();
		// After the crash the crossing car still moves, at no more than about 65 units per second.
		Assert.InRange(crossing.rigidBody.velocity.magnitude, 1, 65.01f); // every car slows down
		Tap(0);
		Assert.Equal(Vector2.zero, First(0).rigidBody.velocity); // taps no longer act
		// ContinuePanel follows the crash within about 2 s.
		RunUntil(() => Scenes.Find("UI/ContinuePanel").activeSelf, 2.1f);
	}

	[Fact]
	public void R5_TrainAndFireTruckWreckTheCarsTheyHit()
	{
		Begin(3);
		// Level 3's road has a train; this waits until lane 0's car reaches y = -550 or above.
		RunUntil(() => First(0).transform.position.y >= -550, 5);
		Tap(0); // stopped on the track
		RunUntil(() => !Main.IsGame, 12);
		// A wrecked car's drag is set to 40, the same value APooledCarComesBackCleanAfterACrash
		// checks.
		Assert.Equal(40, First(0).rigidBody.drag);
		Assert.True(Scenes.Find("GameMain/Road/Road3(Clone)/Train/TrainBody").activeSelf);
		RunUntil(() => Scenes.Find("UI/ContinuePanel").activeSelf, 2.1f);

		// Begin reloads the scene at level 5, whose road has a fire truck; no tap is needed,
		// because the truck ends the round within 10 s.
		Begin(5);
		var truck = Scenes.Find("GameMain/Road/Road5(Clone)/FireTruck/Turntable").transform;
		RunUntil(() => !Main.IsGame, 10);
		Assert.False(First(0).particleParent.activeSelf);
		// The turntable angle at the end of the round must still hold once the panel appears.
		float angle = truck.localEulerAngles.z;
		RunUntil(() => Scenes.Find("UI/ContinuePanel").activeSelf, 2.1f);
		Assert.Equal(angle, truck.localEulerAngles.z); // the truck turns only during a round
	}

	[Fact]
	public void R6_ACrossingScoresTheCarsValueAsPointsAndCoins()
	{
		Begin(1);
		var car = First(0);
		// The price is read before the car crosses, since the award must equal it.
		int value = car.CarPrice;
		RunUntil(() => Road.CurPoint > 0, 8);
		Assert.Equal(value, Road.CurPoint);
		// A fresh player starts with zero coins, so the coin total equals this single award.
		Assert.Equal(value, LocalData.GetPlayerUserCoin());
		var progress = Main.progressCtrl;
		Assert.Equal(value + "/15", progress.centerText.text);
		// Bar value is points over target, e.g. a price of 5 gives 5/15 ≈ 0.333, compared to three
		// decimals.
		Assert.Equal(value / 15f, progress.progressBar.Value, 3);
		Assert.Equal("+" + value, Scenes.Find("GameMain/Road/Road1(Clone)/Pass0/moneyAdd").GetComponent<tk2dTextMesh>().text);
		Assert.True(Main.IsGame);
		RunUntil(() => car.transform.parent == Main.carPoolParent && !car.gameObject.activeSelf, 4); // off the road, back in the pool
	}

	[Fact]
	public void R7_ReachingTheTargetWinsAndTheAdDoublesTheRewardBeforeTheNextLevel()
	{
		Begin(1);
		var win = Ui<R.WinPanelCtrl>("WinPanel");
		// Gives lane 0's cars alone up to 60 s of game time to reach the target of 15.
		RunUntil(() => win.gameObject.activeSelf, 60);
		int points = Road.CurPoint;
		// Points may exceed 15 because the last crossing adds its full price.
		Assert.True(points >= 15 && !Main.IsGame && Main.progressCtrl.yellowObj.activeSelf);
		Assert.Equal(points.ToString(), win.winPanelMoney.text);
		Assert.True(Logged("action_SendEvent", "|1|2|"));
		// Waits for IsCanMove before clicking, as every panel test here does.
		RunUntil(() => win.IsCanMove, 1);
		Send("UI/WinPanel", "DoubleClick");
		RunUntil(() => !win.gameObject.activeSelf, 1);
		// With the default ad answer DoubleClick pays twice, so coins go from 0 to 2 × points.
		Assert.Equal(2 * points, LocalData.GetPlayerUserCoin());
		Assert.Equal(2, LocalData.GetLevelInt());
		EngineHost.Frame();
		// A frame later the level 2 road, Road2, is built with a target of 20.
		Assert.NotNull(Scenes.Find("GameMain/Road/Road2(Clone)"));
		Assert.Equal("0/20", Main.progressCtrl.centerText.text);
		// The progress bar stays hidden until NormalStartPanel starts the next round.
		Assert.False(Main.progressCtrl.gameObject.activeSelf);
		Assert.Equal((2 * points).ToString(), Ui<NormalStartPanelCtrl>("NormalStartPanel").winPanelMoney.text);
		Send("UI/NormalStartPanel", "OnNextClick");
		Assert.True(Main.IsGame && Main.progressCtrl.gameObject.activeSelf);
		Assert.All(Road.allDepatures, d => Assert.Equal(1, d.transform.childCount));
	}

	[Fact]
	public void R8_WatchingTheAdWithinTenSecondsRevivesTheRoadKeepingThePoints()
	{
		int points = CrashAfterAPoint();
		var cont = Ui<ContinuePanelCtrl>("ContinuePanel");
		RunUntil(() => cont.gameObject.activeSelf, 2.1f);
		RunUntil(() => cont.IsCanMove, 1);
		// Five seconds into the ten-second countdown the fill is about half, and 0.45 to 0.55
		// allows for frame steps.
		EngineHost.Run(5);
		Assert.InRange(cont.downImage.fillAmount, 0.45f, 0.55f);
		Send("UI/ContinuePanel", "AliveClick");
		RunUntil(() => Main.IsGame, 1);
		Assert.False(cont.gameObject.activeSelf);
		Assert.Equal(points, Road.CurPoint);
		// Lane 1's wrecked car is cleared off the road by the revival.
		Assert.Equal(0, Lane(1).childCount);
		// Running past the original ten seconds shows the countdown has stopped and no fail panel
		// follows.
		EngineHost.Run(11);
		Assert.False(Scenes.Find("UI/FailPanel").activeSelf);
	}

	[Fact]
	public void R9_WithoutTheAdTheFailPanelPaysThePointsAndTheAdDoublesThem()
	{
		int points = CrashAfterAPoint();
		var fail = Ui<R.FailPanelCtrl>("FailPanel");
		// 12.2 s covers about 2 s before ContinuePanel plus its 10 s countdown.
		RunUntil(() => fail.gameObject.activeSelf, 12.2f);
		Assert.True(fail.gameObject.activeSelf && !Scenes.Find("UI/ContinuePanel").activeSelf);
		Assert.Equal(points.ToString(), fail.winPanelMoney.text);
		Assert.True(Logged("action_SendEvent", "|1|3|"));
		RunUntil(() => fail.IsCanMove, 1);
		Send("UI/FailPanel", "DoubleClick");
		RunUntil(() => !fail.gameObject.activeSelf, 1);
		Assert.Equal(2 * points, LocalData.GetPlayerUserCoin());
		// A failed round keeps the level at 1 and resets the road's score to 0/15.
		Assert.Equal(1, LocalData.GetLevelInt());
		Assert.Equal(0, Road.CurPoint);
		Assert.Equal("0/15", Main.progressCtrl.centerText.text);
		Assert.True(Scenes.Find("UI/NormalStartPanel").activeSelf);
		Send("UI/NormalStartPanel", "OnNextClick");
		Assert.True(Main.IsGame);
	}

	[Fact]
	public void R10_BuyingACarTakesItsPriceAndTheNextSpawnIsThatCar()
	{
		PlayerPrefs.SetInt("RoadLocalLevel", 1);
		// Coins are set before Load so the shop reads 120.
		PlayerPrefs.SetInt("RoadPlayerCoin", 120);
		Load("RoadGame");
		Send("UI/GameStartPanel", "OpenCarPool");
		var items = Scenes.Find("UI/CarPoolPanel/conentParent").GetComponentsInChildren<CarShopItem>();
		Assert.Equal(12, items.Length);
		Assert.Equal("120", Ui<UnityEngine.UI.Text>("CarPoolPanel/myMoney").text);
		// Items 0 to 5 are the owned cars 1 to 6, and item 6 is car 7, not owned and priced at 50.
		Assert.True(items[5].buyObj.activeSelf && items[6].unBuyObj.activeSelf && !items[6].buyObj.activeSelf);
		Assert.Equal("50", items[6].carValue.text);
		Send("UI/CarPoolPanel/conentParent/CarShopItem(Clone)#6", "OnBuyClick");
		// 120 − 50 leaves 70.
		Assert.Equal(70, LocalData.GetPlayerUserCoin());
		// Car 7 is appended to the owned list.
		Assert.Equal("1|2|3|4|5|6|7", LocalData.GetCurCarString());
		Assert.Equal("70", Ui<UnityEngine.UI.Text>("CarPoolPanel/myMoney").text);
		Assert.True(items[6].buyObj.activeSelf);
		Send("UI/CarPoolPanel", "CloseGamePanel");
		Send("UI/GameStartPanel", "StartGame");
		// At least one lane spawns car_7 as soon as the round starts.
		Assert.Contains(Road.allDepatures, d => d.GetComponentInChildren<CarCtrl>().carSprite.spriteName == "car_7");

		// bought between rounds, a car reaches every lane's spawner, not only the first one to spawn
		LocalData.SetPlayerUserCoin(100);
		// The 100 coins cover the next purchase, and CrashAfterAPoint reloads level 1.
		CrashAfterAPoint();
		var fail = Ui<R.FailPanelCtrl>("FailPanel");
		// 13 s covers the continue countdown and the wait before the fail panel accepts clicks.
		RunUntil(() => fail.IsCanMove, 13);
		// ReciveWinMoney takes the points without watching the ad.
		Send("UI/FailPanel", "ReciveWinMoney");
		RunUntil(() => Scenes.Find("UI/NormalStartPanel").activeSelf, 1);
		Send("UI/NormalStartPanel", "OpenPool");
		// Buys item 7, which is car 8.
		Send("UI/CarPoolPanel/conentParent/CarShopItem(Clone)#7", "OnBuyClick");
		Send("UI/CarPoolPanel", "CloseGamePanel");
		Send("UI/NormalStartPanel", "OnNextClick");
		foreach (var d in Road.allDepatures) d.SetCdTime(); // each spawns on its next frame
		EngineHost.Frame();
		// Reads each spawner's private myCars list by reflection; every one must now include car
		// 8.
		var cars = typeof(DepatureCtrl).GetField("myCars", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.All(Road.allDepatures, d => Assert.Contains("8", (string[])cars.GetValue(d)));
	}

	[Fact]
	public void R11_TheTutorialWalksThroughStopAndGoToLevelOne()
	{
		// No level is set, so a fresh player gets the tutorial.
		Load("RoadGame");
		const string tut = "GameMain/Road/NewPlayer(Clone)";
		Assert.False(Main.progressCtrl.gameObject.activeSelf);
		Send("UI/GameStartPanel", "StartGame");
		Assert.False(Main.progressCtrl.gameObject.activeSelf);
		RunUntil(() => Scenes.Find(tut + "/Finger1").activeSelf, 3);
		var car1 = Scenes.Find(tut + "/Car1").transform;
		float x = car1.position.x;
		EngineHost.Run(0.5f);
		Assert.Equal(x, car1.position.x); // every car waits
		// Tapping Car0 at the first finger releases traffic, and Car1 must move more than 250
		// units left before the second finger shows.
		Send(tut + "/Car0", "OnClickFiger");
		RunUntil(() => Scenes.Find(tut + "/Finger2").activeSelf, 1.6f);
		Assert.True(car1.position.x < x - 250);
		Send(tut + "/Car0", "Figer2Func");
		// Figer2Func hides the blocker.
		Assert.False(Scenes.Find(tut + "/Blocker").activeSelf);
		RunUntil(() => Scenes.Find(tut + "/OpenPanel").activeSelf, 3.1f);
		// Declining at OpenPanel ends the tutorial and starts level 1, reported with |1|1|.
		Send(tut + "/Car0", "OnClickNoQue");
		Assert.Equal(1, LocalData.GetLevelInt());
		Assert.True(Logged("action_SendEvent", "|1|1|"));
		EngineHost.Frame();
		// One frame later the tutorial object is gone and Road1 has been built.
		Assert.Null(EngineHost.Find(tut));
		Assert.NotNull(Scenes.Find("GameMain/Road/Road1(Clone)"));
		Assert.True(Main.progressCtrl.gameObject.activeSelf && Main.IsGame);
		Assert.Equal("0/15", Main.progressCtrl.centerText.text);
	}

	[Fact]
	public void R12_TopBarTogglesSoundAndVibrationOpensHelpAndQuitsOrGoesToTheHall()
	{
		PlayerPrefs.SetInt("RoadLocalLevel", 1);
		Load("RoadGame");
		var top = Ui<TopControl>("Top");
		var bgm = Scenes.Find("SoundManager").GetComponent<R.SoundManager>().AudioSrc_Bgm;
		Assert.True(bgm.isPlaying);
		Send("UI/Top", "ControlSound");
		// ControlSound turns music off, stores that in PrefsData and swaps the sprite.
		Assert.False(PrefsData.BgMusic || bgm.isPlaying);
		Assert.Equal("soundguan", top.soundSprite.spriteName);
		Send("UI/Top", "ControlShake");
		Assert.False(PrefsData.IsShake);
		Send("UI/Top", "ControlShake");
		// Turning vibration back on also sends a vibrate call.
		Assert.True(PrefsData.IsShake && Logged("actionShockPhone", ""));
		Send("UI/Top", "OpenHelp");
		Assert.True(top.helpObj.activeSelf);
		Send("UI/Top", "CloseHelp");
		// Escape opens the quit panel and reports the exit to the platform.
		Input.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(Logged("actionExitGameCallBack", "") && top.quitObj.activeSelf);
		Send("UI/Top", "CloseQuitPanel");
		// With Switch_AllUserMatch set, quitting goes to the Hall scene through a loading screen
		// instead of quitting the app.
		PlayerPrefs.SetString("Switch_AllUserMatch", "1|2");
		Input.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Send("UI/Top", "QuitGameClick");
		Assert.NotNull(Scenes.Find("UI/LoadingGame(Clone)").GetComponent<CommonLoading>());
		RunUntil(() => EngineHost.LoadedScene == "Hall", 1);
		Assert.False(EngineHost.QuitRequested);
		// With the switch empty, QuitGameClick asks the app to quit.
		PlayerPrefs.SetString("Switch_AllUserMatch", "");
		Load("RoadGame");
		Send("UI/Top", "QuitGameClick");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void R13_AdHubKeepsTheBannerAndPlaysTheFaceTimingAd()
	{
		PlayerPrefs.SetInt("RoadLocalLevel", 1);
		Load("RoadGame");
		EngineHost.Frame();
		// Loading the road scene creates both adverts checked here by id.
		Assert.True(Logged("action_CreateAdvert", "\"700005\"") && Logged("action_CreateAdvert", "\"700004\""));
		Platform.Log.Clear();
		// Builds the platform callback JSON that GameSDK receives, with errorCode carrying the
		// event_FaceTiming id.
		var face = "{\"methodName\":\"action\",\"callbackId\":0,\"data\":\"\",\"errorCode\":\"" + (int)platActionID.event_FaceTiming + "\"}";
		GameObject.Find("GameSDK").SendMessage("OnCallBack", face);
		// The face-timing event shows advert 700004 and creates it again.
		Assert.True(Logged("action_ShowAdvert", "\"700004\"") && Logged("action_CreateAdvert", "\"700004\""));
		// Leaving for Hall removes the other advert, 700005.
		SceneManager.LoadScene("Hall");
		EngineHost.Frame();
		Assert.True(Logged("action_RemoveAdvert", "\"700005\""));
	}

	// ---- rules the jobs rest on ----

	[Fact]
	public void SameLaneBumpSlowsTheCarBehindButKeepsTheRound()
	{
		Begin(1);
		var front = First(0);
		// Lets the front car drive in before stopping it, so the next car on lane 0 runs into it
		// from behind.
		RunUntil(() => front.transform.position.y > -500, 3);
		Tap(0);
		// A second car on lane 0 with drag above zero marks the bump.
		RunUntil(() => Lane(0).childCount == 2 && Lane(0).GetChild(1).GetComponent<CarCtrl>().rigidBody.drag > 0, 8);
		var back = Lane(0).GetChild(1).GetComponent<CarCtrl>();
		// Bump drag is one of 35, 70 or 200.
		Assert.Contains(back.rigidBody.drag, new[] { 35f, 70f, 200f });
		Assert.Equal(RigidbodyConstraints2D.FreezeRotation, back.rigidBody.constraints);
		Assert.True(Main.IsGame);
		EngineHost.Frame();
		// The slowed cap is level 1's 231 minus 15, which gives 216, plus 0.01 tolerance.
		Assert.True(back.rigidBody.velocity.y < 231 - 15 + 0.01f);
		RunUntil(() => front.rigidBody.drag == 0 && back.transform.position.y > front.transform.position.y + 200, 20); // apart again
		// No crossing lane was hit, so the round goes on, and no car has crossed yet.
		Assert.True(Main.IsGame && Road.CurPoint == 0);
	}

	[Fact]
	public void UnreadyOrFailedAdsFallBackWithoutTheReward()
	{
		int points = CrashAfterAPoint();
		var cont = Ui<ContinuePanelCtrl>("ContinuePanel");
		RunUntil(() => cont.gameObject.activeSelf, 2.1f);
		Send("UI/ContinuePanel", "AliveClick"); // the ad is not created yet
		Assert.True(Logged("actionShowToast", "") && !Logged("action_ShowAdvert", ""));
		// ShowAdvertRet 6 makes the platform report a failed show; the finally block sets it back
		// to 3.
		Platform.ShowAdvertRet = 6;
		try
		{
			RunUntil(() => cont.IsCanMove, 1);
			Send("UI/ContinuePanel", "AliveClick");
			RunUntil(() => Scenes.Find("UI/FailPanel").activeSelf, 1);
			// A failed continue ad falls back to the fail panel.
			Assert.False(cont.gameObject.activeSelf || Main.IsGame);
			var fail = Ui<R.FailPanelCtrl>("FailPanel");
			RunUntil(() => fail.IsCanMove, 1);
			Send("UI/FailPanel", "DoubleClick");
			RunUntil(() => Scenes.Find("UI/NormalStartPanel").activeSelf, 1);
			// With the ad failing, DoubleClick pays the points once, not twice.
			Assert.Equal(points, LocalData.GetPlayerUserCoin());
			// Three toasts: the unready continue ad, the failed continue ad and the failed double
			// ad.
			Assert.Equal(3, Platform.Log.Count(l => l.StartsWith("action actionShowToast")));
		}
		finally { Platform.ShowAdvertRet = 3; }
	}

	[Fact]
	public void FadeKeepsEachSpriteWithinItsOwnAlpha()
	{
		// Two child sprites start at alpha 0.5 and 1; a 0 to 1 fade over 0.2 s, checked after 0.3
		// s, must leave each at its own alpha.
		var flash = Scenes.Child(null, "Flash");
		var dim = new GameObject("Dim").AddComponent<tk2dSprite>();
		dim.color = new Color(1, 1, 1, 0.5f);
		var full = new GameObject("Full").AddComponent<tk2dSprite>();
		dim.transform.SetParent(flash.transform, false);
		full.transform.SetParent(flash.transform, false);
		var fade = flash.AddComponent<Ef_FadeInOut>();
		flash.SetActive(true);
		fade.FadeInOut(0f, 1f, 0.2f, false);
		EngineHost.Run(0.3f);
		Assert.Equal((0.5f, 1f), (dim.color.a, full.color.a));
	}

	[Fact]
	public void APooledCarComesBackCleanAfterACrash()
	{
		Begin(1);
		Crash();
		// After Crash, lane 1's leading car is the one that hit.
		var wrecked = First(1);
		Assert.Equal(40, wrecked.rigidBody.drag);
		var cont = Ui<ContinuePanelCtrl>("ContinuePanel");
		RunUntil(() => cont.IsCanMove, 3);
		Send("UI/ContinuePanel", "AliveClick");
		RunUntil(() => Main.IsGame, 1);
		// Revival sends the wreck back to the pool.
		Assert.Equal(Main.carPoolParent, wrecked.transform.parent);
		RunUntil(() => wrecked.gameObject.activeSelf, 6); // taken again by a spawner
		EngineHost.Frame();
		// Reused, it shows its particles again, has both drags cleared and moves at level 1's
		// speed of 231.
		Assert.True(wrecked.particleParent.activeSelf && wrecked.rigidBody.drag == 0 && wrecked.rigidBody.angularDrag == 0);
		Assert.Equal(231, wrecked.rigidBody.velocity.magnitude, 1);
	}
}
