/*
 * Tests that drive the EleganCarGame scene through the engine host and check the drift race from
 * the player's side and the rules underneath it. Board saves a returning player on a chosen level
 * and reloads the scene so the front screen opens. Go starts the race, and Touch and
 * DriveTheCorners press and release the mouse once the car reaches set positions. Win then waits
 * for the success panel. The static accessors look up the singletons and screens again on each
 * use, so they follow every scene load, and Race is null whenever no InGameScreen exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using G_Engine;
using MELDENEX.ElegantCar;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The drift level of scene EleganCarGame as the host builds it: E17, E18, E21, then the rules they rest on.</summary>
public class DriftTests : SceneTest
{
	static PlayerData P => PlayerInfoManager.Instance.playerInfo;
	static MainCar Car => Game.Instance.car;
	static Vector3 Pos => Car.transform.position;
	static InGameScreen Race => Object.FindObjectOfType<InGameScreen>();
	static FrontScreen Front => Object.FindObjectOfType<FrontScreen>();
	/// <summary>
	/// Names of the level parent's children in order, so a rebuilt road can be compared section by
	/// section.
	/// </summary>
	static string[] Road => CarSceneManager.Instance.levelParent.Cast<Transform>().Select(t => t.name).ToArray();

	public DriftTests() { AdsListening(true); }

	/// <summary>A returning player on the given drift level: the first run makes the save, the next run opens the board.</summary>
	void Board(int level = 1)
	{
		Load("EleganCarGame");
		P.hasShowLevelToturial = P.hasFinishedToturial = true;
		P.gameLevel = level;
		PlayerInfoManager.Instance.SaveData();
		// The save was written before this point, so the second Load reads the chosen level and
		// the skipped-tutorial flags; ads listening is turned on again as the constructor did.
		Scenes.Start(Application.persistentDataPath);
		AdsListening(true);
		Load("EleganCarGame");
		EngineHost.Run(0.5f);
	}

	/// <summary>
	/// Three seconds covers the countdown: E17 shows the car still in Wait two seconds after the
	/// start.
	/// </summary>
	void Go() { Front.OnClickStartGame(); RunUntil(() => Car.CarState == CarState.Ingame, 3f); }

	/// <summary>The touch goes down or up once the condition holds.</summary>
	void Touch(bool down, Func<bool> when) { RunUntil(when, 5f); Input.SetMouse(down, Vector3.zero); }

	/// <summary>Levels 1 and 2 share their corners: right before z 30, left before x 24.</summary>
	void DriveTheCorners() { Touch(true, () => Pos.z >= 24); Touch(false, () => Pos.x >= 18); }

	void Win() { DriveTheCorners(); RunUntil(() => Race.SuccessPanel.activeSelf, 8f); }

	// ---- the jobs ----

	[Fact]
	public void E17_CountdownThenPressAndReleaseDriftTheCarToTheEnd_GetBonusPaysTwoAndBuildsTheNextLevel()
	{
		Board();
		Front.OnClickStartGame();
		// The countdown starts at "3" as soon as the game is started.
		Assert.Equal("3", Race.mCountNum.text);
		EngineHost.Run(2f);
		Assert.Equal(CarState.Wait, Car.CarState);
		RunUntil(() => Car.CarState == CarState.Ingame, 0.3f);
		Touch(true, () => Pos.z >= 24);
		// The drift is complete once all the speed has moved from z to x at 20.
		RunUntil(() => Car.speedZ.z == 0 && Car.speedX.x == 20, 2f);
		Assert.Equal(90f, Car.transform.eulerAngles.y, 1);
		float z = Pos.z, x = Pos.x;
		EngineHost.Run(0.2f);
		// With x speed 20, 0.2 s should add about 4 to x, so more than 3 while z stays fixed shows
		// the car moving along +x.
		Assert.True(Pos.z == z && Pos.x > x + 3, "drives along +x after the right drift");
		Touch(false, () => Pos.x >= 18);
		RunUntil(() => Car.speedX.x == 0 && Car.speedZ.z == 20, 2f);
		Assert.Equal(0f, Car.transform.eulerAngles.y, 1);
		Assert.InRange(Pos.x, 24.5f, 35.5f); // on the last straight
		RunUntil(() => Race.SuccessPanel.activeSelf, 5f);
		// Full progress and an X2 bonus; GetBonus then pays 2 diamonds, moves to level 2, returns
		// to the board with level 2's road and resets the car to (0,0,12).
		Assert.Equal(new[] { "100%", "X2" }, new[] { Race.mProgressNum.text, Race.mBonusNum.text });
		Race.GetBonus();
		Assert.Equal(2, P.ownDiamondNum);
		Assert.Equal(2, P.gameLevel);
		Assert.True(P.hasFinishedLevelToturial);
		Assert.True(Front != null && Race == null);
		Assert.Equal(new[] { "Straight", "Turned", "Long", "terminal" }, Road);
		Assert.Equal(new Vector3(0, 0, 12), Pos);
	}

	[Fact]
	public void E17_GetDoubleBonusPaysSixThroughTheOverUIAd()
	{
		Board(2);
		Go();
		Win();
		Thread.Sleep(1000); // the win panel's buttons take taps a second apart
		// Only log entries written after the tap are searched for the advert action.
		int n = Platform.Log.Count;
		Race.GetDoubleBonus();
		RunUntil(() => P.ownDiamondNum == 6, 1f);
		Assert.Contains(Platform.Log.Skip(n), l => l.StartsWith("action action_ShowAdvert") && l.Contains("800005"));
		Assert.Equal(3, P.gameLevel);
		Assert.Equal(new[] { "Straight", "Straight", "Straight", "Straight", "terminal" }, Road);
		Assert.NotNull(Front);
	}

	[Fact]
	public void E17_FallingOffPast40PercentOffersARevive_TheReviveAdPutsTheCarOnTheLastStraight()
	{
		Board();
		Go();
		Touch(true, () => Pos.z >= 24); // no left turn: off the road's end
		RunUntil(() => Race.Revive.activeSelf, 5f);
		Assert.Equal(CarState.Wait, Car.CarState);
		Assert.False(Race.FailedPanel.activeSelf);
		// The touch is released so that it does not carry into the revived run.
		Input.SetMouse(false, Vector3.zero);
		Thread.Sleep(1000);
		int n = Platform.Log.Count;
		Race.ClickRevive();
		// The game stays paused while the revive advert runs, which is why the loop below steps
		// frames and not game time.
		Assert.Equal(0f, Time.timeScale);
		for (int i = 0; i < 30 && !Race.mCountNum.enabled; i++) EngineHost.Frame(); // paused: frames, not game time
		Assert.Contains(Platform.Log.Skip(n), l => l.StartsWith("action action_ShowAdvert") && l.Contains("800006"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new Vector3(30, 0, 36), Pos); // 6 into the straight last driven onto, facing +z
		RunUntil(() => Car.CarState == CarState.Ingame, 3f);
		RunUntil(() => Race.SuccessPanel.activeSelf, 6f);
		Assert.Equal(1, Game.Instance.reviveTimes);
	}

	[Fact]
	public void E17_FallingOffBefore40PercentShowsTheFailedPanel_BackToMenuReturnsToTheBoard()
	{
		Board(5);
		Go();
		RunUntil(() => Race.FailedPanel.activeSelf, 5f); // no turn at the first corner of the long level
		Assert.False(Race.Revive.activeSelf);
		// The failed panel shows progress between 1 and 40 percent, below the revive threshold.
		Assert.InRange(int.Parse(Race.mProgressNum.text.TrimEnd('%')), 1, 40);
		Race.BackToMenu();
		EngineHost.Run(0.1f);
		Assert.True(Front != null && Race == null);
		// Back on the board the car is reset to its start in Wait, and the level is not advanced.
		Assert.Equal(new Vector3(0, 0, 12), Pos);
		Assert.Equal(CarState.Wait, Car.CarState);
		Assert.Equal(5, P.gameLevel);
	}

	[Fact]
	public void E18_TheLevelFieldLaysOutTheChosenLevelsSections()
	{
		Board();
		Front.levelInput.text = "4"; // 1|3|3|2|1-8, width 10
		Front.OnClickDistanceGame();
		Assert.Equal(4, P.gameLevel);
		var parts = CarSceneManager.Instance.levelParent.Cast<Transform>().ToArray();
		Assert.Equal(new[] { "Straight", "Long", "Long", "Turned", "Straight", "terminal" }, Road);
		// Section rotations alternate between 0 and 90 degrees wherever the road turns.
		Assert.Equal(new[] { 0f, 90, 0, 90, 0, 0 }, parts.Select(t => (float)Math.Round(t.localEulerAngles.y)));
		Assert.Equal(new Vector3(0, 0, 0), parts[0].localPosition);
		Assert.Equal(new Vector3(-5, 0, 35), parts[1].localPosition);
		Assert.Equal(new Vector3(45, 0, 30), parts[2].localPosition);
		Assert.Equal(new Vector3(40, 0, 80), parts[3].localPosition);
		Assert.Equal(new Vector3(74, 0, 105), parts[5].localPosition);
		// The last section comes from the width-8 entry and is scaled on x by 8/12.
		Assert.Equal(8 / 12f, parts[4].localScale.x);
		Assert.Equal((105f, 70f), (CarSceneManager.Instance.Length, CarSceneManager.Instance.Width));
	}

	[Fact]
	public void E21_TheFirstRunsLevel1ShowsTurnHintsAtItsCorners_Level2None()
	{
		Load("EleganCarGame");
		// A first run without Board shows the tutorial popup, and its button only takes a tap once
		// it is enabled.
		RunUntil(() => Object.FindObjectOfType<ToturialPopup>()?.mButton.enabled == true, 4f);
		Object.FindObjectOfType<ToturialPopup>().StartGame();
		RunUntil(() => Car.CarState == CarState.Ingame, 3f);
		var hints = new List<string>();
		// Records which turn labels are showing each time a tutorial collider fires, together with
		// that collider's index.
		void Watch(int i) => hints.Add((Race.mTurnRightLabel.activeSelf ? "R" : "") + (Race.mTurnLeftLabel.activeSelf ? "L" : "") + "@" + i);
		GEventsManager.Instance.OnToturialColliderEvent.OnCallBackEventInt += Watch;
		Assert.False(Race.mTurnRightLabel.activeSelf);
		RunUntil(() => Race.mTurnRightLabel.activeSelf, 1f); // before the first corner
		Assert.True(Pos.z < 24);
		Win();
		// Right hint at collider 0, cleared at 3, left hint at collider 1, cleared at 2.
		Assert.Equal(new[] { "R@0", "@3", "L@1", "@2" }, hints);
		Race.GetBonus();
		Go();
		Win();
		// The count stays at 4, so level 2 sends no further collider events to Watch.
		Assert.Equal(4, hints.Count);
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void LevelConfig_ReadsIdAndIdWidthEntries_UnknownLevelsTakeTheLast()
	{
		// An id-width entry such as "2-18" sets its own width, and the rest take the default of
		// 12; the "x" entry adds no section.
		var c = new LevelConfig("7", "12", "4", "1|2-18|x|3");
		Assert.Equal(new[] { 1, 2, 3 }, c.section);
		Assert.Equal(new[] { 12, 18, 12 }, c.sectionWidth);
		Load("EleganCarGame");
		var levels = LevelManager.Instance.levelConfigDic;
		Assert.Equal(Enumerable.Range(1, 5), levels.Keys.OrderBy(k => k));
		Assert.Equal(new[] { 10, 10, 10, 8 }, levels[3].sectionWidth);
		// Level 9 is not configured, so the selection falls back to the last level, 5.
		LevelManager.Instance.SelectedLevel = 9;
		Assert.Equal(5, LevelManager.Instance.currentSelectedConfig.levelId);
	}

	[Fact]
	public void PassGame_StaysOnTheLastLevelAndRebuildsIt()
	{
		Board(5);
		Game.Instance.PassGame();
		Assert.Equal(5, P.gameLevel);
		Assert.Equal(8, Road.Length);
		Assert.Equal((180f, 130f), (CarSceneManager.Instance.Length, CarSceneManager.Instance.Width));
	}

	[Fact]
	public void Die_OffersARevivePast40PercentForTwoDeaths_TheThirdFails()
	{
		Board();
		Go();
		// The run waits until progress has passed 40 percent, where a death offers a revive.
		RunUntil(() => Race.mProgressNum.text == "41%", 2f);
		var ends = new List<string>();
		GEventsManager.Instance.OnReviveEvent.OnCallBackEventVoid += () => ends.Add("revive");
		GEventsManager.Instance.OnFailedEvent.OnCallBackEventVoid += () => ends.Add("failed");
		// Three deaths in a row: the first two raise the revive event and the third raises the
		// failed event.
		for (int i = 0; i < 3; i++) Game.Instance.Die();
		Assert.Equal(new[] { "revive", "revive", "failed" }, ends);
		Assert.True(Race.FailedPanel.activeSelf);
	}
}
