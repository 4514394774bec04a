// The street-parking game's scene "ParkingGame" and its prefabs, as the editor's scene would hold them.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Prefix for every Parking prefab that RegisterParking registers; PPrefab loads them back by
	/// the same name, so a renamed registration must keep this prefix.
	/// </summary>
	const string PP = "host/Parking/";
	/// <summary>
	/// Each name registers a city prefab built by PCity, and BuildParking loads the same five names
	/// one by one into TrackManager's city fields, so a new city needs both an entry here and a
	/// field there.
	/// </summary>
	static readonly string[] parkingCities = { "NewYork", "Japan", "ShenZhen", "ShangHai", "BeiJing" };

	static partial void RegisterParking()
	{
		EngineHost.RegisterScene("ParkingGame", BuildParking);
		// The foreach variable is fresh on each pass, so each lambda builds its own city.
		foreach (var c in parkingCities) EngineHost.RegisterPrefab(PP + c, () => PCity(c));
		// A null parent makes Zebra a root object with nothing on it.
		EngineHost.RegisterPrefab(PP + "Zebra", () => Node(null, "Zebra"));
		// Parked cars and street furniture: the kind (ObstacleCollider type) picks the tip; "rotation_" ones face the street.
		EngineHost.RegisterPrefab(PP + "ParkedCar", () => PObstacle("ParkedCar", 1));
		// The number given to PObstacle becomes the ObstacleCollider type; only 7, NoParking, gets
		// a trigger box and only 5, Cone, gets a rigidbody.
		EngineHost.RegisterPrefab(PP + "rotation_Van", () => PObstacle("rotation_Van", 2));
		EngineHost.RegisterPrefab(PP + "Hydrant", () => PObstacle("Hydrant", 3));
		EngineHost.RegisterPrefab(PP + "Truck", () => PObstacle("Truck", 4));
		EngineHost.RegisterPrefab(PP + "Cone", () => PObstacle("Cone", 5));
		EngineHost.RegisterPrefab(PP + "NoParking", () => PObstacle("NoParking", 7));
		// The loop variable is copied into i because a for variable is shared by every pass:
		// without the copy each lambda would read 20 when it runs. Ids 1..19 match the slots
		// BuildParking fills in CarControl.npcCars.
		for (int id = 1; id <= 19; id++) { int i = id; EngineHost.RegisterPrefab(PP + "NpcCar" + i, () => PNpcCar(i)); }
		EngineHost.RegisterPrefab(PP + "LotteryCar", () =>
		{
			var car = Part<LotteryItemCtrl>(null, "LotteryCar").gameObject;
			// The lottery car moves under its own rigidbody with gravity off, and its box is
			// solid, so it stops at the lottery wall.
			car.AddComponent<Rigidbody>().useGravity = false;
			PBox(car, new Vector3(150, 60, 50));
			return car;
		});
		// The newSprite child is passed false, as the garage slots' hidden frames are.
		EngineHost.RegisterPrefab(PP + "CarItem", () => Part<CarItemCtrl>(null, "CarItem", c => c.newSprite = Part<tk2dSprite>(c.gameObject, "newSprite", null, false)).gameObject);
		EngineHost.RegisterPrefab(PP + "ShopItem", () => Part<ShopItemCtrl>(null, "ShopItem").gameObject);
	}

	/// <summary>
	/// Resolves only names that RegisterParking registered under PP.
	/// </summary>
	static GameObject PPrefab(string name) => Resources.Load<GameObject>(PP + name);

	/// <summary>
	/// Five nodes named name plus 1..5 under parent, so "size" gives size1 to size5 at array
	/// indexes 0 to 4.
	/// </summary>
	static GameObject[] PPips(GameObject parent, string name) => Enumerable.Range(1, 5).Select(i => Node(parent, name + i)).ToArray();

	/// <summary>
	/// The collider is solid unless trigger is passed.
	/// </summary>
	static BoxCollider PBox(GameObject go, Vector3 size, bool trigger = false)
	{
		var b = go.AddComponent<BoxCollider>();
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	// ---- prefabs ----

	/// <summary>A 270-long street block: bays of parkingnum on each side at x = ±25, their white lines, two empty-bay markers.</summary>
	static GameObject PCity(string name)
	{
		var seg = Node(null, name);
		var t = seg.AddComponent<TrackSegment>();
		t.zebraPrefab = PPrefab("Zebra");
		t.obsList = new[] { "ParkedCar", "rotation_Van", "Hydrant", "Truck", "Cone", "NoParking" }.Select(PPrefab).ToArray();
		// The white lines and obstacle rows of each side share one x: the left side at +25, the
		// right at -25.
		t.whiteLeft = Node(seg, "whiteLeft", true, 25).transform;
		t.whiteRight = Node(seg, "whiteRight", true, -25).transform;
		t.obsLeft = Node(seg, "obsLeft", true, 25).transform;
		t.obsRight = Node(seg, "obsRight", true, -25).transform;
		// Each empty bay carries the level-1 guide's trigger across the street, a little before the bay.
		t.airCarObj = Enumerable.Range(0, 2).Select(i =>
		{
			// Two bay markers, airCarObj0 and airCarObj1, made with false like the other hidden
			// parts.
			var bay = Node(seg, "airCarObj" + i, false);
			// The guide is ObstacleCollider type 9 at local z -41, 41 before the bay, with a 12 by
			// 20 by 2 trigger box.
			PBox(Part<ObstacleCollider>(bay, "guide", o => { o.colliderType = 9; o.transform.localPosition = new Vector3(0, 0, -41); }).gameObject,
				new Vector3(12, 20, 2), true);
			return bay;
		}).ToArray();
		// Runs after the hand-set fields so that Fill only supplies what is still unset.
		Fill(t);
		return seg;
	}

	/// <summary>An obstacle 12 wide and 20 long; ControlObsScale gives it its height. Boxes are tall: with no ground in the plain
	/// physics a car under gravity sinks slowly and must still meet them.</summary>
	static GameObject PObstacle(string name, int type)
	{
		var go = Part<ObstacleCollider>(null, name, o => o.colliderType = type).gameObject;
		go.AddComponent<ControlObsScale>();
		// The box is 12 wide (x), 20 tall and 20 long (z); only type 7 is a trigger, so a car
		// meets NoParking without being stopped by it.
		PBox(go, new Vector3(12, 20, 20), type == 7);
		// Only the Cone gets a rigidbody, with gravity off.
		if (type == 5) go.AddComponent<Rigidbody>().useGravity = false;
		return go;
	}

	/// <summary>A car that drives in (gravity on once it is down): the rigidbody's drag stands for the road's grip; 30 long (its x), 12 wide.</summary>
	static GameObject PNpcCar(int id)
	{
		var car = Part<DriveCarCtrl>(null, "NpcCar" + id, d =>
		{
			// The smoke and whiteObj children are made with false, like the other parts hidden
			// until used.
			d.driveObj = Node(d.gameObject, "smoke", false);
			d.whiteObj = Part<SkeletonAnimation>(d.gameObject, "whiteObj", null, false);
		}).gameObject;
		var body = car.AddComponent<Rigidbody>();
		body.useGravity = false;
		// A drag of 9 makes the car lose speed quickly once nothing pushes it.
		body.drag = 9;
		// 200 tall so that a slowly sinking car still meets other boxes.
		PBox(car, new Vector3(30, 200, 12));
		return car;
	}

	// ---- the scene ----

	static void BuildParking()
	{
		// The background AudioSource gets a named clip.
		Part<SoundManager>(null, "SoundManager", s => s.AudioSrc_Bgm = Part<AudioSource>(s.gameObject, "AudioSrc_Bgm", a => a.clip = new AudioClip { name = "bgm" }));
		var track = Part<TrackManager>(null, "Track", t =>
		{
			t.newYorkCityPrefab = PPrefab("NewYork");
			t.japanCityPrefab = PPrefab("Japan");
			t.shenzhenPrefab = PPrefab("ShenZhen");
			t.shanghaiPrefab = PPrefab("ShangHai");
			t.beijingPrefab = PPrefab("BeiJing");
			// The parked car prefab also stands as the track's generic obstacle.
			t.obsPrefab = PPrefab("ParkedCar");
		});
		// Root that CarControl gets as stopSuccessCar.
		var parked = Node(null, "ParkedCars");
		var car = Part<CarControl>(null, "Car", c =>
		{
			// Slot 0 stays null so that the index equals the prefab id: npcCars[7] holds NpcCar7.
			c.npcCars = Enumerable.Range(0, 20).Select(i => i == 0 ? null : PPrefab("NpcCar" + i)).ToArray();
			// The car's carParent sits 250 behind it, with its Animator off.
			c.carParent = Node(c.gameObject, "carParent", true, 0, 0, -250);
			c.carParent.AddComponent<Animator>().enabled = false;
			c.stopSuccessCar = parked.transform;
			// The police car waits 350 ahead, made with false.
			c.policeCar = Node(c.gameObject, "policeCar", false, 0, 0, 350);
			// The camera rides 120 up and 400 behind the car and is tagged MainCamera so lookups
			// of the main camera find it.
			var cam = Node(c.gameObject, "Main Camera", true, 0, 120, -400);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			Part<GuideCtrl>(c.gameObject, "guideLines");
		});
		// Both links are set after Part returns, since car has no value inside the track's lambda.
		track.NPCCar = car;
		car.trackManager = track;

		// The UI tree sits 5000 up, away from the street and its camera.
		var ui = Node(null, "UI", true, 0, 5000);
		var uiCam = Node(ui, "UICamera").AddComponent<Camera>();
		uiCam.orthographic = true;
		// Size 640 shows 1280 units from top to bottom.
		uiCam.orthographicSize = 640;

		// Built before GameMain because GameMain's lambda reads selfAd.
		var selfAd = Part<SelfAdPanelCtrl>(ui, "SelfAdPanel", null, false);
		var main = Part<GameMainCtrl>(ui, "GameMain", m =>
		{
			m.adGamePanel = selfAd.gameObject;
			m.isLimitObj = Node(m.gameObject, "isLimitObj");
			m.stopCar = Part<tk2dTextMesh>(m.isLimitObj, "stopCar");
		});
		// stopNumText lies under an extra "limit" node.
		var scene = Part<GameSceneCtrl>(ui, "GameScene", g => g.stopNumText = Part<tk2dTextMesh>(Node(g.gameObject, "limit"), "stopNumText"), false);
		var success = Part<SuccessCtrl>(ui, "Success", s =>
		{
			s.isLimitObj = Node(s.gameObject, "isLimitObj");
			s.stopCar = Part<tk2dTextMesh>(s.isLimitObj, "stopCar");
			s.guoguanAnimatio = Part<SkeletonAnimation>(s.gameObject, "guoguanAnimatio", null, false);
		}, false);
		var fail = Part<FailPanelCtrl>(ui, "Fail", f =>
		{
			f.isLimitObj = Node(f.gameObject, "isLimitObj");
			f.stopCar = Part<tk2dTextMesh>(f.isLimitObj, "stopCar");
		}, false);
		var cont = Part<ContinueCtrl>(ui, "Continue", c => c.carNumLable = Part<tk2dTextMesh>(Node(c.gameObject, "carNum"), "carNumLable"), false);

		// Garage: four active-car slots (empty ones hide their frame) over the grid of spare cars.
		var pool = Part<CarPoolCtrl>(ui, "CarPool", p =>
		{
			p.carPrefab = PPrefab("CarItem");
			p.topObj = Node(p.gameObject, "topObj");
			// Four slots, slot0 to slot3, under topObj.
			p.itemsCtrl = Enumerable.Range(0, 4).Select(i => Part<CarPoolItemCtrl>(p.topObj, "slot" + i,
				s => s.carBg = Part<tk2dSprite>(s.gameObject, "carBg", null, false))).ToArray();
			p.carSelectCtrl = Part<CarSelectCtrl>(p.gameObject, "CarSelect", s => { s.sizeObjs = PPips(s.gameObject, "size"); s.speedObjs = PPips(s.gameObject, "speed"); }, false);
			p.guidePool = Part<GuideCarPool>(p.gameObject, "GuidePool", g =>
			{
				g.round1 = Node(g.gameObject, "round1", false); g.round1Fight = Node(g.round1, "hand");
				g.round2 = Node(g.gameObject, "round2", false); g.round2Fight = Node(g.round2, "hand");
				g.round3 = Node(g.gameObject, "round3", false); g.round3Fight = Node(g.round3, "hand");
				g.round4 = Node(g.gameObject, "round4", false); g.round4Fight = Node(g.round4, "hand");
				g.round5 = Node(g.gameObject, "round5", false); g.round5Fight = Node(g.round5, "hand");
			}, false);
		}, false);
		// Set here, not in the lambda, because pool has no value until Part returns; the same
		// holds for the slots' carSelectCtrl.
		pool.guidePool.carPoolSprite = pool;
		foreach (var s in pool.itemsCtrl) s.carSelectCtrl = pool.carSelectCtrl;

		var shop = Part<ShopPantlCtrl>(ui, "Shop", s =>
		{
			s.carCardItem = PPrefab("ShopItem");
			s.carItemSprite = Part<CardItemCtrl>(s.gameObject, "CardItem", c => { c.sizeObjs = PPips(c.gameObject, "size"); c.speedObjs = PPips(c.gameObject, "speed"); }, false);
			s.buyItemSprite = Part<BuyItemCtrl>(s.gameObject, "BuyItem", b =>
			{
				b.sizeObjs = PPips(b.gameObject, "size");
				b.speedObjs = PPips(b.gameObject, "speed");
				b.lingquObj = Node(b.gameObject, "lingquObj", false);
			}, false);
		}, false);
		// The card and buy panels both point back at the garage.
		shop.carItemSprite.carPoolCtrl = shop.buyItemSprite.carPoolCtrl = pool;
		var sale = Part<SalePanelCtrl>(ui, "Sale", s => { s.sizeObjs = PPips(s.gameObject, "size"); s.speedObjs = PPips(s.gameObject, "speed"); }, false);
		sale.carPoolCtrl = pool;
		sale.shopPantlCtrl = shop;
		var saleCar = Part<ShopSaleCarCtrl>(ui, "ShopSaleCar", null, false);
		saleCar.shopPantlCtrl = shop;

		// Lottery: two rows of cars slide down-right (rows 200 apart) until they hit the wall and come round again.
		var lottery = Part<LotteryCtrl>(ui, "Lottery", l =>
		{
			l.lotteryCarPrefab = PPrefab("LotteryCar");
			// The rows sit at y +100 and -100, 200 apart, each with a "cars" child as the parent
			// for its cars.
			l.upTransfrom = Node(Node(l.gameObject, "upRow", true, 0, 100), "cars").transform;
			l.donwTransfrom = Node(Node(l.gameObject, "downRow", true, 0, -100), "cars").transform;
			// A solid wall 700 to the right, 20 by 3000 by 100, that the lottery cars hit.
			PBox(Node(l.gameObject, "wall", true, 700), new Vector3(20, 3000, 100));
			l.winPanel = Part<WinPanelCtrl>(l.gameObject, "WinPanel", w => { w.sizeObjs = PPips(w.gameObject, "size"); w.speedObjs = PPips(w.gameObject, "speed"); }, false);
		}, false);
		// The win panel is linked after the lottery, the garage and the sale car all exist.
		var win = lottery.winPanel;
		win.carPoolCtrl = pool;
		win.lotteryPabel = lottery;
		win.shopSaleCarCtrl = saleCar;

		var config = Part<ConfigPanelCtrl>(ui, "Config", null, false);
		var guild = Part<GuildPanelCtrl>(ui, "Guild", g =>
		{
			g.guildPanel1 = Node(g.gameObject, "guildPanel1", false);
			g.anxiaSprite = Part<tk2dSprite>(g.guildPanel1, "anxiaSprite");
			g.guildPanel2 = Node(g.gameObject, "guildPanel2", false);
			g.fangkaiSprite = Part<tk2dSprite>(g.guildPanel2, "fangkaiSprite");
		});
		guild.gameMainCtrl = main;
		var tips = Part<TipsCtrl>(ui, "Tips", t =>
		{
			t.uiCamera = uiCam;
			t.spriteShow = Part<tk2dSprite>(t.gameObject, "spriteShow", null, false);
			t.winMoney = Part<tk2dTextMesh>(t.gameObject, "winMoney", null, false);
			t.prefectObj = Node(t.gameObject, "prefectObj", false);
			t.wanmeiSprite = Part<tk2dSprite>(t.prefectObj, "wanmeiSprite");
			t.prefabText = Part<tk2dTextMesh>(t.prefectObj, "prefabText");
		});
		var ads = Part<AdPanelCtrl>(ui, "AdPanel");
		Part<BackCtrl>(ui, "Back");

		// All cross links go last, once every panel exists.
		main.carPoolCtrl = pool; main.gameSceneCtl = scene; main.continueCtrl = cont; main.carControl = car;
		main.carTipsCtrl = tips; main.configPanelCtrl = config; main.guildPanelCtrl = guild;
		main.chocuhePanel = lottery; main.shopanel = shop; main.salePanel = sale;
		car.gameMianCtrl = main;
		scene.continueCtrl = cont; scene.successCtrl = success;
		success.lotteryCar = lottery;
		cont.failPanel = fail; cont.salePanelCtrl = sale;
		fail.salePanelCtrl = sale;
		ads.gameMainCtrl = main; ads.shopSpriteCtrl = shop; ads.continueCtrl = cont;
	}
}
