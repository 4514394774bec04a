// The road-crossing game's scene "RoadGame" and its prefabs (11 roads, the pooled car, the tutorial, the shop item), as the editor would hold them.
using UnityEngine;
using RoadCar.Sprite;
using R = RoadCar.Sprite;

public static partial class Scenes
{
	// Lanes of the 11 road layouts as "roadIndex:offset" (0 up, 1 left, 2 right, 3 down; offset across the lane); T a train, F a fire truck.
	static readonly string[] roadLayouts = { "0:0 1:0", "0:0 2:0", "0:-100 3:100 1:0", "0:0 1:0 T", "0:-100 0:100 2:0", "0:0 1:-100 2:100 F",
		"3:0 1:0 T", "0:-100 3:100 1:-100 2:100", "0:0 2:-100 1:100", "0:-100 3:100 2:0 T", "0:0 1:0 F" };

	static partial void RegisterRoad()
	{
		EngineHost.RegisterScene("RoadGame", BuildRoadGame);
		// n copies i so each lambda builds its own road; Road0 to Road10 match roadLayouts'
		// indexes.
		for (int i = 0; i < roadLayouts.Length; i++) { int n = i; EngineHost.RegisterPrefab("host/Road/Road" + n, () => BuildRoad(n)); }
		EngineHost.RegisterPrefab("host/Road/CarModel", BuildRoadCar);
		EngineHost.RegisterPrefab("host/Road/NewPlayer", BuildNewPlayer);
		EngineHost.RegisterPrefab("host/Road/CarShopItem", () => {
			var item = new GameObject("CarShopItem").AddComponent<CarShopItem>();
			// 13 sprites named car_0 to car_12.
			item.carImages = new UnityEngine.Sprite[13];
			for (int i = 0; i < item.carImages.Length; i++) item.carImages[i] = new UnityEngine.Sprite { name = "car_" + i };
			Fill(item);
			return item.gameObject;
		});
		// Also runs its action and returns the same object, so the lambda returns the GameObject.
		EngineHost.RegisterPrefab("Common/LoadingGame", () => new GameObject("LoadingGame").Also(g => g.AddComponent<CommonLoading>()));
	}

	static void BuildRoadGame()
	{
		Add<R.SoundManager>(new GameObject("SoundManager")).AudioSrc_Bgm.clip = new AudioClip { name = "bgm" };
		var ads = new GameObject("AdManager").AddComponent<AdManagerCtrl>();
		var mainGo = new GameObject("GameMain");
		var ui = new GameObject("UI");
		var top = Add<TopControl>(Put(ui, "Top"));
		// The top bar's settings, help and quit panels start hidden.
		top.settingPanel.SetActive(false);
		top.helpObj.SetActive(false);
		top.quitObj.SetActive(false);
		var banner = Put(ui, "TopBanner");
		var progress = Add<GameMainProgressCtrl>(Child(ui, "Progress"));
		var start = Put(ui, "GameStartPanel").AddComponent<GameStartPanelCtrl>();
		var normal = Child(ui, "NormalStartPanel").AddComponent<NormalStartPanelCtrl>();
		var pool = Child(ui, "CarPoolPanel").AddComponent<CarPoolPanelCtrl>();
		var win = Child(ui, "WinPanel").AddComponent<R.WinPanelCtrl>();
		var fail = Child(ui, "FailPanel").AddComponent<R.FailPanelCtrl>();
		var cont = Add<ContinuePanelCtrl>(Child(ui, "ContinuePanel"));
		Put(ui, "Back").AddComponent<R.BackCtrl>();
		// One banner object serves both start panels.
		start.topBanerObj = normal.topObj = banner;
		start.topProgress = progress.gameObject;
		start.carPoolPanel = normal.carPoolPanelCtrl = pool;
		pool.normalStartPanelCtrl = win.normalStartCtrl = fail.normalStartCtrl = normal;
		pool.carItemPrefab = Resources.Load<GameObject>("host/Road/CarShopItem");
		// Fill runs after the hand links so that it only supplies the rest.
		foreach (Component c in new Component[] { start, normal, pool, win, fail }) Fill(c);
		ads.continueSprite = cont;
		ads.winCtrlSprite = win;
		ads.failCtrlSprite = fail;

		var main = mainGo.AddComponent<R.GameMainCtrl>();
		main.roadPrefabs = new GameObject[roadLayouts.Length];
		// roadPrefabs[i] holds the road built from roadLayouts[i].
		for (int i = 0; i < roadLayouts.Length; i++) main.roadPrefabs[i] = Resources.Load<GameObject>("host/Road/Road" + i);
		main.roadParent = Put(mainGo, "Road").transform;
		main.carPoolParent = Put(mainGo, "CarPool").transform;
		main.carPrefab = Resources.Load<GameObject>("host/Road/CarModel");
		main.NewPlayerObj = Resources.Load<GameObject>("host/Road/NewPlayer");
		main.winPanelSprite = win;
		main.failPanelSprite = fail;
		main.normanPanelSprite = normal;
		main.progressCtrl = progress;
		main.continueCtrl = cont;
		main.shakeOutInt = Child(mainGo, "ShakeFlash").Also(g => g.AddComponent<tk2dSprite>()).AddComponent<Ef_FadeInOut>();
	}

	/// <summary>A road: a spawner per lane (cars enter off screen), a pass line per lane past the crossing, the clear area, a train or a fire truck.</summary>
	static GameObject BuildRoad(int n)
	{
		var road = new GameObject("Road" + n).AddComponent<RoadCtrl>();
		var go = road.gameObject;
		// The clear area is a 1400 by 2200 trigger over the whole crossing.
		Box(Put(go, "Clear"), 1400, 2200, true).gameObject.AddComponent<RoadClearCtrl>();
		// "0:-100 3:100 1:0" gives three lanes; T and F add hazards without taking a lane number.
		string[] parts = roadLayouts[n].Split(' ');
		var lanes = new System.Collections.Generic.List<DepatureCtrl>();
		foreach (string p in parts)
		{
			if (p == "T")
			{
				var train = Put(go, "Train").AddComponent<TrainCtrl>();
				// A train comes every 4 to 8 seconds, running along +x at 300.
				train.minTime = 4; train.maxTime = 8;
				train.speedVec2 = new Vector2(300, 0);
				train.trainObj = Child(train.gameObject, "TrainBody");
				// The train starts 900 left and 550 down.
				train.trainObj.transform.localPosition = new Vector3(-900, -550, 0);
				train.rigidBody = Body(train.trainObj);
				Box(train.trainObj, 400, 80).gameObject.AddComponent<TrainCollider>();
				train.promptSprite = Child(train.gameObject, "Warning").Also(g => g.AddComponent<tk2dSprite>()).AddComponent<Ef_FadeInOut>();
				continue;
			}
			if (p == "F")
			{
				var truck = Put(go, "FireTruck", 0, -550).AddComponent<FireTruckCtrl>();
				// The fire truck's body is kinematic, so only its code moves it.
				Body(truck.gameObject, true);
				truck.fireFruckObj = Put(truck.gameObject, "Turntable");
				Box(Put(truck.fireFruckObj, "Truck", 200, 0), 160, 80);
				continue;
			}
			// k counts only real lanes, so Lane and Pass numbers stay 0, 1, 2 even after T or F.
			int index = int.Parse(p.Split(':')[0]), k = lanes.Count;
			float off = float.Parse(p.Split(':')[1]);
			bool up = index == 0 || index == 3;
			float dir = index == 0 || index == 2 ? 1 : -1;
			// Index 0: spawn at (off, -1000), facing 0; 3: (off, 1000), 180; 1: (700, off), 90; 2:
			// (-700, off), -90. So "0:-100" spawns at (-100, -1000).
			var lane = Put(go, "Lane" + k, up ? off : -700 * dir, up ? -1000 * dir : off, new[] { 0, 90, -90, 180 }[index]).AddComponent<DepatureCtrl>();
			lane.minTime = 2; lane.maxTime = 5;
			lane.roadIndex = index;
			lane.roadCtrlSprite = road;
			lanes.Add(lane);
			// The pass line is on the far side of the crossing: index 0 at y 400, 3 at -400, 1 at
			// x -300, 2 at 300.
			var pass = Put(go, "Pass" + k, up ? off : 300 * dir, up ? 400 * dir : off).AddComponent<PassCtrl>();
			// Vertical lanes get a 160 wide, 10 tall line, horizontal ones the reverse.
			Box(pass.gameObject, up ? 160 : 10, up ? 10 : 160, true);
			pass.roadCtrl = road;
			pass.efFadeInOut = Child(pass.gameObject, "Flash").Also(g => g.AddComponent<tk2dSprite>()).AddComponent<Ef_FadeInOut>();
			pass.particleCtrl = Put(pass.gameObject, "Stars").Also(g => g.AddComponent<ParticleSystem>()).AddComponent<ParticleCtrl>();
			Fill(pass);
		}
		road.allDepatures = lanes.ToArray();
		return go;
	}

	/// <summary>The pooled car: its clone's name "CarModel(Clone)" is what the cars, lines and hazards look for.</summary>
	static GameObject BuildRoadCar()
	{
		var go = new GameObject("CarModel");
		var car = go.AddComponent<CarCtrl>();
		car.rigidBody = Body(go);
		car.collderCtr = go.AddComponent<BoxCollider2D>();
		car.clickCollider = go.AddComponent<BoxCollider>();
		car.particleParent = Put(go, "Particles");
		// Three exhaust emitters under one Particles parent.
		car.particles = new GameObject[3];
		for (int i = 0; i < 3; i++) car.particles[i] = Put(car.particleParent, "Exhaust" + i).Also(g => g.AddComponent<ParticleSystem>());
		// Two sprite collections for the car's looks.
		car.carSprites = new[] { new GameObject("CarSprites1").AddComponent<tk2dSpriteCollectionData>(), new GameObject("CarSprites2").AddComponent<tk2dSpriteCollectionData>() };
		Fill(car);
		return go;
	}

	/// <summary>Level 0: car 0 drives up into a stop line, car 1 comes from the right; the finger hints and the closing panel are shared.</summary>
	static GameObject BuildNewPlayer()
	{
		var center = new GameObject("NewPlayer").AddComponent<NewPlayerCenter>();
		var go = center.gameObject;
		GameObject f1 = Child(go, "Finger1"), f2 = Child(go, "Finger2"), open = Child(go, "OpenPanel");
		GameObject block = Put(go, "Blocker", 0, -300);
		// The blocker is a 200 by 20 solid box 300 below the centre.
		Box(block, 200, 20);
		center.carPlayers = new NewPlayerCtrl[2];
		for (int i = 0; i < 2; i++)
		{
			// Car 0 sits at (0, -700) driving up at 210; car 1 at (600, 0), turned 90, driving
			// left at 210.
			var car = Put(go, "Car" + i, i * 600, i * 700 - 700, i * 90).AddComponent<NewPlayerCtrl>();
			car.speedVec2 = i == 0 ? new Vector2(0, 210) : new Vector2(-210, 0);
			car.rigidBody = Body(car.gameObject);
			Box(car.gameObject, 100, 190);
			// The cars show car_1 and car_2.
			car.gameObject.AddComponent<tk2dSprite>().SetSprite("car_" + (i + 1));
			car.playerCenter = center;
			car.figerObj = f1; car.figerObj2 = f2; car.colliderObj = block; car.openPanel = open;
			center.carPlayers[i] = car;
		}
		return go;
	}

	static GameObject Put(GameObject parent, string name, float x = 0, float y = 0, float rot = 0)
	{
		var go = Child(parent, name);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localEulerAngles = new Vector3(0, 0, rot);
		// Put, unlike a bare Child, also sets the local pose and turns the object on.
		go.SetActive(true);
		return go;
	}

	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
	{
		var b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		// Solid unless trigger is passed.
		b.isTrigger = trigger;
		return b;
	}

	// Top-down: no gravity.
	static Rigidbody2D Body(GameObject go, bool kinematic = false)
	{
		var r = go.AddComponent<Rigidbody2D>();
		// A gravity scale of 0 keeps the body still unless code or collisions move it.
		r.gravityScale = 0;
		r.isKinematic = kinematic;
		return r;
	}
}
