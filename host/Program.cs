// The host example: does the engine's part (scenes, frames, input) and reads commands from standard input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// With no argument the host opens the "Loading" scene.
		string scene = args.Length > 0 ? args[0] : "Loading";
		// The data folder comes from GAME_DATA_DIR, otherwise CarGames under the local application
		// data folder.
		string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CarGames");
		// Start runs before the platform and server settings and before Open, which needs the host
		// set up.
		Scenes.Start(data);
		Platform.RefuseLogin = Environment.GetEnvironmentVariable("PLATFORM_REFUSE_LOGIN") == "1";
		// Text that is no number leaves ShowAdvertRet as it was.
		if (int.TryParse(Environment.GetEnvironmentVariable("PLATFORM_AD_RESULT"), out int ad)) Platform.ShowAdvertRet = ad;
		Server.ServerStandIn.SwitchFile = Environment.GetEnvironmentVariable("SERVER_SWITCHES") ?? Server.ServerStandIn.SwitchFile;
		Scenes.Open(scene);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Blank lines and lines starting with # are skipped; repeated spaces give no empty
			// words.
			string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) continue;
			// Only "quit" returns false; a failing command prints its error and the loop goes on.
			try { if (!Command(a)) break; }
			catch (Exception e)
			{
				// Errors raised through reflection are unwrapped to show the real one.
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.WriteLine("[host] " + e.GetType().Name + ": " + e.Message);
			}
		}
		return 0;
	}

	static bool Command(string[] a)
	{
		switch (a[0])
		{
			// Invariant culture so "wait 1.5" parses the same everywhere.
			case "wait": EngineHost.Run(float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			// Words from the fourth on are joined into one argument, then one frame runs.
			case "send": Scenes.Send(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); EngineHost.Frame(); break;
			// Presses at the current mouse position without moving it.
			case "press": Input.SetMouse(true, Input.mousePosition); EngineHost.Frame(); break;
			case "release": Input.SetMouse(false, Input.mousePosition); EngineHost.Frame(); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); EngineHost.Frame(); break;
			case "drag": Scenes.Drag(a[1], a[2]); EngineHost.Frame(); break;
			// Prints without running a frame.
			case "show": Console.Write(Scenes.Show(a.Length > 1 ? a[1] : null)); break;
			case "prefs":
				string f = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				// With no saved file it prints {}.
				Console.WriteLine(File.Exists(f) ? File.ReadAllText(f) : "{}"); break;
			case "quit": return false;
			default: Console.WriteLine("[host] unknown command " + a[0]); break;
		}
		return true;
	}
}
