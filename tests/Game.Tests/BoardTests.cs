/*
 * Runs the merge board scene, "EleganCarGame", end to end through the test host and checks the
 * game's singletons, screens and saved player data. Most tests call Board first: it loads the
 * scene once so a save exists, edits that save, saves it and restarts, so the checked run reads
 * the edited data. Simulated time then moves with Run or RunUntil, and input comes through Drag,
 * Scenes.Drag, Input.PressKey or direct handler calls. Parking turns the save's parkingList into
 * ints, where 0 is a free place and any other number is a car level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using G_Engine;
using MELDENEX.ElegantCar;
using SCREEN.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The merge board (scene EleganCarGame) as the host builds it: one test per job E1–E23, then the rules they rest on.</summary>
public class BoardTests : SceneTest
{
	/// <summary>
	/// Path of the parking squares: Drag appends "#" and a slot index to pick one square, and
	/// "/Car" for the car standing on it.
	/// </summary>
	const string Grid = "Canvas/FrontScreen(Clone)/Grid/PackingSquare(Clone)";
	/// <summary>
	/// Read again on every use, so after Restart or a scene load it gives whatever player data the
	/// manager holds at that moment.
	/// </summary>
	static PlayerData P => PlayerInfoManager.Instance.playerInfo;
	static FrontScreen Front => Object.FindObjectOfType<FrontScreen>();
	static PackingSquare Slot(int i) => ScreenDataManager.Instance.packingSquaresList[i];
	/// <summary>
	/// Null while the tips object is hidden, so a test can wait for a tip to fade (E22) or check
	/// its exact text while shown.
	/// </summary>
	static string Tip => ScreenManager.Instance.tipsObj.gameObject.activeSelf ? ScreenManager.Instance.tipsObj.tips.text : null;
	static T Popup<T>() where T : BaseScreen => Object.FindObjectOfType<T>();
	static int[] Parking => P.parkingList.Select(c => (int)c).ToArray();
	static Dictionary<CarType, CarModel> Cars => MELDENEX.ElegantCar.Cars.CarsModelData;

	public BoardTests() { AdsListening(true); }

	/// <summary>A returning player (both tutorials done): the first run makes the save, edit changes it, the next run opens the board.</summary>
	void Board(Action<PlayerData> edit = null)
	{
		Load("EleganCarGame");
		// Both tutorial flags are set so the checked run opens the plain board; E21 covers the run
		// without them.
		P.hasShowLevelToturial = P.hasFinishedToturial = true;
		edit?.Invoke(P);
		// Saved before Restart because the next run reads only what PlayerPrefs holds.
		PlayerInfoManager.Instance.SaveData();
		Restart();
	}

	/// <summary>The next run: a fresh process on the same PlayerPrefs.</summary>
	void Restart() { Scenes.Start(Application.persistentDataPath); AdsListening(true); Load("EleganCarGame"); Run(0.5f); }

	static void Run(float s) => EngineHost.Run(s);

	/// <summary>
	/// Sets the level, makes the car of that level the current one, and replaces the parking list;
	/// the tests size the board by its length, e.g. Park(p, 2, 1, 2, 0, 0) is four places holding a
	/// level 1 and a level 2 car.
	/// </summary>
	static void Park(PlayerData p, int level, params int[] slots) { p.currentLevel = level; p.currentCar = (CarType)level; p.parkingList = slots.Select(c => (CarType)c).ToList(); }

	/// <summary>
	/// Both ends are paths under Grid, so slot numbers here are positions in the grid, from 0.
	/// </summary>
	static void Drag(int from, int to) => Scenes.Drag(Grid + "#" + from + "/Car", Grid + "#" + to);

	// ---- the jobs ----

	[Fact]
	public void E1_BoardShowsCoinsIncomePriceLevelAndOneSquarePerPlace()
	{
		Board();
		var f = Front;
		// A returning player's defaults: 20.00K coins, no diamonds, 25 coins a second, a quick-buy
		// price of 100 and parking level 1.
		Assert.Equal(new[] { "20.00K", "0", "25/s", "100", "1" }, new[] { f.coinsNum.text, f.diamondsNum.text, f.mPersecondProduceText.text, f.mCarQuickBuy.text, f.parkingLevel.text });
		Assert.Equal(0f, f.slider.value);
		// Parking level 1 gives four squares, and only the first holds a car, a level 1.
		Assert.Equal(4, f.mGrid.childCount);
		Assert.Equal("Car_Level1", Slot(0).mCarImage.overrideSprite.name);
		Assert.Equal("1", Slot(0).mLevelText.text);
		Assert.False(Slot(1).mCarImage.gameObject.activeSelf);
		// The quick-buy dimming stays off while 20K coins cover the price of 100.
		Assert.False(f.mCarQBBG.activeSelf);
	}

	[Fact]
	public void E2_IdleIncomePaysEverySecondAndTheBoardShowsIt()
	{
		Board(p => Park(p, 2, 1, 2, 0, 0));
		var before = P.mOwnCoins;
		Run(2f);
		// A level 1 and a level 2 car earn 25 + 52 = 77 a second, so two seconds add 154 coins.
		Assert.Equal((before + new BigInt(2 * (25 + 52))).ToString(), P.mOwnCoins.ToString());
		Assert.Equal("77/s", Front.mPersecondProduceText.text);
		// The coin label updates later than the coins; it must leave 20.00K and match GetShowNum
		// of the saved coins within six seconds.
		RunUntil(() => Front.coinsNum.text != "20.00K" && Front.coinsNum.text == P.mOwnCoins.GetShowNum(), 6f);
	}

	[Fact]
	public void E3_QuickBuyFillsAFreeSlotAndRaisesThePrice_NotWithoutCoinsOrAPlace()
	{
		Board(p => { Park(p, 1, 1, 1, 0, 0); p.mOwnCoins = new BigInt(150); });
		var f = Front;
		f.OnClickBuy();
		Assert.Equal(new[] { 1, 1, 1, 0 }, Parking);
		// The first buy costs 100 (150 - 100 = 50), places a level 1 car in the first free slot,
		// slot 2, and raises the price to 107.
		Assert.Equal("50", P.mOwnCoins.ToString());
		Assert.Equal("107", f.mCarQuickBuy.text);
		Assert.Equal("1", Slot(2).mLevelText.text);
		f.OnClickBuy(); // 50 coins for a 107 car: nothing is bought, the button stays dimmed
		Assert.Equal(new[] { 1, 1, 1, 0 }, Parking);
		Assert.True(f.mCarQBBG.activeSelf);
		// With 20000 coins the last free place fills; the buy after that finds no place, shows the
		// tip and costs nothing.
		P.mOwnCoins = new BigInt(20000);
		f.OnClickBuy();
		Assert.Equal(new[] { 1, 1, 1, 1 }, Parking);
		var coins = P.mOwnCoins.ToString();
		f.OnClickBuy();
		Assert.Equal("No More Parking Places", Tip);
		Assert.Equal(coins, P.mOwnCoins.ToString());
	}

	[Fact]
	public void E4_ShopOpensFromLevel6AndSellsACarForCoins()
	{
		Board(p => Park(p, 5, 5, 0, 0, 0));
		Front.OnClickShop();
		Assert.Equal("Unlock the game shop\n when the car reaches level 6", Tip);
		// After 2.1 s the refused tap still has opened no shop.
		Run(2.1f);
		Assert.Null(Popup<ShopPopup>());
		// Level 8 unlocks the shop: 50 rows, one per car level, where rows[2] is the level 3 car
		// at 4725 coins, shown as 4.72K.
		P.currentLevel = 8;
		Front.OnClickShop();
		Run(0.5f);
		var rows = Popup<ShopPopup>().GetComponentsInChildren<ShopItem>();
		Assert.Equal(50, rows.Length);
		var l3 = rows[2];
		Assert.True(l3.mCoinsObj.activeSelf);
		Assert.Equal("4.72K", l3.mPrice.text);
		// rows[4] costs diamonds and rows[6] is still locked at level 8.
		Assert.True(rows[4].mDiamondsObj.activeSelf);
		Assert.True(rows[6].mLockObj.activeSelf);
		var coins = P.mOwnCoins;
		l3.OnClickBuy();
		Assert.Equal("Purchase Successfully", Tip);
		Assert.Equal((coins - new BigInt(4725)).ToString(), P.mOwnCoins.ToString());
		// The bought level 3 car goes to the first free place, slot 1, and its price rises to
		// 5.52K.
		Assert.Equal(new[] { 5, 3, 0, 0 }, Parking);
		Assert.Equal("5.52K", l3.mPrice.text);
	}

	[Fact]
	public void E5_DragMergesSameLevelsMovesOntoAnEmptySlotAndSwapsOthers()
	{
		Board(p => Park(p, 3, 1, 1, 3, 0));
		// Two level 1 cars merge into a level 2 on the target square, emptying slot 0 and giving 2
		// XP.
		Drag(0, 1);
		RunUntil(() => Slot(1).Level == 2, 2f);
		Assert.Equal(new[] { 0, 2, 3, 0 }, Parking);
		Assert.False(Slot(0).mCarImage.gameObject.activeSelf);
		Assert.Equal(2, P.XP);
		// A car dropped on an empty square just moves there.
		Drag(1, 3);
		Assert.Equal(new[] { 0, 0, 3, 2 }, Parking);
		// Cars of different levels swap: the 2 in slot 3 and the 3 in slot 2 trade places.
		Drag(3, 2);
		Assert.Equal(new[] { 0, 0, 2, 3 }, Parking);
		Assert.Equal("2", Slot(2).mLevelText.text);
		Assert.Equal("Car_Level3", Slot(3).mCarImage.overrideSprite.name);
	}

	[Fact]
	public void E6_DropOnTheGarbageBoxSellsTheCar()
	{
		Board(p => Park(p, 2, 1, 2, 0, 0));
		var coins = P.mOwnCoins;
		// Selling the level 2 car pays 1500, shown on sellText as +1.50K.
		Scenes.Drag(Grid + "#1/Car", "Canvas/FrontScreen(Clone)/garbageBox");
		Assert.Equal((coins + new BigInt(1500)).ToString(), P.mOwnCoins.ToString());
		Assert.Equal(new[] { 1, 0, 0, 0 }, Parking);
		Assert.True(Front.sellText.gameObject.activeSelf);
		Assert.Equal("+1.50K", Front.sellText.text);
	}

	[Fact]
	public void E7_EnoughXpRaisesTheParkingLevelAddsAPlaceAndPaysTheReward()
	{
		// Five places at parking level 2 with 11 XP; the merge's XP is enough for level 3, and XP
		// starts again from 0.
		Board(p => { Park(p, 2, 1, 1, 0, 0, 0); p.parkingLevel = 2; p.XP = 11; });
		Drag(0, 1);
		RunUntil(() => Popup<NewParkingLevelPopup>() != null, 2f);
		var popup = Popup<NewParkingLevelPopup>();
		Assert.Equal(new[] { "3", "+1", "+3" }, new[] { popup.mLevel.text, popup.mParkingPrizeNum.text, popup.mDiamondNum.text });
		Assert.Equal(3, P.parkingLevel);
		Assert.Equal(0, P.XP);
		// Level 3 adds a sixth square.
		Assert.Equal(6, Front.mGrid.childCount);
		Assert.Equal("3", Front.parkingLevel.text);
		// The second tap pays nothing: diamonds go from 0 to 3 only once.
		popup.OnClickGet();
		popup.OnClickGet();
		Assert.Equal(3, P.ownDiamondNum);
		RunUntil(() => !popup.gameObject.activeSelf, 1f);
		var levels = ParkingLevelManager.parkingLevelDic; // each level up to 29 asks for more XP than the one before
		Assert.All(Enumerable.Range(1, 28), i => Assert.True(levels[i].experience > levels[i - 1].experience, "level " + levels[i].level));

		// the last level's popup closes itself, and later popups still open
		Board(p => { Park(p, 2, 1, 1, 0, 0); p.parkingLevel = 29; p.XP = levels[28].experience - 1; });
		// XP one short of levels[28].experience: the merge carries the player to level 30, whose
		// popup must close by itself without blocking the car popup.
		Drag(0, 1);
		Run(1f);
		Assert.Equal(30, P.parkingLevel);
		Assert.Null(Popup<NewParkingLevelPopup>());
		Front.OnClickSelectCar();
		RunUntil(() => Popup<CarPopup>() != null, 1f);
	}

	[Fact]
	public void E8_ANewBestCarIsCelebratedAndShownInTheShowcaseAndTheDriftCar()
	{
		Board(p => Park(p, 2, 2, 2, 0, 0));
		// Merging two level 2 cars gives a level 3, a car never owned before, so it becomes the
		// current car and is built both in the showcase and as the drift car.
		Drag(0, 1);
		RunUntil(() => Popup<NewCarCelebrationPopup>() != null, 2f);
		var popup = Popup<NewCarCelebrationPopup>();
		Assert.Equal(new[] { "3", "X2", Cars[CarType.Car_Level3].name }, new[] { popup.mLevel.text, popup.mDiamondNum.text, popup.mName.text });
		Assert.Equal(CarType.Car_Level3, P.currentCar);
		Assert.NotNull(EngineHost.Find("CarsManager/ShowCar/Car_Level3"));
		Assert.NotNull(EngineHost.Find("Car/Rigidbody/Car_Level3(Clone)"));
		popup.OnClickGet();
		Run(0.5f);
		Assert.False(popup.gameObject.activeSelf);
		// OnClickGet closes the popup and leaves diamonds at 0; E23 covers the ad-paid button.
		Assert.Equal(0, P.ownDiamondNum);
	}

	[Fact]
	public void E9_AfterTheTutorialARedBoxOpensIntoAFreeCarEvery20Seconds()
	{
		Board();
		// 19 s after the start nothing has come; by 20.5 s a box stands in slot 1, the first free
		// one, and opens into a level 1 car.
		Run(19f);
		Assert.Equal(new[] { 1, 0, 0, 0 }, Parking);
		Run(1.5f);
		Assert.Equal(new[] { 1, 1, 0, 0 }, Parking);
		Assert.True(Slot(1).animation.gameObject.activeSelf);
		RunUntil(() => Slot(1).mCarImage.gameObject.activeSelf, 2f);
		Assert.Equal("1", Slot(1).mLevelText.text);

		// a lucky car waits behind a mystery car though places are free: the box's turn gives it a place
		Board(p => { Park(p, 2, 1, 0, 0, 0); p.mysteryCars = 1; p.luckyCars = 1; });
		// Of the three empty places one is already taken after the restart.
		Assert.Equal(2, Parking.Count(c => c == 0));
		// Each 20 s turn takes one more place: the first uses up the lucky car, the second fills
		// the last free square.
		Run(20f);
		Assert.Equal(0, P.luckyCars);
		Assert.Equal(1, Parking.Count(c => c == 0));
		Run(20f);
		Assert.Equal(0, Parking.Count(c => c == 0));
	}

	[Fact]
	public void E10_AMysteryBoxFromLevel6GivesFourCarsThroughAnAd()
	{
		// Level 6 with hasFinishedToturial false; 60 s are run for the mystery box to appear in
		// slot 1.
		Board(p => { Park(p, 6, 6, 0, 0, 0); p.hasFinishedToturial = false; });
		Run(60f);
		var box = Slot(1);
		Assert.True(box.mMysteryBox.activeSelf);
		// While the box stands on the square its car cannot be changed.
		Assert.False(box.canChange);
		box.OnClickMysteryBox();
		RunUntil(() => Popup<MysteryBoxPopup>() != null, 1f);
		Popup<MysteryBoxPopup>().OnClickVideo();
		// The ad gives four level 4 cars; waiting on mysteryLimitTimes shows the reward has been
		// paid.
		RunUntil(() => P.mysteryLimitTimes == 4, 1f);
		Assert.Equal(1, P.mysteryCars); // three free slots take three of the four cars
		Assert.Equal(new[] { 6, 4, 4, 4 }, Parking);
		RunUntil(() => Slot(3).Level == 4, 3f);
	}

	[Fact]
	public void E11_ReachingLevel6ShowsTheLuckyBoxWhosePopupPaysForDiamonds()
	{
		Board(p => { Park(p, 5, 5, 5, 0, 0); p.ownDiamondNum = 3; p.parkingLevel = 3; });
		// Merging two level 5 cars reaches level 6, which shows the lucky box; its popup follows
		// the celebration and offers Car X4.
		Drag(0, 1);
		RunUntil(() => Front.mLuckyBox.activeSelf, 2f);
		Front.mLuckyBox.GetComponent<MoveSelf>().OnClick();
		RunUntil(() => Popup<NewCarCelebrationPopup>() != null, 1f);
		Popup<NewCarCelebrationPopup>().OnClickGet();
		RunUntil(() => Popup<LuckyPopup>() != null, 2f);
		var lucky = Popup<LuckyPopup>();
		Assert.Equal("Car X4", lucky.bonusDesc.text);
		// 3 diamonds buy four level 3 cars: the emptied slot 0 and slots 2 and 3 take three.
		lucky.OnClickDiamond();
		Assert.Equal(0, P.ownDiamondNum);
		Assert.Equal(4, P.luckyLimitTimes);
		Assert.Equal(1, P.luckyCars); // three free slots, one car waits
		Assert.Equal(new[] { 3, 6, 3, 3 }, Parking);
	}

	[Fact]
	public void E12_DoubleIncomeForDiamondsRunsACountdown()
	{
		Board(p => p.ownDiamondNum = 3);
		Front.OnClickDouble();
		Run(0.5f);
		var popup = Popup<DoubleProducePopup>();
		// 3 diamonds buy 100 seconds of double income, plusTimes 2, shown as 01:40.
		popup.OnClickAccecalate();
		Assert.Equal(new[] { 0, 100, 2 }, new[] { P.ownDiamondNum, P.leftPlusCoinsSeconds, P.plusTimes });
		Run(0.1f);
		Assert.True(Front.mDoubleTimeObj.activeSelf);
		Assert.Equal("X2", Front.plusBonusNum.text);
		Assert.Equal("01:40", popup.leftTime.text);
		Run(1f);
		// One second later the front shows 01:39, and 25/s doubled reads 50/s.
		Assert.Equal("01:39", Front.doubleTimeLeft.text);
		Assert.Equal("50/s", (ScreenDataManager.Instance.ProduceCoinsPerSecond() * P.plusTimes).GetShowNum() + "/s");
		popup.OnClickAccecalate();
		// With no diamonds left the second tap only shows the tip.
		Assert.Equal("no enough diamonds!", Tip);
	}

	[Fact]
	public void E13_TenMinutesAwayPayOfflineCoinsOnTheNextRun_DoubleThroughAnAd()
	{
		// Moving the leave time 600 s back makes the next run pay offline coins at 25/s.
		Board(p => p.lastLeftTime -= 600);
		var popup = Popup<OfflinePopup>();
		Assert.True(popup.gameObject.activeSelf);
		Assert.Matches(@"^15\.0[0-5]K$", popup.mTotal.text); // 600 s at 25/s, plus the wall-clock second or two of the run
		Thread.Sleep(1000); // the popup ignores taps in the first second after it was made
		var coins = P.mOwnCoins;
		popup.GetDoubleCoins();
		// Doubling about 15K pays at least 30000 and stays under 30100.
		RunUntil(() => P.mOwnCoins >= coins + new BigInt(30000), 1f);
		Assert.True(P.mOwnCoins < coins + new BigInt(30100));
		// Collecting stamps the leave time anew, within 2 s of now.
		Assert.InRange(TimeManager.Instance.DateTimeToStamp(DateTime.Now) - P.lastLeftTime, 0, 2);
	}

	[Fact]
	public void E14_DailySignInPaysTheDaysGiftOnceADay_DoubleThroughAnAd()
	{
		Board();
		Assert.True(Front.redPoint1.activeSelf);
		Front.OnClickRegister();
		Run(0.5f);
		var popup = Popup<RegisterPopup>();
		Assert.True(popup.list[0].mGetLight.activeSelf);
		Assert.True(popup.list[1].mGetLightGray.activeSelf);
		// Two taps pay day one's gift of 20 diamonds only once and count one sign-in day.
		popup.list[0].OnClickGet();
		popup.list[0].OnClickGet();
		Assert.Equal(new[] { 20, 1 }, new[] { P.ownDiamondNum, P.registerDays });
		Assert.True(popup.list[0].mFinish.activeSelf);
		Assert.False(Front.redPoint1.activeSelf);
		Assert.True(popup.button_Gray.activeSelf);
		P.latestRegisterDay = DateTime.Today.ToShortDateString(); // the next day
		popup.GetDoubleBonus();
		RunUntil(() => P.registerDays == 2, 1f);
		// The ad doubles day two's gift of 30: 20 + 2 * 30 = 80.
		Assert.Equal(20 + 2 * 30, P.ownDiamondNum);
	}

	[Fact]
	public void E15_After15CheapBuysTheUpgradeOfferGivesAHigherCarThroughAnAd()
	{
		// Fifteen earlier buys; the sixteenth resets the counter and offers to raise the bought
		// level 5 car to level 6.
		Board(p => { Park(p, 10, 10, 0, 0, 0); p.buyTimesForUpgrade = 15; p.mOwnCoins = new BigInt(100000); });
		Front.OnClickBuy();
		Assert.Equal(0, P.buyTimesForUpgrade);
		RunUntil(() => Popup<UpgradeCarPopup>() != null, 1f);
		var popup = Popup<UpgradeCarPopup>();
		Assert.Equal(new[] { "5", "6" }, new[] { popup.upgradeCarLv.text, popup.targetCarLv.text });
		popup.UpgradeCar();
		Thread.Sleep(1000);
		popup.UpgradeCar(); // a second tap, a second later, before the ad has answered
		// Both taps together leave one ad callback registered, so the reward cannot be paid twice.
		Assert.Single(AdsManager.Instance.ReqAdsCallBackActions.GetInvocationList());
		RunUntil(() => Slot(1).Level == 6, 2f);
		// The upgraded car stands in slot 1, the free place the bought car took.
		Assert.Equal(new[] { 10, 6, 0, 0 }, Parking);

		P.buyTimesForUpgrade = 15; // the next offer closed with Back: the bought car still comes
		Front.OnClickBuy();
		RunUntil(() => Popup<UpgradeCarPopup>() != null, 1f);
		Input.PressKey(KeyCode.Escape);
		// Closing the offer still delivers the bought car at level 5, in slot 2.
		RunUntil(() => Slot(2).Level == 5, 2f);
	}

	[Fact]
	public void E16_TheCarouselPicksTheDrivingCar()
	{
		Board(p => Park(p, 3, 3, 0, 0, 0));
		// Set after the board opened, so the carousel starts on the level 1 car.
		P.currentCar = CarType.Car_Level1;
		Front.OnClickSelectCar();
		Run(0.5f);
		var popup = Popup<CarPopup>();
		// All 50 cars are listed although the player has reached only level 3.
		Assert.Equal(50, popup.content.childCount);
		Scenes.Drag("Canvas/CarPopup(Clone)/ScrollView/Content/Car_Level2", "Canvas/CarPopup(Clone)/ScrollView/Content/Car_Level1"); // the next car pulled in
		Run(0.2f);
		Assert.Equal(new[] { "2", Cars[CarType.Car_Level2].name }, new[] { popup.mLevel.text, popup.mName.text });
		// The selected mark is off for a car that is not the current one and on once it is chosen.
		Assert.False(popup.mSelectedGray.activeSelf);
		popup.OnClickSelectedCar();
		Assert.Equal(CarType.Car_Level2, P.currentCar);
		Assert.True(popup.mSelectedGray.activeSelf);
		Run(0.1f);
		Assert.NotNull(EngineHost.Find("CarsManager/ShowCar/Car_Level2"));
		Assert.NotNull(EngineHost.Find("Car/Rigidbody/Car_Level2(Clone)"));
		var scroll = popup.GetComponentInChildren<BallScreenScrollRect>();
		scroll.centerIndex = 50; // the last car centred, then a drag with no horizontal movement
		Scenes.Drag("Canvas/CarPopup(Clone)/ScrollView/Content/Car_Level50", "Canvas/CarPopup(Clone)/ScrollView/Content/Car_Level50");
		Run(0.2f);
		// A drag without sideways movement must keep the last car, 50, in the centre.
		Assert.Equal(50, scroll.centerIndex);
		Assert.Equal("50", popup.mLevel.text);
	}

	[Fact]
	public void E19_TheMenuSlidesAndTheSoundButtonMutes()
	{
		Board();
		var f = Front;
		f.OnClickMore();
		Run(0.3f);
		Assert.True(f.settingPopup.activeSelf && f.soundOn.activeSelf && !f.soundOff.activeSelf);
		// Within 0.3 s the menu has slid to a y of 570.
		Assert.Equal(570f, f.mMore.localPosition.y, 1);
		f.OnClickSound();
		Assert.True(f.soundOff.activeSelf && !f.soundOn.activeSelf);
		// Muting clears the music pref and mutes every AudioSource on the AudioManager; the mute
		// survives Restart.
		Assert.False(PrefsData.BgMusic);
		Assert.All(AudioManager.Instance.GetComponents<AudioSource>(), s => Assert.True(s.mute));
		f.OnClickMore();
		Run(0.3f);
		Assert.False(f.settingPopup.activeSelf);
		Restart();
		Assert.True(PlayerInfoManager.Instance.MuteAll);
	}

	[Fact]
	public void E20_EscapeClosesThePopupElseAsksToQuit_QuitOrHallByTheSwitch()
	{
		Board();
		// Log entries from before the key press are skipped, so only the ones it caused are
		// searched.
		int n = Platform.Log.Count;
		Input.PressKey(KeyCode.Escape);
		RunUntil(() => Popup<QuitGamePopupp>() != null, 1f);
		// Escape with no popup open opens the quit popup and sends the exit-game action to the
		// platform; the next Escape closes it.
		Assert.Contains(Platform.Log.Skip(n), l => l.StartsWith("action actionExitGameCallBack"));
		Input.PressKey(KeyCode.Escape);
		RunUntil(() => Popup<QuitGamePopupp>() == null, 1f);
		Input.PressKey(KeyCode.Escape);
		RunUntil(() => Popup<QuitGamePopupp>() != null, 1f);
		Popup<QuitGamePopupp>().QuitGame();
		// Without the switch, QuitGame asks the host to quit.
		Assert.True(EngineHost.QuitRequested);

		PlayerPrefs.SetString("Switch_AllUserMatch", "7|8"); // the hall's switch, as the server sent it
		Restart();
		Input.PressKey(KeyCode.Escape);
		RunUntil(() => Popup<QuitGamePopupp>() != null, 1f);
		var quit = Popup<QuitGamePopupp>();
		// With the switch set, quitting shows the loading object and goes to the Hall scene
		// instead of quitting.
		quit.QuitGame();
		Run(0.5f);
		Assert.True(quit.loadingObj.activeSelf);
		RunUntil(() => EngineHost.LoadedScene == "Hall", 5f);
		Assert.False(EngineHost.QuitRequested);

		// back from the hall 20 s later: the boost counts down and a red box comes 20 s on
		EngineHost.Run(20f);
		// Back on the board after 20 s in the hall.
		Load("EleganCarGame");
		Run(0.5f);
		int cars = Parking.Count(c => c != 0);
		P.ownDiamondNum = 3;
		Front.OnClickDouble();
		Run(0.5f);
		Popup<DoubleProducePopup>().OnClickAccecalate();
		Run(1.1f);
		// 1.1 s after buying, one of the 100 seconds has counted down.
		Assert.Equal(99, P.leftPlusCoinsSeconds);
		Run(19f);
		// The red box arrives 0.5 + 0.5 + 1.1 + 19 = 21.1 s after the return, one more car than
		// before.
		Assert.Equal(cars + 1, Parking.Count(c => c != 0));
	}

	[Fact]
	public void E21_FirstRunShowsTheVideoTutorialThenTheBoardTutorialLeadsToTheFirstMerge()
	{
		Load("EleganCarGame");
		// With no save, the first run shows the video tutorial, whose button is enabled within 4
		// s.
		RunUntil(() => Popup<ToturialPopup>() != null, 1f);
		var video = Popup<ToturialPopup>();
		RunUntil(() => video.mButton.enabled, 4f);
		video.StartGame();
		Run(0.1f);
		Assert.True(P.hasShowLevelToturial);
		Assert.True(Popup<InGameScreen>() != null && Front == null); // the drift level's screen, the board hidden
		// The next run starts the board tutorial: buy, then drag slot 1 onto slot 0 for the first
		// merge.
		Restart();
		var f = Front;
		Assert.True(f.Toturial1.activeSelf);
		Assert.Equal("Click to Buy Cars", f.totuial1Text.text);
		f.OnClickBuy();
		Assert.True(!f.Toturial1.activeSelf && f.Toturial2.activeSelf);
		Drag(1, 0);
		RunUntil(() => P.hasFinishedToturial, 1f);
		// After the merge the not-enough-coins hint shows; tapping double hides it and sets
		// hasCoinToturial.
		Assert.True(!f.Toturial2.activeSelf && f.toturialNotEnoughCoins.activeSelf);
		f.OnClickDouble();
		Assert.False(f.toturialNotEnoughCoins.activeSelf);
		Assert.True(P.hasCoinToturial);
	}

	[Fact]
	public void E22_TipsFadeOutOneAtATimeAndBonusEffectsFlyToTheCounters()
	{
		Board();
		int stale = 0;
		GEventsManager.Instance.OnShowBonusEvent.OnCallBackEventInt += n => stale++; // a listener of this board scene
		Load("Hall"); // to the hub and back: the board scene is destroyed and made anew
		Load("EleganCarGame");
		Run(0.5f);
		ScreenManager.Instance.ShowTips("first");
		ScreenManager.Instance.ShowTips("second");
		// The second tip waits while the first shows.
		Assert.Equal("first", Tip);
		Run(1.5f);
		// 1.5 s in, the first tip is partly faded; by 2.1 s no tip shows.
		Assert.InRange(ScreenManager.Instance.tipsObj.tips.color.a, 0.1f, 0.9f);
		Run(0.6f);
		Assert.Null(Tip);
		// A bonus event of 3 starts both fly-in effects; by 0.7 s the diamond has arrived and by 1
		// s both are hidden.
		G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnShowBonusEventName, 3);
		Run(0.2f);
		var f = Front;
		Assert.True(f.diamondsAnimation.activeSelf && f.coinsAnimation.activeSelf);
		Run(0.5f);
		Assert.False(f.diamondsAnimation.transform.GetChild(0).gameObject.activeSelf); // arrived
		Run(0.3f);
		Assert.False(f.diamondsAnimation.activeSelf || f.coinsAnimation.activeSelf);
		// The listener added before the reload must not have been called.
		Assert.Equal(0, stale);
	}

	[Fact]
	public void E23_ARewardedAdPaysOnlyWhenFinished()
	{
		Board(p => Park(p, 3, 3, 3, 0, 0));
		Drag(0, 1);
		RunUntil(() => Popup<NewCarCelebrationPopup>() != null, 2f);
		var popup = Popup<NewCarCelebrationPopup>();
		// The finally block puts ShowAdvertRet back to 3, the value that pays, even when an assert
		// fails.
		try
		{
			// Return codes 2 and 6 give the cancel and error tips, pay nothing and leave the popup
			// open.
			foreach (var (ret, tip) in new[] { (2, "video was canceled"), (6, "video errors") })
			{
				Platform.ShowAdvertRet = ret;
				popup.OnClickFreeGet();
				RunUntil(() => Tip == tip, 1f);
				Assert.Equal(0, P.ownDiamondNum);
				Assert.True(popup.gameObject.activeSelf);
				Run(2f); // the tip fades out
				Thread.Sleep(1000); // taps a second apart
			}
			Platform.ShowAdvertRet = 3;
			int n = Platform.Log.Count;
			popup.OnClickFreeGet();
			RunUntil(() => P.ownDiamondNum == 3, 1f);
			var ads = Platform.Log.Skip(n).Where(l => l.Contains("Advert")).ToList();
			// A paid view makes exactly two platform ad calls: create, then show.
			Assert.Equal(2, ads.Count);
			Assert.True(ads[0].StartsWith("action action_CreateAdvert") && ads[1].StartsWith("action action_ShowAdvert") && ads[1].Contains("800004"));
		}
		finally { Platform.ShowAdvertRet = 3; }
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void GiftCarsStillWaitingAtAStartTakeTheFreePlaces()
	{
		// Three lucky cars wait at the start with two free places: each free place gets one and
		// one car keeps waiting.
		Board(p => { Park(p, 6, 6, 0, 6, 0); p.luckyCars = 3; });
		Assert.Equal(4, Front.mGrid.childCount);
		Assert.Equal(new[] { 6, 3, 6, 3 }, Parking); // lucky cars: gift level + 1
		Assert.Equal(1, P.luckyCars);
		RunUntil(() => Slot(3).Level == 3, 3f);
	}

	[Fact]
	public void Save_KeepsHugeCoinsAndTheBoardAcrossRuns()
	{
		// 1902000000 * 1000000 is about 1.9e15, far beyond an int, and shows as 1.90aa.
		var coins = new BigInt(1902000000) * 1000000f;
		Board(p => { Park(p, 7, 7, 0, 3, 0); p.mOwnCoins = coins; p.ownDiamondNum = 9; });
		// Idle income during the run may add a little, so up to 10000 coins above is allowed.
		Assert.True(P.mOwnCoins >= coins && P.mOwnCoins < coins + new BigInt(10000));
		Assert.Equal(new[] { 7, 0, 3, 0 }, Parking);
		Assert.Equal(new[] { "1.90aa", "9", "7" }, new[] { Front.coinsNum.text, Front.diamondsNum.text, Slot(0).mLevelText.text });
	}

	[Fact]
	public void QuitGame_SavesTheLeaveTimeSoTheNextRunPaysNoOfflineCoins()
	{
		Board();
		P.lastLeftTime -= 3000; // stamped when a long session began, saved with every coin since
		PlayerInfoManager.Instance.SaveData();
		Input.PressKey(KeyCode.Escape);
		RunUntil(() => Popup<QuitGamePopupp>() != null, 1f);
		Popup<QuitGamePopupp>().QuitGame();
		Restart();
		// QuitGame saves a new leave time, so the next run finds 0 to 2 s away and no offline
		// popup despite the 3000 s.
		Assert.Null(Popup<OfflinePopup>());
		Assert.InRange(TimeManager.Instance.LeaveTotalTime(), 0, 2);
	}

	[Fact]
	public void X5Boost_CountsDownAgainAfterARestart()
	{
		// Two seconds of X5 left: 3.5 s later the boost is over, plusTimes is back to 1 and the
		// timer is hidden.
		Board(p => { p.leftX5CoinsSeconds = 2; p.plusTimes = 5; });
		Assert.Equal("X5", Front.plusBonusNum.text);
		Run(3.5f);
		Assert.Equal(new[] { 0, 1 }, new[] { P.leftX5CoinsSeconds, P.plusTimes });
		Assert.False(Front.mDoubleTimeObj.activeSelf);
	}

	[Fact]
	public void ParkingLevelUp_GivesTheNewPlaceToAWaitingGiftCar()
	{
		// XP 5 plus the merge reaches parking level 2: the merge frees slot 0 and a fifth place
		// appears.
		Board(p => { Park(p, 2, 1, 1, 2, 2); p.luckyCars = 3; p.XP = 5; });
		Drag(0, 1);
		RunUntil(() => P.parkingLevel == 2, 1f);
		Assert.Equal(5, ScreenDataManager.Instance.packingSquaresList.Count);
		Assert.Equal(new[] { 2, 2, 2, 2, 2 }, Parking); // the freed slot and the new place each took a gift car
		Assert.Equal(1, P.luckyCars);
		// The new fifth square gets its gift car, a level 2, within 2 s.
		RunUntil(() => Slot(4).Level == 2, 2f);
	}

}
