// The merge board's scene "EleganCarGame" with its drift level, and their prefabs, as the editor's scene would hold them.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using MELDENEX.ElegantCar;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
	// ScreenManager's inspector paths and the host's own prefab paths.
	const string CarScreenPath = "UI/Screen/", CarPopupPath = "UI/Popup/", CarHost = "host/ElegantCar/";
	static bool carResetHooked;

	static partial void RegisterElegantCar()
	{
		EngineHost.RegisterScene("EleganCarGame", BuildElegantCar);
		// A fresh player is a fresh process: the board's lazy singletons and the event registry start empty.
		if (!carResetHooked) { carResetHooked = true; EngineHost.Resetting += ResetElegantCar; }
		foreach (CarType t in Enum.GetValues(typeof(CarType)))
			if (t != CarType.Null) EngineHost.RegisterPrefab(CarHost + "Cars/" + t, () => CarModelPrefab(t));
		EngineHost.RegisterPrefab(CarHost + "UIImages_english", () => UIImagesPrefab("english", "_eng"));
		EngineHost.RegisterPrefab(CarHost + "UIImages_chinese", () => UIImagesPrefab("chinese", ""));
		EngineHost.RegisterPrefab(CarHost + "PackingSquare", PackingSquarePrefab);
		EngineHost.RegisterPrefab(CarHost + "ShopItem", () => CarPrefab<ShopItem>("ShopItem"));
		EngineHost.RegisterPrefab(CarHost + "CarItem", () => CarPrefab<CarItem>("CarItem", c => c.lockIcon = Node(c.gameObject, "lockIcon", false)));
		EngineHost.RegisterPrefab(CarScreenPath + "FrontScreen", FrontScreenPrefab);
		CarScreen<NewCarCelebrationPopup>(c => c.mRotateSpeed = -3);
		CarScreen<ShopPopup>(c =>
		{
			c.mContent = Node(c.gameObject, "Content").AddComponent<RectTransform>();
			c.mShopItem = Resources.Load<GameObject>(CarHost + "ShopItem");
		});
		CarScreen<CarPopup>(CarPopupSet);
		CarScreen<RegisterPopup>(c =>
		{
			for (int d = 0; d < 7; d++) c.list.Add(Part<RegisterItem>(c.gameObject, "Day" + (d + 1), i => i.mDay = d));
		});
		CarScreen<DoubleProducePopup>();
		CarScreen<OfflinePopup>(c => c.mRotateSpeed = -3);
		CarScreen<NewParkingLevelPopup>();
		CarScreen<ToturialPopup>(c =>
		{
			c.mButton = Part<Image>(c.gameObject, "StartButton", i => i.enabled = false);
			c.mButton.gameObject.AddComponent<Button>().enabled = false;
			c.mButton.gameObject.AddComponent<Animator>().enabled = false;
			Node(c.gameObject, "Video").AddComponent<VideoPlayer>();
		});
		CarScreen<QuitGamePopupp>(c => c.loadingObj = Node(c.gameObject, "loadingObj", false), "QuitGamePopup");
		CarScreen<UpgradeCarPopup>();
		CarScreen<LuckyPopup>();
		CarScreen<MysteryBoxPopup>();
	}

	/// <summary>The scene: Game, TimeManager, CarsManager, the drift level's objects, LanguageCtrl and the UI Canvas with ScreenManager.</summary>
	static void BuildElegantCar()
	{
		var game = new GameObject("Game").AddComponent<Game>();
		new GameObject("TimeManager").AddComponent<TimeManager>();
		var cars = new GameObject("CarsManager").AddComponent<CarsManager>();
		foreach (CarType t in Enum.GetValues(typeof(CarType)))
			if (t != CarType.Null)
			{
				// The sprite list is read by position as well as by type (PackingSquare), so it runs in level order.
				cars.prefabList.Add(new CarObj { type = t, mCarObj = Resources.Load<GameObject>(CarHost + "Cars/" + t) });
				cars.mSpriteList.Add(new CarSprite { type = t, mCarSprite = new Sprite { name = t.ToString() }, mCarShadowSprite = new Sprite { name = t + "_shadow" } });
			}
		cars.car3DModelParent = Node(cars.gameObject, "ShowCar").transform;
		cars.car3DModelEffects = Node(cars.gameObject, "ShowCarEffects", false);
		game.car = BuildDrift();
		var lang = new GameObject("LanguageCtrl").AddComponent<LanguageCtrl>();
		lang.UIEnglishPrefab = Resources.Load<GameObject>(CarHost + "UIImages_english");
		lang.UIChinesePrefab = Resources.Load<GameObject>(CarHost + "UIImages_chinese");
		var canvas = new GameObject("Canvas");
		var screens = canvas.AddComponent<ScreenManager>();
		screens.mUIParent = canvas.transform;
		screens.mScreenPath = CarScreenPath;
		screens.mPopupPath = CarPopupPath;
		screens.tipsObj = Part<Tips>(canvas, "Tips", t => { t.textColor = Color.white; t.bgColor = new Color(0, 0, 0, 0.6f); }, false);
	}

	// ==== Drift level (E17, E18, E21): MainCar on "Car" with its Rigidbody child (CarCollision) and the camera (CameraFlow),
	// the road (CarSceneManager, Sections with their prefabs) and the InGameScreen prefab. ====
	static MainCar BuildDrift()
	{
		EngineHost.RegisterPrefab(CarHost + "Trail", () => new GameObject("Trail", typeof(TrailRenderer)));
		// Sections' ids 1..3 (CarConfig.xml): a road, the road with the level-1 hints around its two corners, a long road.
		// Laid turned, the section's local x runs along world -z: hint 0 lies over the straight before the first corner,
		// 3 after the right turn, 1 before the second corner, 2 on the next straight after the left turn.
		EngineHost.RegisterPrefab(CarHost + "Straight", () => Section("Straight", 30));
		EngineHost.RegisterPrefab(CarHost + "Turned", () => Section("Turned", 30, (0, 17, 6, 2, 12), (3, 0, 16, 12, 2), (1, 0, 19, 12, 2), (2, -10, 36, 2, 12)));
		EngineHost.RegisterPrefab(CarHost + "Long", () => Section("Long", 45));
		// The end square, 25 by 25 from its near edge, where CarSceneManager places it.
		EngineHost.RegisterPrefab(CarHost + "Terminal", () => Ground("Terminal", 25, 25));
		CarScreen<InGameScreen>(InGameSet, null, CarScreenPath);
		var car = new GameObject("Car").AddComponent<MainCar>();
		var body = Node(car.gameObject, "Rigidbody");
		car.rigidbody = body.AddComponent<Rigidbody>();
		car.rigidbody.isKinematic = true;
		// The plain physics has no resting contact: the body keeps the road by overlap, not by falling onto it.
		car.rigidbody.useGravity = false;
		body.AddComponent<BoxCollider>();
		body.AddComponent<CarCollision>();
		car.parent = body.transform;
		car.trail = Resources.Load<GameObject>(CarHost + "Trail");
		car.mCamera = new GameObject("Main Camera", typeof(Camera)).AddComponent<CameraFlow>();
		car.mCamera.transform.position = new Vector3(0, 10, -6);
		Fill(car);
		var sections = new GameObject("Sections").AddComponent<Sections>();
		foreach (var n in new[] { "Straight", "Turned", "Long" }) sections.sectionsList.Add(Resources.Load<GameObject>(CarHost + n));
		var road = new GameObject("CarSceneManager").AddComponent<CarSceneManager>();
		road.sectionManager = sections;
		road.groundTextureList = Enumerable.Range(1, 3).Select(i => (Texture)new Texture2D { name = "ground" + i }).ToList();
		road.terminal = Resources.Load<GameObject>(CarHost + "Terminal");
		Fill(road);
		return car;
	}

	/// <summary>Ground as TestCamera lays a section out: tagged "Ground", one box 2 deep, running +z from the origin.</summary>
	static GameObject Ground(string name, float length, float width)
	{
		var g = new GameObject(name) { tag = "Ground" };
		var box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(width, 2, length);
		box.center = new Vector3(0, -1, length / 2);
		return g;
	}

	/// <summary>A road section 12 wide with its GroundData; hints are ToturialCollider triggers (index, local x, z, size x, z).</summary>
	static GameObject Section(string name, float length, params (int i, float x, float z, float sx, float sz)[] hints)
	{
		var g = Ground(name, length, 12);
		var s = g.AddComponent<GroundData>();
		s.sectionLength = length; s.sectionWidth = 12;
		foreach (var h in hints)
		{
			var t = Part<ToturialCollider>(g, "Toturial" + h.i, c => { c.mIndex = h.i; c.transform.localPosition = new Vector3(h.x, 0, h.z); });
			var b = t.gameObject.AddComponent<BoxCollider>();
			b.isTrigger = true;
			b.size = new Vector3(h.sx, 2, h.sz);
		}
		return g;
	}

	/// <summary>The race screen: the play panel (countdown, progress, turn hints) and the revive, win and fail panels with their parts.</summary>
	static void InGameSet(InGameScreen g)
	{
		var go = g.gameObject;
		g.PlayPanel = Node(go, "PlayPanel");
		g.mCountNum = Part<Text>(g.PlayPanel, "mCountNum");
		g.mProgressNum = Part<Text>(g.PlayPanel, "mProgressNum");
		g.mTurnLeftLabel = Node(g.PlayPanel, "mTurnLeftLabel", false);
		g.trunLeft_Sprite = Part<Image>(g.mTurnLeftLabel, "trunLeft_Sprite");
		g.mTurnRightLabel = Node(g.PlayPanel, "mTurnRightLabel", false);
		g.turnRight_Sprite = Part<Image>(g.mTurnRightLabel, "turnRight_Sprite");
		g.Revive = Node(go, "Revive", false);
		g.mCountSeconds = Part<Image>(g.Revive, "mCountSeconds");
		g.reviveCountText = Part<Text>(g.Revive, "reviveCountText");
		g.receive_Sprite = Part<Image>(g.Revive, "receive_Sprite");
		g.backHall_Sprite = Part<Image>(g.Revive, "backHall_Sprite");
		g.SuccessPanel = Node(go, "SuccessPanel", false);
		g.successTitle_Sprite = Part<Image>(g.SuccessPanel, "successTitle_Sprite");
		g.passRecive_Sprite = Part<Image>(g.SuccessPanel, "passRecive_Sprite");
		g.threeRecive_Sprite = Part<Image>(g.SuccessPanel, "threeRecive_Sprite");
		g.desWinText = Part<Text>(g.SuccessPanel, "desWinText");
		g.mBonusNum = Part<Text>(g.SuccessPanel, "mBonusNum");
		g.FailedPanel = Node(go, "FailedPanel", false);
		g.failTitle_Sprite = Part<Image>(g.FailedPanel, "failTitle_Sprite");
		g.faliBack_Sprite = Part<Image>(g.FailedPanel, "faliBack_Sprite");
		g.desText = Part<Text>(g.FailedPanel, "desText");
		g.mPassEffects = Node(go, "mPassEffects", false);
	}

	static GameObject FrontScreenPrefab()
	{
		var go = new GameObject("FrontScreen");
		var f = go.AddComponent<FrontScreen>();
		f.mParkingSquarePrefab = Resources.Load<GameObject>(CarHost + "PackingSquare");
		f.mGrid = Node(go, "Grid").transform;
		f.garbageBox = Node(go, "garbageBox");
		f.sellText = Part<Text>(go, "sellText", null, false);
		// The boost panel: PlusCount hides it when the boosts run out, ShowCountLabels shows it again.
		f.mDoubleTimeObj = Node(go, "mDoubleTimeObj", false);
		f.doubleTimeLeft = Part<CountLeftTimeLabel>(f.mDoubleTimeObj, "doubleTimeLeft").GetComponent<Text>();
		f.plusBonus = Part<Text>(f.mDoubleTimeObj, "plusBonus");
		f.plusBonusNum = Part<Text>(f.mDoubleTimeObj, "plusBonusNum");
		var boost = f.mDoubleTimeObj.AddComponent<PlusCount>();
		boost.plusNum = f.plusBonusNum;
		Fill(boost);
		f.mLuckyBox = Part<MoveSelf>(go, "mLuckyBox", null, false).gameObject;
		f.Toturial1 = Node(go, "Toturial1", false);
		f.totuial1Text = Part<Text>(f.Toturial1, "totuial1Text");
		f.Toturial2 = Node(go, "Toturial2", false);
		f.totuial2Text = Part<Text>(f.Toturial2, "totuial2Text");
		f.toturialNotEnoughCoins = Node(go, "toturialNotEnoughCoins", false);
		f.totuial3Text = Part<Text>(f.toturialNotEnoughCoins, "totuial3Text");
		f.settingPopup = Node(go, "settingPopup", false);
		f.mMore = Node(f.settingPopup, "mMore").transform;
		f.soundOn = Node(f.mMore.gameObject, "soundOn");
		f.soundOff = Node(f.mMore.gameObject, "soundOff");
		// The bonus effects fly their icons to the counters they fill.
		f.coinsNum = Part<Text>(go, "coinsNum");
		f.diamondsNum = Part<Text>(go, "diamondsNum");
		f.diamondsAnimation = Part<DiamondAnimations>(go, "diamondsAnimation", a => CarIcons(a, f.diamondsNum.transform), false).gameObject;
		f.coinsAnimation = Part<DiamondAnimations>(go, "coinsAnimation", a => CarIcons(a, f.coinsNum.transform), false).gameObject;
		Fill(f);
		return go;
	}

	static void CarIcons(DiamondAnimations a, Transform target)
	{
		a.target = target;
		for (int i = 1; i <= 3; i++) Node(a.gameObject, "icon" + i);
	}

	static GameObject PackingSquarePrefab()
	{
		var go = new GameObject("PackingSquare");
		go.AddComponent<RectTransform>();
		var p = go.AddComponent<PackingSquare>();
		p.mCarImage = Part<Image>(go, "Car", null, false);
		p.mCarImage.gameObject.AddComponent<DragMe>();
		p.mHighLight = Part<Image>(go, "mHighLight", i => i.enabled = false);
		p.mProduceText = Part<Text>(go, "mProduceText", t => t.enabled = false);
		p.animation = Part<SkeletonAnimation>(go, "Box", null, false);
		p.mLevelIcon = Node(go, "mLevelIcon", false);
		p.mLevelText = Part<Text>(p.mLevelIcon, "mLevelText");
		p.mMysteryBox = Node(go, "mMysteryBox", false);
		return go;
	}

	static void CarPopupSet(CarPopup c)
	{
		var scroll = Part<BallScreenScrollRect>(c.gameObject, "ScrollView", s =>
		{
			s.vertical = false;
			s.content = Node(s.gameObject, "Content").AddComponent<RectTransform>();
			s.content.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = 300; // the cars sit 300 apart
		});
		c.content = scroll.content;
		c.mScrollRect = scroll;
		c.mCarItem = Resources.Load<GameObject>(CarHost + "CarItem");
	}

	static GameObject CarModelPrefab(CarType t)
	{
		var go = new GameObject(t.ToString());
		var body = Node(go, "Body");
		body.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = t.ToString() };
		body.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = t.ToString() } };
		// MainCar puts a trail at the children named ..03 and ..04 (the rear wheels).
		for (int i = 1; i <= 4; i++) Node(go, "Wheel0" + i);
		return go;
	}

	/// <summary>UIImages with one sprite per UISpriteNameType member, named as the language's art is.</summary>
	static GameObject UIImagesPrefab(string language, string suffix)
	{
		var go = new GameObject("UIImages_" + language);
		var images = go.AddComponent<UIImages>();
		images.language = language;
		foreach (UISpriteNameType n in Enum.GetValues(typeof(UISpriteNameType)))
			images.spriteList.Add(new UIImages.SpriteData { nameType = n, spriteData = new Sprite { name = n + suffix } });
		return go;
	}

	// ---- small builders ----

	/// <summary>Registers a screen or popup prefab under ScreenManager's path: its BaseScreen, the fields set by hand, the rest filled.</summary>
	static void CarScreen<T>(Action<T> set = null, string name = null, string path = CarPopupPath) where T : BaseScreen
	{
		name = name ?? typeof(T).Name;
		EngineHost.RegisterPrefab(path + name, () => CarPrefab(name, set));
	}

	static GameObject CarPrefab<T>(string name, Action<T> set = null) where T : Component
	{
		var c = new GameObject(name).AddComponent<T>();
		set?.Invoke(c);
		Fill(c);
		return c.gameObject;
	}

	static void ResetElegantCar()
	{
		var flags = BindingFlags.Static | BindingFlags.NonPublic;
		foreach (var t in typeof(Game).Assembly.GetTypes().Where(t => t.Namespace == typeof(Game).Namespace))
			t.GetField("_instance", flags)?.SetValue(null, null);
		typeof(LanguageCtrl).GetField("s_Instance", flags).SetValue(null, null);
		((IDictionary)typeof(G_Engine.G_EventHandler).GetField("m_EventHandlerDict", flags).GetValue(null)).Clear();
	}
}
