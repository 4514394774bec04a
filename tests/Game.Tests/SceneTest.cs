using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh player, with PlayerPrefs in a folder of its own, through the host's scene building.</summary>
public abstract class SceneTest : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected SceneTest() { Scenes.Start(dir); }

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

	public void Dispose()
	{
		EngineHost.Reset(dir);
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
