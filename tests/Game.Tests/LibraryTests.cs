/*
 * Exercises the game's utility libraries, one group per test: file reading, writing, copying and
 * unzipping; encrypted save files, hashing, JSON reading and HTTP download; object pools; type
 * creation by name; coroutine waits on tweens; the XML and JSON config tables; and the event
 * system with the screen, popup and tip manager. Each test works in the folder from Tmp, builds
 * zips with Zip or a loopback server with Serve, and checks the results on disk or on scene
 * objects. Time moves only when a test calls EngineHost.Run or Frame, so fades and popup
 * transitions are checked at chosen simulated times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using DG.Tweening;
using G_Engine;
using ICSharpCode.SharpZipLib.Zip;
using MELDENEX.ElegantCar;
using NPool;
using SCREEN.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// Load and RunUntil, called unqualified throughout, come from the SceneTest base.
/// </summary>
public class LibraryTests : SceneTest
{
	/// <summary>
	/// The three-byte UTF-8 byte order mark; tests put it in front of file contents to check that
	/// readers return the text without it.
	/// </summary>
	static readonly byte[] Bom = { 0xEF, 0xBB, 0xBF };

	/// <summary>A folder inside the test's own data folder, removed with it.</summary>
	static string Tmp()
	{
		// The path ends with a slash so callers can append file names by plain concatenation, as
		// every test here does.
		var d = Path.Combine(Application.persistentDataPath, "files") + "/";
		// Creating a folder that already exists does nothing, so repeated calls in one test return
		// the same usable path.
		Directory.CreateDirectory(d);
		return d;
	}

	/// <summary>
	/// Each entry holds its own name as UTF-8 text, so an extracted file's content shows which
	/// entry it came from; names may carry folders or '..' segments.
	/// </summary>
	static void Zip(string path, params string[] names)
	{
		// Disposing the stream finishes the archive and closes the file from File.Create, so the
		// zip is complete before UnZipFile reads it.
		using (var z = new ZipOutputStream(File.Create(path)))
			foreach (var n in names) { z.PutNextEntry(new ZipEntry(n)); var b = Encoding.UTF8.GetBytes(n); z.Write(b, 0, b.Length); }
	}

	// ---- U1 FileUtil ----

	[Fact]
	public void U1_FileUtilWritesReadsCopiesMovesDeletesAndUnzips()
	{
		string d = Tmp();
		// ReadFile must drop the byte order mark and keep the é intact.
		FileUtil.WriteToFile(d + "a.txt", Bom.Concat(Encoding.UTF8.GetBytes("héllo world")).ToArray());
		Assert.Equal("héllo world", FileUtil.ReadFile(d + "a.txt"));
		// The string overload replaces the earlier content instead of appending, so the append
		// below yields "hi there".
		FileUtil.WriteToFile(d + "a.txt", "hi");
		Assert.True(FileUtil.WriteToFileAppend(d + "a.txt", " there"));
		Assert.Equal("hi there", FileUtil.ReadFile(d + "a.txt", false));
		// The target folder "sub" does not exist yet; CopyTo creates it.
		Assert.True(FileUtil.CopyTo(d + "a.txt", d + "sub/b.json"));
		Assert.True(FileUtil.MoveTo(d + "sub/b.json", d + "c.json"));
		Assert.False(File.Exists(d + "sub/b.json"));
		// The "json" filter keeps a.txt out, and sub is empty after the move, so out ends up
		// holding c.json alone.
		Assert.True(FileUtil.CopyToByDirectory(d, d + "out/", false, "json"));
		Assert.Equal(new[] { "c.json" }, Directory.GetFiles(d + "out").Select(Path.GetFileName));
		FileUtil.DeleteFile(d + "c.json");
		FileUtil.DeleteDire(d + "sub");
		Assert.False(File.Exists(d + "c.json") || Directory.Exists(d + "sub"));
		// Entry names carry folders, so extraction has to create unz/data and unz/data/deep.
		Zip(d + "z.zip", "data/x.txt", "data/deep/y.txt");
		FileUtil.UnZipFile(d + "z.zip", d + "unz/");
		// Each extracted file holds its own entry name, as Zip wrote it.
		Assert.Equal("data/deep/y.txt", File.ReadAllText(d + "unz/data/deep/y.txt"));
		Assert.Equal("data/x.txt", File.ReadAllText(d + "unz/data/x.txt"));
	}

	[Fact]
	public void U1_FileUtilRulesForExistingAndMissingFiles()
	{
		string d = Tmp();
		File.WriteAllText(d + "a.txt", "new");
		File.WriteAllText(d + "b.txt", "old");
		// Without the overwrite flag CopyTo still reports true but leaves an existing target
		// alone: b.txt keeps "old".
		Assert.True(FileUtil.CopyTo(d + "a.txt", d + "b.txt"));
		Assert.Equal("old", File.ReadAllText(d + "b.txt"));
		// With true as the third argument the target is overwritten.
		Assert.True(FileUtil.CopyTo(d + "a.txt", d + "b.txt", true));
		Assert.Equal("new", File.ReadAllText(d + "b.txt"));
		File.WriteAllText(d + "c.txt", "moved");
		// MoveTo, unlike the default CopyTo, replaces an existing target.
		Assert.True(FileUtil.MoveTo(d + "c.txt", d + "b.txt"));
		Assert.Equal("moved", File.ReadAllText(d + "b.txt"));
		// c.txt was moved away, so a second move of it reports false.
		Assert.False(FileUtil.MoveTo(d + "c.txt", d + "b.txt"));
		// Missing sources give false instead of throwing.
		Assert.False(FileUtil.CopyTo(d + "none", d + "x.txt"));
		Assert.False(FileUtil.WriteToFileAppend(d + "none", "x"));
		// The string WriteToFile does not create a file that is absent; it only writes to files
		// that already exist.
		FileUtil.WriteToFile(d + "none", "x");
		Assert.False(File.Exists(d + "none"));
		// ReadFile, unlike the others, throws on a missing file, with "ReadFile Exception" in the
		// message.
		Assert.Contains("ReadFile Exception", Assert.ThrowsAny<Exception>(() => FileUtil.ReadFile(d + "none")).Message);
		// A missing source folder makes CopyToByDirectory return false.
		Assert.False(FileUtil.CopyToByDirectory(d + "nodir/", d + "out/"));
		File.WriteAllText(d + "d.json", "{}");
		File.WriteAllText(d + "e.xml", "<a/>");
		// Several extensions are joined with '#': d.json and e.xml are copied, a.txt and b.txt are
		// not.
		Assert.True(FileUtil.CopyToByDirectory(d, d + "two/", false, "json#xml"));
		Assert.Equal(new[] { "d.json", "e.xml" }, Directory.GetFiles(d + "two").Select(Path.GetFileName).OrderBy(x => x));
		// With no filter, GetFiles on all counts a.txt, b.txt, d.json and e.xml; c.txt was moved
		// into b.txt earlier, which makes four.
		Assert.True(FileUtil.CopyToByDirectory(d, d + "all/"));
		Assert.Equal(4, Directory.GetFiles(d + "all").Length);
	}

	[Fact]
	public void U1_UnZipSkipsRootEntriesOtherFoldersAndPathsLeavingTheTarget()
	{
		string d = Tmp();
		// The last entry climbs two levels out of res: unz/res/../../evil.txt resolves to
		// d/evil.txt, beside unz.
		Zip(d + "z.zip", "root.txt", "res/a.txt", "other/b.txt", "res/../../evil.txt");
		// The third argument names the one folder to extract; root entries, other folders and
		// paths leaving the target are all skipped.
		FileUtil.UnZipFile(d + "z.zip", d + "unz/", "res");
		Assert.True(File.Exists(d + "unz/res/a.txt"));
		// evil.txt is looked for in d itself, where the '..' segments would have put it.
		Assert.False(File.Exists(d + "unz/root.txt") || File.Exists(d + "unz/other/b.txt") || File.Exists(d + "evil.txt"));
	}

	// ---- U2 DataModule ----

	/// <summary>A one-file web server on 127.0.0.1: /file.txt gives body, anything else 404.</summary>
	static string Serve(string body)
	{
		// Port 0 lets the system choose a free port, read back from LocalEndpoint for the returned
		// URL.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		new Thread(() =>
		{
			// Serves one connection after another; the thread is a background thread, so it does
			// not hold the test process open.
			while (true)
				using (var c = l.AcceptTcpClient())
				{
					var s = c.GetStream();
					var r = new StreamReader(s);
					// Only the request line is checked, with spaces around the path, so the path
					// must be exactly /file.txt.
					bool found = r.ReadLine().Contains(" /file.txt ");
					// Discards the headers up to the blank line that ends them; a request body is
					// not read.
					while (r.ReadLine() != "") { }
					var b = Encoding.UTF8.GetBytes(found ? body : "none");
					// Content-Length is the byte count of the UTF-8 body, and Connection: close
					// plus disposing the client ends each answer.
					s.Write(Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n"));
					s.Write(b);
				}
		}) { IsBackground = true }.Start();
		// The base URL ends with a slash so tests can append "file.txt" or another path.
		return "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
	}

	[Fact]
	public void U2_DataModuleEncryptsReadsBackHashesReadsJsonAndDownloads()
	{
		string d = Tmp();
		// WriteFileAndEncrypt with text encrypts that text into save.dat.
		DataModule.WriteFileAndEncrypt(d + "save.dat", "{\"coins\":5}");
		byte[] raw = File.ReadAllBytes(d + "save.dat");
		// The stored file starts with a fixed eight-byte ASCII header, and the plain text must not
		// appear anywhere in it.
		Assert.Equal(" zengame", Encoding.ASCII.GetString(raw, 0, 8));
		Assert.DoesNotContain("coins", Encoding.UTF8.GetString(raw));
		// Both readers undo the encryption, one giving a string, the other the raw UTF-8 bytes.
		Assert.Equal("{\"coins\":5}", DataModule.ReadFileAndDecryp(d + "save.dat"));
		Assert.Equal("{\"coins\":5}", Encoding.UTF8.GetString(DataModule.ReadFileAndDecrypBackByte(d + "save.dat")));
		File.WriteAllText(d + "abc.txt", "abc");
		// The lower-case hex MD5 digest of the three bytes "abc".
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DataModule.GetMD5FromFile(d + "abc.txt"));
		DataModule.WriteFileAndEncrypt(d + "abc.dat", "abc");
		// The digest is taken over the decrypted content, so the encrypted abc.dat gives the same
		// value as the plain abc.txt.
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DataModule.GetMD5FromFileAndDecrypt(d + "abc.dat"));
		File.WriteAllBytes(d + "t.json", Bom.Concat(Encoding.UTF8.GetBytes("{\"1\":{}}")).ToArray());
		Assert.Equal("{\"1\":{}}", DataModule.ReadJsonData("file://" + d + "t.json"));
		string url = Serve("downloaded");
		// DownLoadFile creates the missing dl folder and returns true on a 200 answer.
		Assert.True(DataModule.DownLoadFile(url + "file.txt", d + "dl/file.txt"));
		Assert.Equal("downloaded", File.ReadAllText(d + "dl/file.txt"));
	}

	[Fact]
	public void U2_DataModuleEncryptsOnceReadsPlainFilesAndDropsFailedDownloads()
	{
		string d = Tmp();
		File.WriteAllText(d + "plain.txt", "plain");
		// A file without the header is returned as it stands.
		Assert.Equal("plain", DataModule.ReadFileAndDecryp(d + "plain.txt"));
		// The one-argument overload encrypts an existing file in place.
		DataModule.WriteFileAndEncrypt(d + "plain.txt");
		byte[] once = File.ReadAllBytes(d + "plain.txt");
		// Encrypting again leaves the bytes unchanged, so an encrypted file is not encrypted twice
		// and still decrypts to "plain".
		DataModule.WriteFileAndEncrypt(d + "plain.txt");
		Assert.Equal(once, File.ReadAllBytes(d + "plain.txt"));
		Assert.Equal("plain", DataModule.ReadFileAndDecryp(d + "plain.txt"));
		// A missing file gives an empty string, not an exception.
		Assert.Equal("", DataModule.ReadJsonData("file://" + d + "missing.json"));
		string url = Serve("secret");
		// The server answers 404 for any path other than /file.txt; DownLoadFile then returns
		// false and leaves no file.
		Assert.False(DataModule.DownLoadFile(url + "nothing", d + "dl.txt"));
		Assert.False(File.Exists(d + "dl.txt"));
		// Downloads and encrypts in one step: the stored file hides the body and decrypts back to
		// it.
		Assert.True(DataModule.DownLoadFileAndEncrypt(url + "file.txt", d + "enc.txt"));
		Assert.DoesNotContain("secret", File.ReadAllText(d + "enc.txt"));
		Assert.Equal("secret", DataModule.ReadFileAndDecryp(d + "enc.txt"));
		// DeleteAllFiles removes the folder itself, not only its contents.
		DataModule.DeleteAllFiles(d);
		Assert.False(Directory.Exists(d));
	}

	// ---- U3 NPool ----

	[Fact]
	public void U3_PoolsAllocateAndRecycleThroughFactories()
	{
		var prefab = new GameObject("Coin");
		var made = new List<GameObject>();
		IObjectFactory<GameObject> factory = new GameObjectFactory<GameObject>(prefab);
		// Two objects are made at construction (mCount 2); the third Allocate finds the pool empty
		// and makes one more, so made holds 3.
		var pool = new SimpleObjectPool<GameObject>(() => { var g = factory.create(); made.Add(g); return g; }, g => g.SetActive(false), 2);
		Assert.Equal(2, pool.mCount);
		var a = pool.Allocate();
		// GameObjectFactory clones the prefab, so names get Unity's "(Clone)" suffix.
		Assert.Equal("Coin(Clone)", a.name);
		pool.Allocate();
		var c = pool.Allocate();
		Assert.Equal(3, made.Count);
		// Recycle runs the reset action, deactivating c, and returns true.
		Assert.True(pool.Recycle(c));
		Assert.False(c.activeSelf);
		// The next Allocate hands back the recycled object instead of creating a new one.
		Assert.Same(c, pool.Allocate());

		// The prefab lists are filled before host.SetActive(true), so they are in place when the
		// component starts up on activation.
		var host = Scenes.Child(null, "Pool");
		var p = Scenes.Add<Pool>(host);
		p.obstacleObj = new List<GameObject> { Scenes.Child(host, "Cone") };
		p.obstacleGroupObj = new List<GameObject>();
		p.bonusObj = new List<GameObject>();
		p.levelObstaclesObj = new List<GameObject>();
		host.SetActive(true);
		// The "cubeObj" pool is made with 1000 objects.
		Assert.Equal(1000, p.GetPool("cubeObj").mCount);
		// Pooled obstacles keep the prefab's name without "(Clone)", sit under obstacleParent and
		// start inactive.
		var cone = p.GetPool("Cone").Allocate();
		Assert.Equal("Cone", cone.name);
		Assert.Same(p.obstacleParent, cone.transform.parent);
		Assert.False(cone.activeSelf);
		// Each single-obstacle prefab's name is listed in singleObstaclePoolList; an unknown pool
		// name gives null rather than an exception.
		Assert.Equal(new[] { "Cone" }, p.singleObstaclePoolList);
		Assert.Null(p.GetPool("nothing"));
	}

	// ---- U4 Factory ----

	[Fact]
	public void U4_BothFactoriesCreateATypeByNameWithArguments()
	{
		// Both Factory classes build a type from its full name, passing the array as constructor
		// arguments; the int 1500 becomes the value "1500".
		Assert.Equal("1500", Factory.Create<BigInt>("MELDENEX.ElegantCar.BigInt", new object[] { 1500 }).value);
		Assert.Equal("1500", SDK.Scripts.Utils.Factory.Create<BigInt>("MELDENEX.ElegantCar.BigInt", new object[] { 1500 }).value);
	}

	[Fact]
	public void U4_FactoriesGiveNullForUnknownNamesAndWrongArguments()
	{
		// With no arguments the parameterless constructor is used, giving "0".
		Assert.Equal("0", Factory.Create<BigInt>("MELDENEX.ElegantCar.BigInt").value);
		// Unknown type names, and argument lists that match no constructor, give null instead of
		// throwing.
		Assert.Null(Factory.Create<BigInt>("NoSuchType"));
		Assert.Null(SDK.Scripts.Utils.Factory.Create<BigInt>("NoSuchType"));
		Assert.Null(Factory.Create<BigInt>("MELDENEX.ElegantCar.BigInt", new object[] { "x", 2 }));
		Assert.Null(SDK.Scripts.Utils.Factory.Create<BigInt>("MELDENEX.ElegantCar.BigInt", new object[] { "x", 2 }));
	}

	// ---- U5 DOTweenCYInstruction ----

	IEnumerator Waits(Tween t, List<string> log)
	{
		// WaitForStart ends once the tween is running, before any loop has completed, so "start 0"
		// is logged.
		yield return new DOTweenCYInstruction.WaitForStart(t);
		log.Add("start " + t.CompletedLoops());
		// In a one-second loop, position 0.5 is reached about half a second in; time is logged
		// rounded to a tenth.
		yield return new DOTweenCYInstruction.WaitForPosition(t, 0.5f);
		log.Add("position " + Math.Round(Time.time, 1));
		// Counts completed loops, so the wait ends when the second loop finishes.
		yield return new DOTweenCYInstruction.WaitForElapsedLoops(t, 2);
		log.Add("loops " + t.CompletedLoops());
		// The three loops complete at about 3 s; DOTween kills a completed tween by default, which
		// then ends WaitForKill within the run.
		yield return new DOTweenCYInstruction.WaitForCompletion(t);
		log.Add("complete " + Math.Round(Time.time, 1));
		yield return new DOTweenCYInstruction.WaitForKill(t);
		log.Add("killed");
	}

	[Fact]
	public void U5_CoroutineWaitsOnATweensStartPositionLoopsAndCompletion()
	{
		var go = new GameObject("Waiter");
		var runner = go.AddComponent<UITest>();
		float v = 0;
		// Tweens v from 0 to 1 over one second, three times, restarting from 0 each loop; the last
		// loop leaves v at 1.
		var t = DOTween.To(() => v, x => v = x, 1f, 1f).SetLoops(3, LoopType.Restart);
		var log = new List<string>();
		runner.StartCoroutine(Waits(t, log));
		// 3.5 simulated seconds cover the three loops and the kill after them.
		EngineHost.Run(3.5f);
		Assert.Equal(new[] { "start 0", "position 0.5", "loops 2", "complete 3", "killed" }, log);
		Assert.Equal(1f, v);
	}

	[Fact]
	public void U5_EveryWaitEndsWhenItsTweenIsKilled()
	{
		var runner = new GameObject("Waiter").AddComponent<UITest>();
		float v = 0;
		// Loops of -1 repeat forever, going back and forth, so the tween never completes and never
		// reaches loop 99 or position 99.
		var t = DOTween.To(() => v, x => v = x, 1f, 1f).SetLoops(-1, LoopType.Yoyo);
		int ended = 0;
		// One wait of each instruction kind, each adding one to ended when it stops waiting.
		foreach (var w in new CustomYieldInstruction[] { new DOTweenCYInstruction.WaitForCompletion(t), new DOTweenCYInstruction.WaitForRewind(t),
			new DOTweenCYInstruction.WaitForElapsedLoops(t, 99), new DOTweenCYInstruction.WaitForPosition(t, 99f), new DOTweenCYInstruction.WaitForKill(t) })
			runner.StartCoroutine(Wait(w, () => ended++));
		EngineHost.Run(2.5f);
		// After 2.5 s none has finished, since the endless tween has met none of their conditions.
		Assert.Equal(0, ended);
		// Killing the tween ends all five waits by the next frame, whatever each was waiting for.
		t.Kill();
		EngineHost.Frame();
		Assert.Equal(5, ended);
	}

	/// <summary>
	/// Yields the instruction, then calls done once it stops holding the coroutine.
	/// </summary>
	static IEnumerator Wait(CustomYieldInstruction w, Action done) { yield return w; done(); }

	// ---- U6 config tables ----

	[Fact]
	public void U6_XmlCarConfigAndDataManagerTablesAreRead()
	{
		// Loading the Hall scene fills XMLManager's document and DataManager's tables.
		Load("Hall");
		// The XPath picks the level element whose levelId attribute is "3".
		XmlNode level3 = XMLManager.MXmlDocument.SelectSingleNode("configuration/levelSettings/level[@levelId='3']");
		Assert.Equal("10", level3.SelectSingleNode("width").InnerText);
		Assert.Equal("1|1|1|1-8", level3.SelectSingleNode("section").InnerText);
		// Level.json must hold every level from 1 to 24; the message names any one missing.
		Assert.All(Enumerable.Range(1, 24), lv => Assert.True(DataManager.LevleDic.ContainsKey(lv), "Level.json lacks level " + lv));
		Assert.NotEmpty(DataManager.CarDataDic);
		// Each table is keyed by its rows' id, so a key and its row's id must match.
		Assert.All(DataManager.CarDataDic, kv => Assert.Equal(kv.Key, kv.Value.id));
		Assert.NotEmpty(DataManager.RoadCarDic);
		Assert.All(DataManager.RoadCarDic, kv => Assert.Equal(kv.Key, kv.Value.id));
		Assert.NotEmpty(DataManager.RoadDataDic);
		Assert.All(DataManager.RoadDataDic, kv => Assert.Equal(kv.Key, kv.Value.id));
		// GetDicLevelModel and passLevelMoney read the player's level from the saved prefs, here
		// 5.
		PrefsData.SetInt("PlayerLevel", 5);
		Assert.Same(DataManager.LevleDic[5], DataManager.GetDicLevelModel());
		Assert.Equal(DataManager.LevleDic[5].passmoney, DataManager.passLevelMoney());
	}

	// ---- U7 event system and screen manager ----

	[Fact]
	public void U7_EventsReachTheirListenersAndScreensPopupsAndTipsShow()
	{
		var got = new List<string>();
		// Two listeners for the same channel and name.
		var a = new G_Event(G_EventChannel.UI, "U7_Coins");
		var b = new G_Event(G_EventChannel.UI, "U7_Coins");
		a.OnCallBackEventInt += n => got.Add("a" + n);
		b.OnCallBackEventInt += n => got.Add("b" + n);
		// Both hear 5, with b, the later listener, called first; after b unregisters only a hears
		// 6.
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_Coins", 5);
		b.UnregisterEvent();
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_Coins", 6);
		a.UnregisterEvent();
		Assert.Equal(new[] { "b5", "a5", "a6" }, got);

		var sm = UIRoot();
		// Pushing Game hides Front, and pushing Front again shows the same Front object and hides
		// Game.
		sm.PushScreen("Front");
		var front = sm.mUIParent.Find("Front(Clone)").gameObject;
		Assert.True(front.activeSelf);
		sm.PushScreen("Game");
		Assert.False(front.activeSelf);
		sm.PushScreen("Front");
		Assert.True(front.activeSelf);
		Assert.False(sm.mUIParent.Find("Game(Clone)").gameObject.activeSelf);
		// Popups queue: Shop opens on the next frame, and Offline is not even created while Shop
		// is open.
		sm.QueuePopup("Shop");
		sm.QueuePopup("Offline");
		EngineHost.Frame();
		var shop = sm.mUIParent.Find("Shop(Clone)").gameObject;
		Assert.True(shop.activeSelf && sm.HasPopups());
		Assert.Null(sm.mUIParent.Find("Offline(Clone)"));
		// Closing Shop takes a transition under 0.4 s, after which the queued Offline opens.
		sm.ClosePopup();
		EngineHost.Run(0.4f);
		Assert.False(shop.activeSelf);
		Assert.True(sm.mUIParent.Find("Offline(Clone)").gameObject.activeSelf);
		// The tip is moved to the last child of the canvas, so it draws above the screens and
		// popups.
		sm.ShowTips("No More Parking Places");
		Assert.Equal("No More Parking Places", sm.tipsObj.tips.text);
		Assert.Same(sm.tipsObj.transform, sm.mUIParent.GetChild(sm.mUIParent.childCount - 1));
		// The tip fades its text to alpha 0 and hides itself within 2.5 s.
		RunUntil(() => !sm.tipsObj.gameObject.activeSelf, 2.5f);
		Assert.Equal(0f, sm.tipsObj.tips.color.a, 3);
	}

	static ScreenManager UIRoot()
	{
		// Registers four prefab factories; each makes an object named after the last path segment,
		// with a BaseScreen component.
		foreach (var n in new[] { "LibTest/Screen/Front", "LibTest/Screen/Game", "LibTest/Popup/Shop", "LibTest/Popup/Offline" })
			EngineHost.RegisterPrefab(n, () => { var g = new GameObject(n.Substring(n.LastIndexOf('/') + 1)); g.AddComponent<BaseScreen>(); return g; });
		var go = Scenes.Child(null, "UIRoot");
		var sm = go.AddComponent<ScreenManager>();
		// Screens and popups are found by these prefixes plus their name, e.g. "LibTest/Screen/" +
		// "Front" matches a registered prefab.
		sm.mScreenPath = "LibTest/Screen/";
		sm.mPopupPath = "LibTest/Popup/";
		sm.mUIParent = Scenes.Child(go, "Canvas").transform;
		sm.mUIParent.gameObject.SetActive(true);
		sm.tipsObj = Scenes.Add<Tips>(Scenes.Child(sm.mUIParent.gameObject, "Tips"));
		// White text and background start at alpha 1, so the fade in the first event test can be
		// checked down to 0.
		sm.tipsObj.textColor = sm.tipsObj.bgColor = Color.white;
		// The root is activated last, after every field is set.
		go.SetActive(true);
		return sm;
	}

	[Fact]
	public void U7_EventsGoOnlyToTheirTypeAndRegistrationMoves()
	{
		var got = new List<string>();
		var e = new G_Event(G_EventChannel.UI, "U7_Old");
		e.OnCallBackEventVoid += () => got.Add("void");
		e.OnCallBackEventString += s => got.Add("string " + s);
		e.OnCallBackEventParamList += p => got.Add("list " + p.Length);
		// A string send reaches only the string handler, and a send with two values only the
		// param-list handler, with length 2; the bool send matches none of the three handlers.
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_Old", "x");
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_Old", 1, "y");
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_Old", true);
		// RegisterEvent moves the listener from U7_Old to U7_New; the later no-argument sends add
		// two "void" entries in all.
		e.RegisterEvent(G_EventChannel.UI, "U7_New");
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_Old");
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_New");
		e.RegisterEvent(G_EventChannel.Empty, "U7_Other");
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_New");
		e.Reset();
		G_EventHandler.SendEvent(G_EventChannel.UI, "U7_New");
		e.UnregisterEvent();
		Assert.Equal(new[] { "string x", "list 2", "void", "void" }, got);
		// After UnregisterEvent the listener's channel reads Empty.
		Assert.Equal(G_EventChannel.Empty, e.m_EventChannel);
	}

	[Fact]
	public void U7_PopupsQueueBehindTheOpenOneMissingScreensAreSkippedAndRepeatTipsDropped()
	{
		var sm = UIRoot();
		// Offline is queued while Shop is open, so half a second later it still has not been
		// created.
		sm.QueuePopup("Shop");
		EngineHost.Frame();
		sm.QueuePopup("Offline");
		EngineHost.Run(0.5f);
		Assert.Null(sm.mUIParent.Find("Offline(Clone)"));
		// Closing by name closes Shop, and the queued Offline then opens.
		sm.ClosePopup("Shop");
		EngineHost.Run(0.4f);
		Assert.True(sm.mUIParent.Find("Offline(Clone)").gameObject.activeSelf);
		// Closing a name that is not open does not throw.
		sm.ClosePopup("Nothing");
		sm.ClosePopup();
		EngineHost.Run(0.4f);
		Assert.False(sm.HasPopups());
		// A popup with no registered prefab is skipped, and the one queued behind it opens within
		// 0.1 s.
		sm.QueuePopup("Missing");
		sm.QueuePopup("Offline");
		EngineHost.Run(0.1f);
		Assert.True(sm.mUIParent.Find("Offline(Clone)").gameObject.activeSelf);
		sm.ClosePopup();
		EngineHost.Run(0.4f);
		// Reopening Shop reuses its earlier object: the canvas holds just one Shop clone.
		sm.QueuePopup("Shop");
		EngineHost.Frame();
		Assert.True(sm.mUIParent.Find("Shop(Clone)").gameObject.activeSelf);
		Assert.Equal(1, sm.mUIParent.Cast<Transform>().Count(t => t.name == "Shop(Clone)"));

		int children = sm.mUIParent.childCount;
		// Pushing a screen with no prefab adds no child to the canvas.
		sm.PushScreen("Missing");
		Assert.Equal(children, sm.mUIParent.childCount);
		// A second tip while the first still shows is dropped: the text stays "first".
		sm.ShowTips("first");
		EngineHost.Run(0.5f);
		sm.ShowTips("second");
		Assert.Equal("first", sm.tipsObj.tips.text);
	}
}
