/*
 * Tests for the small helper components, each placed on its own object the way a scene would hold
 * it. Obj creates an inactive object, adds the components and fills their fields as the scene
 * builder does. The test then adjusts fields before activating it, so enable-time code sees those
 * values. The engine host is then stepped by single frames or by seconds of game time, and the
 * checks read transforms, texts, activity flags, the screen queue or captured console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELDENEX.ElegantCar;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>U8: each helper component on an object as a scene would hold it.</summary>
public class HelperComponentTests : SceneTest
{
	/// <summary>An inactive object holding the components, filled as the scene builder does; activated by the caller.</summary>
	static GameObject Obj(string name, params Type[] types)
	{
		var go = Scenes.Child(null, name);
		foreach (var t in types) Scenes.Fill(go.AddComponent(t));
		return go;
	}

	/// <summary>
	/// Maps Euler angles from 0..360 to -180..180 so a swing below zero can be measured: 350
	/// becomes -10.
	/// </summary>
	static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

	/// <summary>
	/// Captures everything the action writes to the console. The previous writer is restored in
	/// finally, even if the action throws.
	/// </summary>
	static string Logged(Action a)
	{
		var was = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { a(); } finally { Console.SetOut(was); }
		return w.ToString();
	}

	[Fact]
	public void U8_SpinnersTurnAndUIShakeSwingsBackAndForth()
	{
		var ccw = Obj("Ccw", typeof(RotateCtrl));
		var cw = Obj("Cw", typeof(RotateCtrl));
		cw.GetComponent<RotateCtrl>().isClockwise = true;
		var self = Obj("Self", typeof(RotateSelf));
		self.GetComponent<RotateSelf>().rotateSpeed = 2;
		var ui = Obj("UI", typeof(RotateUI));
		ui.GetComponent<RotateUI>().rotateSpeed = new Vector3(0, 0, 3);
		var wheel = Obj("Wheel", typeof(WheelsRotate));
		var shake = Obj("Shake", typeof(UIShake));
		foreach (var g in new[] { ccw, cw, self, ui, wheel, shake }) g.SetActive(true);
		float min = 0, max = 0;
		// Over 60 frames the spinners advance at a fixed step per frame, and the shake's lowest
		// and highest signed z angles are tracked.
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Frame();
			float z = Signed(shake.transform.eulerAngles.z);
			min = Math.Min(min, z);
			max = Math.Max(max, z);
		}
		// After 60 frames the counter-clockwise spinner is at 72 and the clockwise one at 288, the
		// same 72 degrees the other way. RotateSelf at speed 2 reaches 120, and RotateUI at 3
		// reaches 180.
		Assert.Equal(72f, ccw.transform.localEulerAngles.z, 0);
		Assert.Equal(288f, cw.transform.localEulerAngles.z, 0);
		Assert.Equal(120f, self.transform.localEulerAngles.y, 0);
		Assert.Equal(180f, ui.transform.localEulerAngles.z, 0);
		Assert.Equal(300f, wheel.transform.localEulerAngles.x, 0);
		// The shake swings to roughly 20 degrees either side of zero.
		Assert.InRange(min, -25f, -15f);
		Assert.InRange(max, 15f, 25f);
	}

	[Fact]
	public void U8_ShowHideBlinksAndPlaysItsSoundOnlyWithMusicOn()
	{
		var go = Obj("Blink", typeof(AudioSource), typeof(ShowHide));
		var sh = go.GetComponent<ShowHide>();
		sh.gapTime = 0.5f;
		go.GetComponent<AudioSource>().clip = new AudioClip();
		go.SetActive(true);
		// The sound starts as soon as the object is enabled.
		Assert.True(go.GetComponent<AudioSource>().isPlaying);
		// Every gapTime of 0.5 s, the two objects swap which one is shown.
		EngineHost.Run(0.5f);
		Assert.False(sh.Object.activeSelf);
		Assert.True(sh.Object2.activeSelf);
		EngineHost.Run(0.5f);
		Assert.True(sh.Object.activeSelf);
		Assert.False(sh.Object2.activeSelf);

		// With background music off, a newly enabled ShowHide stays silent.
		PrefsData.BgMusic = false;
		var quiet = Obj("Quiet", typeof(AudioSource), typeof(ShowHide));
		quiet.GetComponent<AudioSource>().clip = new AudioClip();
		quiet.SetActive(true);
		Assert.False(quiet.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void U8_SpriteAnimationCyclesItsFramesOnTheImage()
	{
		var go = Obj("Anim", typeof(Image));
		var anim = go.AddComponent<SpriteAnimation>();
		anim.ActionArray = new[] { new Sprite { name = "f0" }, new Sprite { name = "f1" }, new Sprite { name = "f2" } };
		go.SetActive(true);
		var image = go.GetComponent<Image>();
		var seen = new List<string> { image.overrideSprite.name };
		// Only changes of sprite are recorded, so the list shows the frame order wrapping from f2
		// back to f0.
		for (int i = 0; i < 40; i++) { EngineHost.Frame(); if (seen.Last() != image.overrideSprite.name) seen.Add(image.overrideSprite.name); }
		Assert.Equal(new[] { "f0", "f1", "f2", "f0", "f1" }, seen);
	}

	[Fact]
	public void U8_ButtonScalesOnPressAndRestoreStylesResetOnEnable()
	{
		var button = Obj("Button", typeof(UIButtonScale));
		// With tr cleared, the press scales the object's own transform to 0.9 on x and y.
		button.GetComponent<UIButtonScale>().tr = null;
		button.SetActive(true);
		button.SendMessage("OnMouseDown");
		Assert.Equal(new Vector3(0.9f, 0.9f, 1f), button.transform.localScale);
		button.SendMessage("OnMouseUp");
		Assert.Equal(Vector3.one, button.transform.localScale);

		var one = Obj("One", typeof(RestoreStyle));
		one.GetComponent<RestoreStyle>().restoreRotation = new Vector3(0, 0, 30);
		var two = Obj("Two", typeof(RestoreStyle2));
		var rs2 = two.GetComponent<RestoreStyle2>();
		var arm = Scenes.Child(two, "Arm").transform;
		rs2.restoreGoList = new[] { arm };
		rs2.restoreRotation = new[] { new Vector3(0, 45, 0) };
		rs2.restorePosition = new[] { new Vector3(1, 2, 3) };
		// Each object is moved away from its stored pose and then disabled and re-enabled, so its
		// enable handler puts the stored rotation and position back.
		foreach (var g in new[] { one, two })
		{
			g.SetActive(true);
			g.transform.localEulerAngles = new Vector3(0, 0, 90);
			arm.localPosition = Vector3.zero;
			g.SetActive(false);
			g.SetActive(true);
		}
		Assert.Equal(30f, one.transform.localEulerAngles.z, 3);
		Assert.Equal(45f, arm.localEulerAngles.y, 3);
		Assert.Equal(new Vector3(1, 2, 3), arm.localPosition);
	}

	[Fact]
	public void U8_TestVideoPlaysTheTutorialClipAfterHalfASecond()
	{
		var go = Obj("Video", typeof(VideoPlayer), typeof(TestVideo));
		go.SetActive(true);
		// Nothing plays at 0.4 s, and the clip is playing by 0.6 s.
		EngineHost.Run(0.4f);
		Assert.False(go.GetComponent<VideoPlayer>().isPlaying);
		EngineHost.Run(0.2f);
		Assert.Equal("Toturial", go.GetComponent<VideoPlayer>().clip.name);
		Assert.True(go.GetComponent<VideoPlayer>().isPlaying);
	}

	[Fact]
	public void U8_PopInScalesAndShakeBoxRisesThenRocks()
	{
		var pop = Obj("Pop", typeof(TweenScale));
		var ts = pop.GetComponent<TweenScale>();
		ts.mShowTime = ts.mShowSecondTime = 0.2f;
		ts.mMaxScale = Vector3.one * 1.2f;
		var popup = Obj("Popup", typeof(TweenPopupScale));
		var scroll = Scenes.Add<ScrollRect>(Scenes.Child(popup, "List"));
		scroll.gameObject.SetActive(true);
		var box = Obj("Box", typeof(ShakeBox));
		box.GetComponent<ShakeBox>().endValue = new Vector3(0, 0, 20);
		box.GetComponent<ShakeBox>().duration = 0.1f;
		foreach (var g in new[] { pop, popup, box }) g.SetActive(true);
		// The pop-in starts from zero scale, and the popup's scroll list stays disabled while it
		// tweens.
		Assert.Equal(Vector3.zero, pop.transform.localScale);
		Assert.False(scroll.enabled);
		EngineHost.Run(0.2f);
		Assert.Equal(1.2f, pop.transform.localScale.x, 3);
		// After 0.2 s the pop-in has reached its 1.2 peak and the box has risen to y 125.
		Assert.Equal(125f, box.transform.localPosition.y, 3);
		float maxZ = 0;
		// During the next 30 frames the box rocks to its end value of 20 degrees and settles back
		// to 0.
		for (int i = 0; i < 30; i++) { EngineHost.Frame(); maxZ = Math.Max(maxZ, Signed(box.transform.eulerAngles.z)); }
		Assert.Equal(Vector3.one, pop.transform.localScale);
		Assert.Equal(Vector3.one, popup.transform.localScale);
		Assert.True(scroll.enabled);
		Assert.Equal(20f, maxZ, 0);
		Assert.Equal(0f, Signed(box.transform.eulerAngles.z), 1);
		// Disabling the box puts it back at the origin.
		box.SetActive(false);
		Assert.Equal(Vector3.zero, box.transform.position);
	}

	[Fact]
	public void U8_MoveSelfDriftsHidesAfterTenSecondsAndOpensTheLuckyPopupOnClick()
	{
		// The screen manager is enabled first because the click on MoveSelf queues a popup on it.
		var sm = Obj("UIRoot", typeof(ScreenManager)).GetComponent<ScreenManager>();
		sm.gameObject.SetActive(true);
		var go = Obj("LuckyButton", typeof(MoveSelf));
		go.SetActive(true);
		Assert.False(ParkingLevelManager.Instance.canCountCombineTimes);
		EngineHost.Run(1f);
		// One second in, the button has drifted to x 180.
		Assert.Equal(180f, go.transform.localPosition.x, 0);
		EngineHost.Run(8.9f);
		// The button hides between 9.9 s and 10.1 s, and hiding sets canCountCombineTimes and
		// moves it back to the origin.
		Assert.True(go.activeSelf);
		EngineHost.Run(0.2f);
		Assert.False(go.activeSelf);
		Assert.True(ParkingLevelManager.Instance.canCountCombineTimes);
		Assert.Equal(Vector3.zero, go.transform.position);
		go.SetActive(true);
		EngineHost.Run(0.5f);
		// A click also hides and resets the button, and it queues LuckyPopup.
		go.GetComponent<MoveSelf>().OnClick();
		Assert.False(go.activeSelf);
		Assert.Equal(Vector3.zero, go.transform.position);
		Assert.Equal(new[] { Screens.LuckyPopup }, sm.waitQueuePopup);
	}

	[Fact]
	public void U8_BoostLabelsShowTheRunningBoostAndHideWhenItEnds()
	{
		Obj("TimeManager", typeof(TimeManager)).SetActive(true);
		var info = PlayerInfoManager.Instance.playerInfo;
		// 125 seconds left of the plus boost is shown as "02:05", two minutes and five seconds.
		info.leftPlusCoinsSeconds = 125;
		info.leftX5CoinsSeconds = 0;
		info.plusTimes = 2;
		var label = Obj("Left", typeof(Text), typeof(CountLeftTimeLabel));
		var plus = Obj("Plus", typeof(PlusCount));
		var pc = plus.GetComponent<PlusCount>();
		label.SetActive(true);
		plus.SetActive(true);
		EngineHost.Frame();
		Assert.Equal("02:05", label.GetComponent<Text>().text);
		Assert.Equal("X2", pc.plusNum.text);
		Assert.False(pc.mEffects.activeSelf);
		// Once the plus boost ends and an X5 boost runs, the time label hides, while the plus
		// display shows X5 with its effects.
		info.leftPlusCoinsSeconds = 0;
		info.leftX5CoinsSeconds = 30;
		info.plusTimes = 5;
		EngineHost.Frame();
		Assert.False(label.activeSelf);
		Assert.True(plus.activeSelf && pc.mEffects.activeSelf);
		Assert.Equal("X5", pc.plusNum.text);
		// With no boost left and plusTimes 1, the plus display and its effects both hide.
		info.leftX5CoinsSeconds = 0;
		info.plusTimes = 1;
		EngineHost.Frame();
		Assert.False(plus.activeSelf || pc.mEffects.activeSelf);
	}

	[Fact]
	public void U8_LanguageCtrlServesSpritesFromTheEnglishSet()
	{
		// The prefab is registered under this path so that Resources.Load returns a UIEnglish
		// object holding only the shop-title sprite.
		EngineHost.RegisterPrefab("LibTest/UIEnglish", () =>
		{
			var g = new GameObject("UIEnglish");
			g.AddComponent<UIImages>().spriteList.Add(new UIImages.SpriteData { nameType = UISpriteNameType.Shop_title, spriteData = new Sprite { name = "shop_title_eng" } });
			return g;
		});
		var go = Obj("Language", typeof(LanguageCtrl));
		go.GetComponent<LanguageCtrl>().UIEnglishPrefab = Resources.Load<GameObject>("LibTest/UIEnglish");
		go.SetActive(true);
		var image = Obj("Title", typeof(Image)).GetComponent<Image>();
		LanguageCtrl.instance.UIImages.GetSpriteByName(image, UISpriteNameType.Shop_title);
		Assert.Equal("shop_title_eng", image.sprite.name);
		// QuitGame_title is not in the list, so the image keeps the sprite it already had.
		LanguageCtrl.instance.UIImages.GetSpriteByName(image, UISpriteNameType.QuitGame_title);
		Assert.Equal("shop_title_eng", image.sprite.name);
		// The instantiated English set is kept inactive under the Language object.
		Assert.False(go.transform.Find("UIEnglish(Clone)").gameObject.activeSelf);
	}

	[Fact]
	public void U8_ResourceManagerLoadsClipsAndOutlivesSceneLoads()
	{
		var rm = ResourceManager.Instance;
		AudioClip clip = null;
		// The callback runs before LoadAsset returns, so clip is already set on the next line.
		rm.LoadAsset<AudioClip>("Sounds/click", c => clip = c);
		Assert.Equal("click", clip.name);
		// The manager survives a scene load and remains the same instance.
		Load("Hall");
		Assert.True(rm);
		Assert.Same(rm, ResourceManager.Instance);
		rm.Release("Sounds/click");
	}

	[Fact]
	public void U8_SimpleBarricadeSpawnsACopyUnderTheRoot()
	{
		var barricade = Obj("Barricade", typeof(SimpleBarricade));
		// The spawned copy takes unit scale and the given local position under the root, not the
		// source's scale of 3.
		barricade.transform.localScale = Vector3.one * 3;
		barricade.SetActive(true);
		var root = new GameObject("Obstacles");
		root.transform.position = new Vector3(10, 0, 0);
		barricade.GetComponent<SimpleBarricade>().Spawn(new Vector3(1, 2, 3), Quaternion.identity, root.transform);
		var copy = root.transform.GetChild(0);
		Assert.Equal(new Vector3(1, 2, 3), copy.localPosition);
		Assert.Equal(Vector3.one, copy.localScale);
		Assert.NotNull(copy.GetComponent<SimpleBarricade>());
	}

	[Fact]
	public void U8_ContextMenuToolsLogAndBuildRoadSections()
	{
		Obj("TimeManager", typeof(TimeManager)).SetActive(true);
		var tools = Obj("Tools", typeof(TestCar), typeof(TestPos), typeof(UITest), typeof(TestCamera));
		tools.SetActive(true);
		// TestCar logs the current Unix time in seconds, which is checked within five seconds of
		// now.
		long stamp = long.Parse(Logged(tools.GetComponent<TestCar>().Test).Trim());
		Assert.InRange(stamp, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5);
		Assert.Equal("79228162514264337593543950335", Logged(tools.GetComponent<TestPos>().Test).Trim());

		var cam = tools.GetComponent<TestCamera>();
		cam.section.AddComponent<GroundData>();
		cam.section.AddComponent<BoxCollider>();
		foreach (var p in new[] { cam.APre, cam.BPre, cam.GPre, cam.HPre }) p.AddComponent<SingleGround>().length = 10;
		// The string is split on '|' into two sections. In Section_1, H is placed at z 10, after
		// G's length of 10. This gives the section a length of 20 and a 12 by 2 by 20 collider
		// centred at half that length. The tool counts two sections in num.
		cam.secStr = "AB G|H";
		cam.Test1();
		var s0 = EngineHost.Find("Section_0");
		var s1 = EngineHost.Find("Section_1");
		Assert.Equal(new[] { "A_0", "B_1" }, s0.transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal(new[] { "G0", "H2" }, s1.transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal(10f, s1.transform.Find("H2").localPosition.z);
		Assert.Equal("Ground", s1.tag);
		Assert.Equal(20f, s1.GetComponent<GroundData>().sectionLength);
		Assert.Equal(new Vector3(12, 2, 20), s1.GetComponent<BoxCollider>().size);
		Assert.Equal(new Vector3(0, -1, 10), s1.GetComponent<BoxCollider>().center);
		Assert.Equal(2, cam.num);
	}
}
