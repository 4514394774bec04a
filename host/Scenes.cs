// The host's scene builders: what the Unity editor's scenes and prefabs would hold, built in code with blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Resets the player with PlayerPrefs in dataDir, registers every scene and prefab, starts the server stand-in.</summary>
	public static void Start(string dataDir)
	{
		Directory.CreateDirectory(dataDir);
		EngineHost.Reset(dataDir);
		EngineHost.RegisterScene("Loading", BuildLoading);
		EngineHost.RegisterScene("Hall", () => { });
		RegisterElegantCar();
		RegisterParking();
		RegisterRoad();
		Server.ServerStandIn.Start();
	}

	/// <summary>Opens a scene as the app does: Loading logs in for itself; the games, which the hall opens after its
	/// login, are logged in once loaded, so their own listeners hear the answer.</summary>
	public static void Open(string scene)
	{
		// Opened without Loading, the board runs as the hall opens it: in Combine mode AdsManager listens from its constructor.
		if (scene == "EleganCarGame") AppStates.game = AppStates.GameType.Combine;
		SceneManager.LoadScene(scene);
		EngineHost.Frame();
		if (scene != "Loading") LoginManager.Instance.LoadSDK();
	}

	// Each game's builders (scene and prefabs) are in a file of their own.
	static partial void RegisterElegantCar();
	static partial void RegisterParking();
	static partial void RegisterRoad();

	static void BuildLoading()
	{
		var canvas = new GameObject("Canvas");
		var loading = Add<Loading>(Child(canvas, "Loading"));
		loading.isYSDK = Environment.GetEnvironmentVariable("LOADING_YSDK") == "1";
		loading.loginFailObj.SetActive(false);
		loading.gameObject.SetActive(true);
		var more = Child(canvas, "MoreGame");
		var moreGame = more.AddComponent<MoreGameCtrl>();
		moreGame.moreGameImage = more.AddComponent<Image>();
		moreGame.positionIndex = 1;
		more.SetActive(true);
	}

	// ---- building helpers ----

	/// <summary>A new inactive child object; the builder activates it once its components are filled.</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>Adds a component and fills its unset serialized engine fields with blank placeholders.</summary>
	public static T Add<T>(GameObject go) where T : Component
	{
		var c = go.AddComponent<T>();
		Fill(c);
		return c;
	}

	/// <summary>A child holding component T: set gives the fields the scene sets by hand, Fill the rest; then active or hidden.</summary>
	public static T Part<T>(GameObject parent, string name, Action<T> set = null, bool active = true) where T : Component
	{
		var c = Child(parent, name).AddComponent<T>();
		set?.Invoke(c);
		Fill(c);
		c.gameObject.SetActive(active);
		return c;
	}

	/// <summary>A plain child at a local position, active or hidden as the scene keeps it.</summary>
	public static GameObject Node(GameObject parent, string name, bool active = true, float x = 0, float y = 0, float z = 0)
	{
		var go = Child(parent, name);
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>Every serialized field of an engine or asset type that the scene would set and is still null gets a blank placeholder.</summary>
	public static void Fill(Component c)
	{
		var stubs = typeof(GameObject).Assembly;
		for (var t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
				var ft = f.FieldType;
				if (ft.Assembly != stubs || !typeof(UnityEngine.Object).IsAssignableFrom(ft) || ft.IsAbstract) continue;
				if (ft == typeof(GameObject)) f.SetValue(c, Child(c.gameObject, f.Name).Also(g => g.SetActive(true)));
				else if (ft == typeof(Transform)) f.SetValue(c, Child(c.gameObject, f.Name).Also(g => g.SetActive(true)).transform);
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					var g = Child(c.gameObject, f.Name);
					f.SetValue(c, g.AddComponent(ft));
					g.SetActive(true);
				}
				else
				{
					var o = (UnityEngine.Object)Activator.CreateInstance(ft);
					o.name = f.Name;
					f.SetValue(c, o);
				}
			}
	}

	static GameObject Also(this GameObject g, Action<GameObject> a) { a(g); return g; }

	// ---- commands ----

	public static GameObject Find(string path)
	{
		// "Name#k" is the k-th of same-named siblings (clones of one prefab), as `show` numbers them.
		GameObject go = null;
		foreach (var part in path.Split('/'))
		{
			int h = part.LastIndexOf('#'), k = h < 0 ? 0 : int.Parse(part.Substring(h + 1));
			string n = h < 0 ? part : part.Substring(0, h);
			go = (go == null ? EngineHost.Roots() : go.transform.Cast<Transform>().Select(t => t.gameObject)).Where(g => g.name == n).ElementAtOrDefault(k);
			if (go == null) throw new ArgumentException("no object " + path);
		}
		return go;
	}

	/// <summary>What a button or tap does: the method by name on the object's components, with the argument converted.</summary>
	public static void Send(string path, string method, string arg)
	{
		var go = Find(path);
		bool found = false;
		foreach (var c in go.GetComponents<MonoBehaviour>())
		{
			var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) continue;
			found = true;
			var ps = m.GetParameters();
			m.Invoke(c, ps.Length == 0 ? null : new[] { ps[0].ParameterType == typeof(GameObject) ? Find(arg)
				: Convert.ChangeType(arg, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
		}
		if (!found) throw new ArgumentException("no method " + method + " on " + path);
	}

	public static void Drag(string from, string to) => EventSystem.Drag(Find(from), Find(to));

	static readonly string[] shown = { "text", "overrideSprite", "spriteName", "fillAmount", "value", "Value", "isOn" };

	/// <summary>The screen as text: active objects, indented, with their components' texts, sprites and values.</summary>
	public static string Show(string path)
	{
		var sb = new StringBuilder();
		foreach (var r in path == null ? EngineHost.Roots() : new[] { Find(path) }) Show(r, 0, sb);
		return sb.ToString();
	}

	static void Show(GameObject go, int depth, StringBuilder sb)
	{
		if (!go.activeSelf) return;
		int k = (go.transform.parent == null ? EngineHost.Roots() : go.transform.parent.Cast<Transform>().Select(t => t.gameObject))
			.TakeWhile(g => g != go).Count(g => g.name == go.name);
		sb.Append(new string(' ', depth * 2)).Append(go.name).Append(k > 0 ? "#" + k : "");
		foreach (var c in go.GetComponents<Component>())
			foreach (var n in shown)
			{
				var p = c.GetType().GetProperty(n, BindingFlags.Instance | BindingFlags.Public);
				var f = c.GetType().GetField(n, BindingFlags.Instance | BindingFlags.Public);
				if ((p == null || p.GetIndexParameters().Length > 0) && f == null) continue;
				var v = f != null ? f.GetValue(c) : p.GetValue(c);
				if (v is UnityEngine.Object o) v = o ? o.name : null;
				if (v != null && !(v is string s && s.Length == 0) && !(n == "fillAmount" && (float)v == 1f)) sb.Append(" ").Append(n).Append('=').Append(v);
			}
		sb.AppendLine();
		foreach (Transform t in go.transform) Show(t.gameObject, depth + 1, sb);
	}
}
