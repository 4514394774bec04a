// Stands in for the Unity engine's services and plain assets: Application, Input, Screen, Debug, PlayerPrefs, Resources, WWW, LayerMask, TextAsset, Sprite, Texture, Material, Mesh.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Fixed to the program's base directory, while Unity gives a per-platform data folder for
		/// the application.
		/// </summary>
		public static string persistentDataPath { get; internal set; } = AppContext.BaseDirectory;
		public static string streamingAssetsPath => "file://" + AppContext.BaseDirectory + "StreamingAssets";
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit() => EngineHost.QuitRequested = true;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static bool held, wasHeld;
		static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// A held mouse button 0 counts as one touch here. In Unity, mouse input does not add to
		/// touchCount.
		/// </summary>
		public static int touchCount => held ? 1 : 0;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		/// <summary>Host: mouse button 0 (one touch) held or not, at a screen position.</summary>
		public static void SetMouse(bool isDown, Vector3 pos) { held = isDown; mousePosition = pos; }
		/// <summary>Host: the key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) => next.Add(key);

		internal static void BeginFrame() { down.Clear(); down.UnionWith(next); next.Clear(); }
		internal static void EndFrame() { wasHeld = held; down.Clear(); }
		internal static void Reset() { held = wasHeld = false; next.Clear(); down.Clear(); mousePosition = Vector3.zero; multiTouchEnabled = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 whatever the window, while Unity reports the current screen or
		/// window size.
		/// </summary>
		public static int width => 720;
		public static int height => 1280;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message);
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Only the built-in layer names are known, so a layer named in project settings gives -1
		/// here, unlike Unity, which returns its index. The blank name at index 3 is caught first
		/// by the empty check and also gives -1.
		/// </summary>
		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(builtIn, layerName);
	}

	/// <summary>Kept as one JSON object in persistentDataPath/playerprefs.json, written on every change.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");

		internal static void Load()
		{
			values.Clear();
			if (!System.IO.File.Exists(File)) return;
			using (var doc = JsonDocument.Parse(System.IO.File.ReadAllText(File)))
				foreach (var p in doc.RootElement.EnumerateObject())
				{
					values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value.GetInt32();
				}
		}

		public static void Save()
		{
			var sb = new StringBuilder("{");
			foreach (var kv in values)
			{
				if (sb.Length > 1) sb.Append(',');
				sb.Append('\n').Append(JsonSerializer.Serialize(kv.Key, JsonUtility.Plain)).Append(": ");
				if (kv.Value is string s) sb.Append(JsonSerializer.Serialize(s, JsonUtility.Plain));
				else sb.Append(kv.Value);
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, sb.Append("\n}").ToString());
		}

		/// <summary>
		/// Every set rewrites the whole file at once. Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static bool HasKey(string key) => values.ContainsKey(key);
	}

	/// <summary>Prefabs come from the host's registered builders; text assets from the output's Resources folder; other assets are blank placeholders named after the path.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			var type = systemTypeInstance;
			var prefab = EngineHost.Prefab(path);
			if (prefab != null && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			if (typeof(Component).IsAssignableFrom(type)) return prefab?.GetComponent(type);
			if (type == typeof(GameObject)) return null;
			if (cache.TryGetValue(path + "|" + type.FullName, out var o)) return o;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				var file = new[] { ".txt", ".xml", ".json", ".bytes" }.Select(x => Path.Combine(AppContext.BaseDirectory, "Resources", path + x)).FirstOrDefault(System.IO.File.Exists);
				if (file != null) o = new TextAsset { bytes = System.IO.File.ReadAllBytes(file) };
				else if (type == typeof(TextAsset) || type == typeof(Object)) return null;
			}
			// For a path with no prefab or file, a blank instance of a non-abstract type is
			// created, named after the path and cached. Unity returns null when nothing is found
			// at the path.
			if (o == null)
			{
				if (type.IsAbstract) return null;
				o = (Object)Activator.CreateInstance(type);
			}
			o.name = Path.GetFileName(path);
			return cache[path + "|" + type.FullName] = o;
		}

		/// <summary>
		/// Nothing is unloaded, and the operation is already finished when returned. In Unity the
		/// operation runs asynchronously and frees unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progressValue = 1f, done = true };
	}

	/// <summary>Reads file:// URLs at once and http(s) URLs on a thread (through HttpClient's default proxy); done without the frame loop.</summary>
	public class WWW : CustomYieldInstruction
	{
		volatile bool finished;
		byte[] data;
		string failure;
		public string url { get; }

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://")) Fetch();
			else Task.Run(Fetch);
		}

		void Fetch()
		{
			try
			{
				if (url.StartsWith("file://")) data = System.IO.File.ReadAllBytes(url.Substring(7));
				else using (var http = new HttpClient()) data = http.GetByteArrayAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception e) { failure = e.Message; }
			finished = true;
		}

		public override bool keepWaiting => !finished;
		public bool isDone => finished;
		public string error => finished ? failure : null;
		public byte[] bytes => data ?? new byte[0];
		/// <summary>A blank texture with the image's size (PNG header), as the icon code needs only that.</summary>
		public Texture2D texture
		{
			get
			{
				var b = bytes;
				bool png = b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return new Texture2D(png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 0, png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 0) { name = url };
			}
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; } = new byte[0];
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// The rect and pivot are ignored, and the sprite gets only the texture's name. Unity
		/// builds the sprite from that region of the texture around the given pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name };
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Mesh : Object { }
}
