/*
 * Drives the street-parking scene end to end through simulated time, mouse input and messages sent
 * to UI objects. Play saves level, tutorial step and cars, loads the scene and taps start; Park
 * waits for the next empty bay ahead and holds the brake so the car stops near it; Crash brakes
 * away from bays so the car hits a parked one. Go, On, Get, Text and Sprite look objects up by
 * hierarchy path, and Platform.Log shows which ads, payments and web views were asked for. Each
 * test then checks labels, sprites, saved values and panels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SDK.Scripts.App;
using UnityEngine;
using Xunit;

/// <summary>Jobs P1–P15: the street-parking game in scene "ParkingGame" as the host builds it.</summary>
public class ParkingTests : SceneTest
{
	public ParkingTests()
	{
		// Clears Platform.Log so Logged sees only this test's platform calls.
		Platform.Log.Clear();
		// The parking scene is reached from the hub, not after Loading: the merge board's AdsManager (which plays
		// every ad created) is not listening, as earlier tests' Loading and board scenes leave it.
		AdsListening(false);
	}

	static GameObject Go(string path) => EngineHost.Find(path);
	static bool On(string path) => Go(path).activeInHierarchy;
	static T Get<T>(string path) => Go(path).GetComponent<T>();
	static string Text(string path) => Get<tk2dTextMesh>(path).text;
	static string Sprite(string path) => Get<tk2dSprite>(path).spriteName;
	/// <summary>
	/// Park reads this before braking, since a parked car is renamed OverNPCar and moved under
	/// ParkedCars (see P2).
	/// </summary>
	static GameObject Car => Go("Car/carParent/NPCAR");
	static bool Driving => Car != null && Car.GetComponent<Rigidbody>().useGravity; // CompleteCtrl has put the car down
	/// <summary>A player at this level past the tutorial, optionally owning these cars, who taps "start".</summary>
	void Play(int level, string cars = null)
	{
		// GuildStep 3 is the step the level-1 tutorial ends on (see P13), so the guide does not
		// run.
		PlayerPrefs.SetInt("PlayerLevel", level);
		PlayerPrefs.SetInt("GuildStep", 3);
		// Cars are saved as "id_value" pairs joined with '|', as P8 sets them.
		if (cars != null) PlayerPrefs.SetString("PlayerAllCar", cars);
		Load("ParkingGame");
		// 1.2 s lets the menu finish starting before start is tapped.
		EngineHost.Run(1.2f);
		Send("UI/GameMain", "OnClickPanel");
	}

	void Hold(float seconds)
	{
		// Braking is a press held for the given time; the extra frame after release lets the game
		// see the release.
		Input.SetMouse(true, Vector3.zero);
		EngineHost.Run(seconds);
		Input.SetMouse(false, Vector3.zero);
		EngineHost.Frame();
	}

	/// <summary>
	/// Brakes for the next empty bay: held 0.95 s, the car goes 71 on and 27 aside, so pressing 71 - aim
	/// before the bay stops it aim past its centre. Returns the car, judged 0.6 s after release.
	/// </summary>
	GameObject Park(float aim = 3, float hold = 0.95f)
	{
		Transform bay = null;
		// Waits until the car drives, then picks the nearest active bay more than 75 ahead; the
		// press point lies at most 71 before a bay, so the car has not passed it yet.
		RunUntil(() => Driving && (bay = Go("Track/cityParent").GetComponentsInChildren<TrackSegment>().SelectMany(s => s.airCarObj)
			.Where(b => b.activeSelf && b.transform.position.z > Car.transform.position.z + 75).OrderBy(b => b.transform.position.z)
			.FirstOrDefault()?.transform) != null, 30);
		// With aim 3 the press starts 68 before the bay and the car slides 71, stopping 3 past the
		// bay's centre; aim 16 stops 16 past.
		RunUntil(() => bay.position.z - Car.transform.position.z <= 71 - aim, 30);
		// Captured before braking, since after parking this car is no longer under the Car path.
		var car = Car;
		Hold(hold);
		// The car is judged about 0.7 s after release, counting Hold's extra frame.
		EngineHost.Run(0.7f);
		return car;
	}

	/// <summary>Brakes among parked cars (no bay at hand): the car hits one, the police come, then the continue offer.</summary>
	void Crash()
	{
		RunUntil(() => Driving, 5);
		Hold(1f);
		// The continue offer comes first; once used, the fail panel shows instead (see P3).
		RunUntil(() => On("UI/Continue") || On("UI/Fail"), 5);
		EngineHost.Run(0.1f);
	}

	[Fact]
	public void P1_MenuShowsCoinsLevelTargetLimitAndCity()
	{
		PlayerPrefs.SetInt("PlayerLevel", 4);
		PlayerPrefs.SetInt("PlayerMoney", 55);
		Load("ParkingGame");
		Assert.Equal("55", Text("UI/GameMain/playerMoney"));
		Assert.Equal("4", Text("UI/GameMain/engGuanka"));
		// Level 4's target, 160, which P4's progress label "6/160" also shows.
		Assert.Equal("160", Text("UI/GameMain/money"));
		Assert.True(On("UI/GameMain/isLimitObj"));
		// Level 4 limits the round to 3 parked cars.
		Assert.Equal("3", Text("UI/GameMain/isLimitObj/stopCar"));
		Assert.Equal("cityEng_4", Sprite("UI/GameMain/citySprite"));
		Assert.Equal("Level_1", Sprite("UI/GameMain/engGuanSprite"));
		Assert.Same(Get<tk2dFontData>("UI/GameMain/shenzhenFont"), Get<tk2dTextMesh>("UI/GameMain/guanka").font);
		Assert.Equal("soundOpen_eng", Sprite("UI/GameMain/soundSprite"));
		Assert.True(Get<AudioSource>("SoundManager/AudioSrc_Bgm").isPlaying);
		Assert.False(On("UI/GameMain/guanggaoBtn"));
		// Three city segments are built, the first from the ShangHai prefab.
		Assert.Equal(3, Go("Track/cityParent").transform.childCount);
		Assert.Equal("ShangHai(Clone)", Go("Track/cityParent").transform.GetChild(0).name);
		// After a second the "win a car" video is asked for; once created, its button shows.
		RunUntil(() => On("UI/GameMain/yingcheBtn"), 3);
		// Ad id 600005 is the win-a-car video that P7 plays.
		Assert.True(Logged("action_CreateAdvert", "600005"));
	}

	[Fact]
	public void P2_DriveAndParkPerfectParkedTooFarNotStopped()
	{
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device with a decimal comma reads the level's "0.6" rate alike
		Play(2);
		Assert.True(On("UI/GameScene"));
		Assert.False(On("UI/GameMain"));
		// Level 2's target is 80, shown with nothing earned yet.
		Assert.Equal("0/80", Text("UI/GameScene/moneyText"));
		// Aim 3 stops near a bay's centre: a perfect park pays 24, twice the starting car's 12.
		var car = Park(3);
		Assert.All(Go("Track/cityParent").GetComponentsInChildren<TrackSegment>().SelectMany(s => s.airCarObj).Where(b => b.activeSelf),
			b => Assert.True(b.transform.localPosition.z > 0)); // the first three places of a segment are never bays
		Assert.Equal("OverNPCar", car.name);
		Assert.Same(Go("ParkedCars").transform, car.transform.parent);
		// Parked cars are shifted aside, landing between 23.3 and 30 on x.
		Assert.InRange(car.transform.position.x, 23.3f, 30f);
		Assert.Equal("+24", Text("UI/Tips/prefectObj/prefabText"));
		Assert.Equal(24, PrefsData.GetPlayerInt());
		Assert.Equal("24/80", Text("UI/GameScene/moneyText"));
		// Aim 16 is off-centre but inside the bay: a plain park pays 12, so 36 in total and 36/80
		// = 0.45 on the bar.
		Park(16);
		Assert.Equal("+12", Text("UI/Tips/winMoney"));
		Assert.Equal(36, PrefsData.GetPlayerInt());
		Assert.Equal(0.45f, Get<tk2dUIProgressBar>("UI/GameScene/progressBar").Value, 3);
		// A 1.6 s hold carries the car past x 30, too far, and the police car comes.
		car = Park(3, 1.6f);
		Assert.Equal("NPCAR", car.name);
		Assert.True(car.transform.position.x > 30);
		Assert.Equal("taiyuanle_eng", Sprite("UI/Tips/spriteShow"));
		Assert.True(On("Car/policeCar"));
		RunUntil(() => On("UI/Continue"), 3);
		// Restarting from the continue offer returns to the menu.
		Send("UI/Continue", "ReStart");
		Assert.True(On("UI/GameMain"));
		Send("UI/GameMain", "OnClickPanel");
		RunUntil(() => Driving, 3);
		// A 0.3 s hold stops the car short of any bay: the not-stopped tip shows and no coins are
		// added.
		Hold(0.3f);
		EngineHost.Run(0.7f);
		Assert.Equal("tingzhitinghe_eng", Sprite("UI/Tips/spriteShow"));
		Assert.Equal(36, PrefsData.GetPlayerInt());
	}

	[Fact]
	public void P3_CrashThenContinueByAdThenFailPanelAndAgain()
	{
		Play(2);
		// After the first crash the continue offer shows with carNum, the extra-cars count seen in
		// P4, hidden.
		Crash();
		Assert.True(On("UI/Continue"));
		Assert.Contains(Sprite("UI/Tips/spriteShow"), new[] { "hualala_eng", "tingzhitinghe_eng" });
		Assert.Equal("0/80", Text("UI/Continue/progressLable"));
		Assert.False(On("UI/Continue/carNum"));
		// The continue video 600001 is created with the offer and shown on OnContinue.
		Assert.True(Logged("action_CreateAdvert", "600001"));
		Send("UI/Continue", "OnContinue");
		RunUntil(() => On("UI/GameScene") && !On("UI/Continue"), 2);
		Assert.True(Logged("action_ShowAdvert", "600001"));
		// Continuing resumes the same round: the game stays started and the police car is gone.
		Assert.True(TrackManager.instance.GetIsStartGame());
		Assert.False(On("Car/policeCar"));
		// A second crash in the round gives no second continue offer; the fail panel shows
		// instead.
		Crash();
		Assert.True(On("UI/Fail"));
		Assert.False(On("UI/Continue"));
		Assert.Equal("0/80", Text("UI/Fail/progressLable"));
		Assert.Equal("zaishiyici_eng", Sprite("UI/Fail/againStart"));
		// Again returns to the menu, not straight into a new round.
		Send("UI/Fail", "OnClickAgain");
		Assert.False(On("UI/Fail"));
		Assert.True(On("UI/GameMain"));
		Assert.False(On("UI/GameScene"));
	}

	[Fact]
	public void P4_CarLimitReachedOffersContinueWithExtraCars()
	{
		// Car 1 is worth 1, so each perfect park pays 2 and the three parks that reach the limit
		// earn 6 of 160.
		Play(4, "1_1");
		Assert.Equal("0/3", Text("UI/GameScene/limit/stopNumText"));
		Park();
		Park();
		Assert.Equal("2/3", Text("UI/GameScene/limit/stopNumText"));
		Park();
		Assert.True(On("UI/Continue"));
		Assert.Equal("6/160", Text("UI/Continue/progressLable"));
		// The number of extra cars offered lies between 3 and 8.
		int extra = int.Parse(Text("UI/Continue/carNum/carNumLable"));
		Assert.InRange(extra, 3, 8);
		Send("UI/Continue", "OnContinue");
		RunUntil(() => On("UI/GameScene") && !On("UI/Continue"), 2);
		// Continuing raises the limit by that number and keeps the 3 already parked.
		Assert.Equal("3/" + (3 + extra), Text("UI/GameScene/limit/stopNumText"));
	}

	[Fact]
	public void P5_TargetReachedWinsTheLevel()
	{
		// Car 1 is worth 100: one plain park pays its value, 100, past level 2's target of 80, and
		// wins the level.
		Play(2, "1_100");
		Park(16);
		Assert.True(On("UI/Success"));
		Assert.False(TrackManager.instance.GetIsStartGame());
		RunUntil(() => On("UI/Success/carPoolGet"), 2);
		Assert.Equal("100/80", Text("UI/Success/progressLable"));
		// The level is raised to 3 at once, and the panel shows level 3's target, 120.
		Assert.Equal(3, PrefsData.GetInt("PlayerLevel"));
		Assert.Equal("3", Text("UI/Success/engGuanka"));
		Assert.Equal("120", Text("UI/Success/money"));
		Assert.Equal(100, PrefsData.GetPlayerInt());
		Assert.True(On("UI/Success/guoguanAnimatio"));
		// The pass animation hides after about two seconds.
		EngineHost.Run(2.1f);
		Assert.False(On("UI/Success/guoguanAnimatio"));
	}

	[Fact]
	public void P6_LotteryClaimAgainAndShop()
	{
		// WinADraw wins level 2, opens the lottery and spins once.
		int first = WinADraw();
		// Offered either the video ("again") or the recommended pack.
		Assert.NotEqual(On("UI/Lottery/WinPanel/zailaiyici"), On("UI/Lottery/WinPanel/shopMoreObj"));
		// Again saves the first car before the second spin starts.
		Send("UI/Lottery/WinPanel", "OnClickAgain");
		Assert.True(PrefsData.isHasCar("PlayerAllCar", first.ToString()));
		RunUntil(() => !On("UI/Lottery/WinPanel") && On("UI/Lottery/stopCarBtn"), 1);
		// The second spin offers no further "again".
		int second = Spin();
		Assert.False(On("UI/Lottery/WinPanel/zailaiyici"));
		// The shop opened from the win panel shows the recommended pack.
		Send("UI/Lottery/WinPanel", "OnClickShop");
		Assert.True(On("UI/ShopSaleCar"));
		Assert.StartsWith("tuijian", Sprite("UI/ShopSaleCar/priceCar"));
		// Claiming closes the lottery and the shop, saves the second car and opens the garage over
		// the menu.
		Send("UI/Lottery/WinPanel", "OnClickLingqu");
		Assert.False(On("UI/Lottery"));
		Assert.False(On("UI/ShopSaleCar"));
		Assert.True(On("UI/CarPool"));
		Assert.True(On("UI/GameMain"));
		Assert.True(PrefsData.isHasCar("PlayerAllCar", second.ToString()));
		// The track is rebuilt for level 3, starting with ShenZhen.
		Assert.Equal("ShenZhen(Clone)", Go("Track/cityParent").transform.GetChild(0).name);
	}

	[Fact]
	public void P6_AgainWithTheVideoCancelledThenClaimSavesTheCarOnce()
	{
		int id = WinADraw();
		var car = DataManager.CarDataDic[id];
		// ShowAdvertRet 2 makes the video end without reward, so the panel stays; finally puts 3
		// back even if Send throws.
		Platform.ShowAdvertRet = 2;
		try { Send("UI/Lottery/WinPanel", "OnClickAgain"); }
		finally { Platform.ShowAdvertRet = 3; }
		Assert.True(On("UI/Lottery/WinPanel"));
		Send("UI/Lottery/WinPanel", "OnClickLingqu");
		// Exactly one entry for the car is saved: car 1, already owned at 100, grows by addnum,
		// while a new car is saved at its valuenum.
		Assert.Equal(new[] { id + "_" + (id == 1 ? 100 + car.addnum : car.valuenum) },
			PrefsData.GetCarString("PlayerAllCar").Split('|').Where(c => c.StartsWith(id + "_")));
	}

	/// <summary>A level-2 player owning car 1 wins the level, opens the lottery and draws a car.</summary>
	int WinADraw()
	{
		Play(2, "1_100");
		Park(16);
		RunUntil(() => On("UI/Success/carPoolGet"), 2);
		Send("UI/Success", "OnClickWinCar");
		Assert.True(On("UI/Lottery"));
		return Spin();
	}

	/// <summary>Lets the cars go round (those hitting the wall come back behind), stops, waits for the won car's panel.</summary>
	int Spin()
	{
		// The rows run for two seconds before being stopped.
		EngineHost.Run(2f);
		// Twelve lottery cars across the two rows.
		Assert.Equal(12, Go("UI/Lottery/upRow/cars").transform.childCount + Go("UI/Lottery/downRow/cars").transform.childCount);
		// At least one upper-row car has reached x -1200 or beyond.
		Assert.Contains(Go("UI/Lottery/upRow/cars").GetComponentsInChildren<LotteryItemCtrl>(), c => c.transform.localPosition.x <= -1200);
		Send("UI/Lottery", "StopFunc");
		Assert.False(On("UI/Lottery/stopCarBtn"));
		RunUntil(() => On("UI/Lottery/WinPanel"), 3);
		// The win sprite is "car_" plus the id, so the id starts at index 4; e.g. "car_7" gives 7.
		int id = int.Parse(Sprite("UI/Lottery/WinPanel/carSprite").Substring(4));
		Assert.Equal("carName_" + id, Sprite("UI/Lottery/WinPanel/nameSprite"));
		var car = DataManager.CarDataDic[id];
		// The amount shown is addnum for an owned car and valuenum for a new one.
		Assert.Equal((PrefsData.isHasCar("PlayerAllCar", id.ToString()) ? car.addnum : car.valuenum).ToString(), Text("UI/Lottery/WinPanel/winMoney"));
		// One size mark shows per size level, out of five.
		Assert.Equal(car.sizelevel, Enumerable.Range(1, 5).Count(i => On("UI/Lottery/WinPanel/size" + i)));
		return id;
	}

	[Fact]
	public void P7_WinACarByVideoFromTheMenu()
	{
		Load("ParkingGame");
		RunUntil(() => On("UI/GameMain/yingcheBtn"), 3);
		// The win-car button plays video 600005 and opens the lottery.
		Send("UI/GameMain", "OnClickChouChe");
		RunUntil(() => On("UI/Lottery"), 1);
		Assert.True(Logged("action_ShowAdvert", "600005"));
		Spin();
		// A draw won by video offers no "again".
		Assert.False(On("UI/Lottery/WinPanel/zailaiyici"));
	}

	[Fact]
	public void P8_GarageSlotsSpareCarsGuideAddSwapAndBack()
	{
		// Three cars owned, worth 12, 14 and 16.
		PlayerPrefs.SetString("PlayerAllCar", "1_12|2_14|3_16");
		Load("ParkingGame");
		Send("UI/GameMain", "OnClickCarPool");
		const string top = "UI/CarPool/topObj/";
		// Only car 1 is driven at first; slot 1 is empty.
		Assert.Equal("car_1", Sprite(top + "slot0/driveCarSprite"));
		Assert.Equal("12", Text(top + "slot0/winMoneyText"));
		Assert.False(On(top + "slot1/carBg"));
		var spare = Go("UI/CarPool/carPoolParent").GetComponentsInChildren<CarItemCtrl>();
		// The spare list holds cars 3 and 2, in that order.
		Assert.Equal(new[] { 3, 2 }, spare.Select(c => c.getCarId()));
		// The garage guide steps through round1 to round3 as a car is picked and placed.
		Assert.True(On("UI/CarPool/GuidePool/round1"));
		Send("UI/CarPool/carPoolParent/CarItem(Clone)", "OnCarClick");
		Assert.True(On("UI/CarPool/CarSelect"));
		Assert.Equal("carName_3", Sprite("UI/CarPool/CarSelect/carName"));
		Assert.True(On("UI/CarPool/GuidePool/round2"));
		// Putting car 3 in the empty slot saves the driven cars as "1|3" and takes it off the
		// spare list.
		Send(top + "slot1", "OnAirPlaceCilck");
		Assert.Equal("1|3", PrefsData.GetCurCarString("LocalCurCar"));
		Assert.Equal("car_3", Sprite(top + "slot1/driveCarSprite"));
		Assert.Equal(1, Go("UI/CarPool/carPoolParent").transform.childCount);
		Assert.True(On("UI/CarPool/GuidePool/round3"));
		Send("UI/CarPool/carPoolParent/CarItem(Clone)", "OnCarClick");
		// Tapping slot 0 with the spare car 2 picked swaps it with car 1, giving "2|3".
		Send(top + "slot0", "OnShowCarClick");
		Assert.Equal("2|3", PrefsData.GetCurCarString("LocalCurCar"));
		Assert.Equal("car_2", Sprite(top + "slot0/driveCarSprite"));
		// The same list item that showed car 2 now shows car 1.
		Assert.Equal(1, spare[1].getCarId());
		Send("UI/CarPool", "OnBack");
		Assert.False(On("UI/CarPool"));
		// Back hides the garage and empties its spare list.
		Assert.Equal(0, Go("UI/CarPool/carPoolParent").transform.childCount);
	}

	[Fact]
	public void P9_ShopFreeCardByVideoAndPacksOnlyWhenPaid()
	{
		Load("ParkingGame");
		Send("UI/GameMain", "OnClickCarShop");
		var items = Go("UI/Shop/contentParent").GetComponentsInChildren<ShopItemCtrl>();
		// The shop lists cards for cars 2, 3 and 4.
		Assert.Equal(new[] { 2, 3, 4 }, items.Select(i => i.BackCarId()));
		Assert.True(items[0].lingquObj.activeSelf);
		Assert.True(ShopPantlCtrl.instance.GetBoolVideo());
		// The free-card video on the first item gives a card for car 2, saved as "2_1" among the
		// card counts.
		Scenes.Send("UI/Shop/contentParent/ShopItem(Clone)", "ShowADMovie", null);
		RunUntil(() => On("UI/Shop/CardItem"), 1);
		Assert.Equal("car_2", Sprite("UI/Shop/CardItem/carSprite"));
		Assert.True(On("UI/Shop/CardItem/newObj"));
		Assert.Equal("2_1|3_0|4_0", PrefsData.GetCardCar());
		Assert.True(items[0].unlingquObj.activeSelf);
		// Taking the reward saves car 2 at 14 and opens the garage.
		Send("UI/Shop/CardItem", "OnRewardBtn");
		Assert.Equal("14", PrefsData.GetCarMoney("PlayerAllCar", "2"));
		Assert.True(On("UI/CarPool"));

		// Logs in so the player has a user id before the buys.
		GameSDK.GamePlat.Login(true);
		RunUntil(() => PrefsData.GetUserId() != "", 1);
		string owned = PrefsData.GetCarString("PlayerAllCar");
		// With PayAnswer at 0 the payment request is sent but not confirmed: no cars are added and
		// no pack panel opens.
		Send("UI/Shop", "OnBuyTen");
		EngineHost.Frame();
		// The request carries goods id 958 and pay scene 100001.
		Assert.Contains(Platform.Log, l => l.StartsWith("pay ") && l.Contains("\"goodsid\":958") && l.Contains("\"pay_scene_id\":100001"));
		Assert.Equal(owned, PrefsData.GetCarString("PlayerAllCar"));
		Assert.False(On("UI/Shop/BuyItem"));
		// PayAnswer 1 confirms the payment; finally sets it back to 0.
		Platform.PayAnswer = 1;
		try
		{
			Send("UI/Shop", "OnBuyThity");
			EngineHost.Frame();
		}
		finally { Platform.PayAnswer = 0; }
		Assert.True(On("UI/Shop/BuyItem"));
		// The paid pack gives at least one grade-2 car and one grade-3 car, by the grade lists in
		// the Rules test.
		Assert.True(new[] { 6, 7, 8, 9, 13, 14, 15 }.Count(id => PrefsData.isHasCar("PlayerAllCar", id.ToString())) > 0);
		Assert.True(new[] { 10, 11, 12, 16, 19 }.Count(id => PrefsData.isHasCar("PlayerAllCar", id.ToString())) > 0);
		EngineHost.Frame();
		Assert.Equal(3, Go("UI/Shop/contentParent").transform.childCount);
		var ids = new List<int> { 2, 3 };
		// Calling OnSetData twice with the same list leaves the caller's list as it was.
		Get<BuyItemCtrl>("UI/Shop/BuyItem").OnSetData(ids);
		Get<BuyItemCtrl>("UI/Shop/BuyItem").OnSetData(ids);
		Assert.Equal(new[] { 2, 3 }, ids);
	}

	[Fact]
	public void P10_SaleOfferAfterRestartGivesACarByVideo()
	{
		// With the "biShang" switch at "100", the sale offer shows on the menu after the restart.
		PrefsData.SetSwitch(new Switch { ["biShang"] = "100" });
		Play(2);
		Crash();
		Send("UI/Continue", "ReStart");
		Assert.True(On("UI/GameMain"));
		Assert.True(On("UI/Sale"));
		Assert.True(Logged("action_CreateAdvert", "600007"));
		int id = int.Parse(Sprite("UI/Sale/carSprite").Substring(4));
		// The offered car is one of the grade-3 cars.
		Assert.Contains(id, new[] { 10, 11, 12, 16, 19 });
		Assert.Equal(DataManager.CarDataDic[id].valuenum.ToString(), Text("UI/Sale/winMoney"));
		// The sale video gives the car at its valuenum and opens the garage.
		Send("UI/Sale", "OnMovieAd");
		RunUntil(() => !On("UI/Sale"), 1);
		Assert.True(On("UI/CarPool"));
		Assert.Equal(DataManager.CarDataDic[id].valuenum.ToString(), PrefsData.GetCarMoney("PlayerAllCar", id.ToString()));
	}

	[Fact]
	public void P11_EscapeAsksThenQuitsOrGoesToTheHall()
	{
		Load("ParkingGame");
		Input.PressKey(KeyCode.Escape);
		// After two frames the spinning indicator shows; after about a second the question panel
		// does.
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.True(On("UI/Config/yaunquanObj"));
		EngineHost.Run(1.1f);
		Assert.True(On("UI/Config/panelObj"));
		Assert.Equal("Do you want to quit the game?", Get<UnityEngine.UI.Text>("UI/Config/wenziText").text);
		// Without the AllUserMatch switch, confirming quits; with it set to "1|3", confirming
		// loads the Hall scene instead.
		Send("UI/Config", "OnQiutGame");
		Assert.True(EngineHost.QuitRequested);
		PrefsData.SetSwitch(new Switch { ["AllUserMatch"] = "1|3" });
		Input.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.True(On("UI/Config"));
		Send("UI/Config", "OnQiutGame");
		RunUntil(() => EngineHost.LoadedScene == "Hall", 2);
	}

	[Fact]
	public void P12_SoundButtonTogglesMusic()
	{
		Load("ParkingGame");
		var bgm = Get<AudioSource>("SoundManager/AudioSrc_Bgm");
		// Each tap flips the saved BgMusic flag, the music and the button sprite together.
		Send("UI/GameMain", "OnClickSoundBtn");
		Assert.False(PrefsData.BgMusic);
		Assert.False(bgm.isPlaying);
		Assert.Equal("soundClose_eng", Sprite("UI/GameMain/soundSprite"));
		Send("UI/GameMain", "OnClickSoundBtn");
		Assert.True(PrefsData.BgMusic);
		Assert.True(bgm.isPlaying);
		Assert.Equal("soundOpen_eng", Sprite("UI/GameMain/soundSprite"));
	}

	[Fact]
	public void P13_LevelOneTutorialParksTheFirstCar()
	{
		// A fresh player at level 1 gets the tutorial, with its guide lines shown.
		Load("ParkingGame");
		Assert.True(On("Car/guideLines/leftObj"));
		Send("UI/GameMain", "OnClickPanel");
		Hold(0.5f);
		Assert.Equal(0f, Car.transform.position.x); // level 1 ignores the brake until the guide asks for it
		// The guide stops the car at the first bay and asks for a press; step 1 is saved.
		RunUntil(() => On("UI/Guild/guildPanel1"), 20);
		Assert.Equal(1, PrefsData.GetGuildInt());
		Assert.Equal("anzhu_eng", Sprite("UI/Guild/guildPanel1/anxiaSprite"));
		// The press is held while Panel1Click is sent and until panel 2 shows, then released.
		Input.SetMouse(true, Vector3.zero);
		Send("UI/Guild", "Panel1Click");
		RunUntil(() => On("UI/Guild/guildPanel2"), 2);
		Input.SetMouse(false, Vector3.zero);
		EngineHost.Frame();
		// Releasing ends the tutorial at step 3, and the car parks for 24, the same perfect-park
		// reward as P2.
		Assert.Equal(3, PrefsData.GetGuildInt());
		Assert.False(On("UI/Guild/guildPanel2"));
		EngineHost.Run(0.7f);
		Assert.Equal(24, PrefsData.GetPlayerInt());
	}

	[Fact]
	public void P14_WebAdAndAdGiftOpenTheWebViewAndClose()
	{
		// Setting WebItemScene at level 2 shows the web ad button and the ad gift.
		PrefsData.SetSwitch(new Switch { ["WebItemScene"] = "http://ads.example/item" });
		PlayerPrefs.SetInt("PlayerLevel", 2);
		Load("ParkingGame");
		Assert.True(On("UI/GameMain/guanggaoBtn"));
		Assert.True(On("UI/GameMain/adGiftPanel"));
		Assert.Equal(1, PrefsData.GetAdGiftCount());
		// The gift opens the web view with the configured url and sends event 1004; its count was
		// 1 before.
		Send("UI/GameMain", "OnClickAdGift");
		Assert.False(On("UI/GameMain/adGiftPanel"));
		Assert.True(On("UI/SelfAdPanel"));
		Assert.True(Logged("actionPopWebView", "\"url\":\"http://ads.example/item\""));
		Assert.True(Logged("action_SendEvent", "|1004|"));
		Send("UI/SelfAdPanel", "ClosePanel");
		Assert.False(On("UI/SelfAdPanel"));
		// Closing logs a final actionPopWebView call with no argument.
		Assert.Equal("action actionPopWebView ", Platform.Log.Last());
	}

	[Fact]
	public void P15_AdHubRegrantsPackPlaysStartVideoAndPacesInterstitials()
	{
		// A saved GoodsId of 958, the pack bought in P9, is granted on load: the pack panel opens
		// with a grade-2 car.
		PlayerPrefs.SetInt("GoodsId", 958);
		PrefsData.SetSwitch(new Switch { ["AdvSwitch"] = "100", ["screenwigth"] = "100" });
		PlayerPrefs.SetInt("PlayerLevel", 2);
		PlayerPrefs.SetInt("GuildStep", 3);
		Load("ParkingGame");
		Assert.True(On("UI/Shop/BuyItem"));
		Assert.Contains(new[] { 6, 7, 8, 9, 13, 14, 15 }, id => PrefsData.isHasCar("PlayerAllCar", id.ToString()));
		// Within 0.6 s the start video 600008 plays and is counted, and video 600004 is created
		// for the shop.
		EngineHost.Run(0.6f);
		Assert.True(Logged("action_ShowAdvert", "600008"));
		Assert.Equal(1, PrefsData.GetAdVideoCount());
		Assert.True(Logged("action_CreateAdvert", "600004"));
		Assert.True(ShopPantlCtrl.instance.GetBoolVideo());
		Send("UI/Shop", "OnCloseShopPanel");
		// Interstitial 600003 only after the pacing time (60 s) since a round started.
		Send("UI/GameMain", "OnClickPanel");
		Crash();
		Assert.True(Get<ContinueCtrl>("UI/Continue").IsCanMove);
		Send("UI/Continue", "ReStart");
		Assert.False(Logged("action_ShowAdvert", "600003"));
		// 60 simulated seconds pass the pacing time, so the next restart shows 600003.
		EngineHost.Run(60);
		Send("UI/GameMain", "OnClickPanel");
		Crash();
		Send("UI/Continue", "ReStart");
		Assert.True(Logged("action_ShowAdvert", "600003"));
	}

	[Fact]
	public void Rules_LevelsWrapPast24AndEveryDrawnCarIsInTheTable()
	{
		// Levels past 24 reuse rows in a cycle of 12 over rows 13 to 24 (25 and 37 both map to
		// 13), while targets go on rising, 50 per level past 24: 1150, 1400, 1750.
		foreach (var (level, row, target) in new[] { (24, 24, 1100), (25, 13, 1150), (30, 18, 1400), (37, 13, 1750) })
		{
			PlayerPrefs.SetInt("PlayerLevel", level);
			Assert.Equal(row, DataManager.GetDicLevelModel().lv);
			Assert.Equal(target, DataManager.passLevelMoney());
		}
		// Grades by car id: 1 for ids 1–5, 17 and 18, then 2 and 3 as listed; each car's name id
		// equals its id.
		foreach (var (grade, ids) in new[] { (1, new[] { 1, 2, 3, 4, 5, 17, 18 }), (2, new[] { 6, 7, 8, 9, 13, 14, 15 }), (3, new[] { 10, 11, 12, 16, 19 }) })
			foreach (int id in ids)
			{
				var car = DataManager.CarDataDic[id];
				Assert.Equal((id, id, grade), (car.id, car.carnameid, car.cargrade));
			}
		// Every level is set in one of five cities.
		Assert.All(DataManager.LevleDic.Values, l => Assert.Contains(l.scenename, new[] { "NewYork", "Japan", "ShenZhen", "ShangHai", "BeiJing" }));
	}
}
