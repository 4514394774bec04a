using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using SDK.Scripts.Plat;
using static SDK.Scripts.App.GameSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh player, with PlayerPrefs in a folder of its own, through the host's scene building.</summary>
public abstract class SceneTest : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected SceneTest() { Scenes.Start(dir); }

	static readonly FieldInfo platEvent = typeof(BaseGamePlat).GetField("gamePlatEvent", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>AdsManager is a static singleton that outlives the player's Reset, and each Loading.Start adds its
	/// platform handler again: takes every one off, then, as Loading.Start does before the board, adds one.</summary>
	protected static void AdsListening(bool on)
	{
		foreach (var d in ((Delegate)platEvent.GetValue(GamePlat))?.GetInvocationList() ?? new Delegate[0])
			if (d.Target == AdsManager.Instance) AdsManager.Instance.ClearEventBack();
		if (on) AdsManager.Instance.Init();
	}

	/// <summary>The host's `send`: the method on the object at path, then a frame.</summary>
	protected static void Send(string path, string method, string arg = null) { Scenes.Send(path, method, arg); EngineHost.Frame(); }

	/// <summary>Whether the platform was asked for this action with a parameter containing part.</summary>
	protected static bool Logged(string action, string part) => Platform.Log.Exists(l => l.StartsWith("action " + action + " ") && l.Contains(part));

	protected void Load(string scene) { SceneManager.LoadScene(scene); EngineHost.Frame(); }

	/// <summary>Runs frames until the condition holds, failing after the given game time.</summary>
	protected void RunUntil(Func<bool> done, float seconds = 10f)
	{
		for (float t = 0; !done(); t += 1f / 60)
		{
			Assert.True(t < seconds, "condition not met within " + seconds + " s");
			EngineHost.Frame();
		}
	}

	/// <summary>Runs frames with real time between them (web answers and timers run on other threads) until done, for at most 5 s.</summary>
	protected static void Pump(Func<bool> done)
	{
		for (var clock = Stopwatch.StartNew(); !done(); EngineHost.Frame())
		{
			Assert.True(clock.ElapsedMilliseconds < 5000, "condition not met within 5 s");
			Thread.Sleep(40); // slower than game time, so the Loading scene stays for the wait
		}
	}

	static readonly FieldInfo loginWeb = typeof(LoginManager).GetField("mWebData", BindingFlags.Instance | BindingFlags.NonPublic);

	public void Dispose()
	{
		// A login's switch answer comes on another thread and is written to PlayerPrefs when it lands: it must land
		// in this test's player, not in the next test's, where it would overwrite the switches that test set.
		var web = (WebData)loginWeb.GetValue(LoginManager.Instance);
		Pump(() => web == null || web.mSwitch != null);
		EngineHost.Reset(dir);
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
