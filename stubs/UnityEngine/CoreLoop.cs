// Stands in for the Unity player loop: frames, messages, Time, coroutines, scene loading, and the host's side of it (EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<Transform> rootTs = new List<Transform>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static int building, assetBuilding;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static bool initRan;
		static double fixedLag;

		public static event Action UpdateStep, FixedStep, Resetting;
		public static bool QuitRequested;
		public static string LoadedScene;

		public static void Reset(string persistentDataPath)
		{
			// The old player quits: its objects get OnDisable and OnDestroy, as Unity sends them on quitting.
			foreach (var t in rootTs.ToArray()) DestroyNow(t.gameObject);
			Resetting?.Invoke();
			foreach (var t in rootTs.ToArray()) foreach (var g in t.gameObject.Tree(true)) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			rootTs.Clear(); behaviours.Clear(); routines.Clear(); doomed.Clear(); loads.Clear(); prefabs.Clear();
			building = assetBuilding = 0;
			initRan = false; fixedLag = 0; QuitRequested = false; LoadedScene = null;
			Time.Reset(); Input.Reset(); Random.rng = new System.Random(1); Resources.cache.Clear();
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }

		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out var p)) return p;
			if (!prefabBuilders.TryGetValue(path, out var build)) return null;
			assetBuilding++;
			try { p = build(); } finally { assetBuilding--; }
			foreach (var g in p.Tree(true)) g.asset = true;
			return prefabs[path] = p;
		}

		public static GameObject[] Roots() => rootTs.Select(t => t.gameObject).ToArray();

		public static GameObject Find(string slashPath)
		{
			var parts = slashPath.Split('/');
			var r = rootTs.FirstOrDefault(t => t.name == parts[0]);
			return r == null ? null : parts.Length == 1 ? r.gameObject : r.Find(string.Join("/", parts.Skip(1)))?.gameObject;
		}

		internal static IEnumerable<GameObject> SceneObjects() => rootTs.ToArray().SelectMany(t => t.gameObject.Tree(false));

		internal static void Created(GameObject g)
		{
			if (assetBuilding > 0) g.asset = true;
			else rootTs.Add(g.transform);
		}

		public static void Run(float seconds)
		{
			double end = Time.unscaled + seconds - 1e-6;
			while (Time.unscaled < end && !QuitRequested) Frame();
		}

		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (var op in loads.ToArray())
			{
				// Async loads gain 0.3 per frame, so progress reads 0.3, then 0.6, then 0.9 on the
				// third frame, and the scene swaps in that frame if activation is allowed. In
				// Unity, progress follows the real load instead. LoadScene's immediate flag jumps
				// straight to 0.9, so its swap happens on the next Frame call.
				op.progressValue = op.immediate ? 0.9f : Math.Min(0.9f, op.progressValue + 0.3f);
				if (op.progressValue < 0.9f || !op.immediate && !op.allowSceneActivation) continue;
				loads.Remove(op);
				SwapScene(op.scene);
				op.progressValue = 1f;
				op.done = true;
			}
			foreach (var b in behaviours.ToArray()) if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (var b in behaviours.ToArray()) if (b.live && b.started && !b.destroyed) Call(b, "Update");
			RunRoutines(false);
			Safe(UpdateStep);
			// FixedUpdate and FixedStep run here, after Update, the coroutines and UpdateStep.
			// Unity runs its fixed steps before Update in each frame.
			fixedLag += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedLag >= Time.fixedDeltaTime - 1e-6)
			{
				fixedLag -= Time.fixedDeltaTime;
				Time.inFixed = true;
				foreach (var b in behaviours.ToArray()) if (b.live && b.started && !b.destroyed) Call(b, "FixedUpdate");
				Safe(FixedStep);
				Time.inFixed = false;
			}
			foreach (var b in behaviours.ToArray()) if (b.live && b.started && !b.destroyed) Call(b, "LateUpdate");
			RunRoutines(true);
			foreach (var d in doomed.ToArray())
				if (d.Value <= Time.now + 1e-6) { doomed.Remove(d); DestroyNow(d.Key); }
			behaviours.RemoveAll(b => b.destroyed);
			routines.RemoveAll(c => c.done);
			Input.EndFrame();
		}

		static void Safe(Action a)
		{
			if (a == null) return;
			foreach (Action h in a.GetInvocationList())
				try { h(); } catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// Exceptions from messages, events and coroutines are printed to standard output
			// rather than logged to Unity's console.
			Console.Out.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- messages ----

		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			if (!methods.TryGetValue((type, name, withArg), out var m))
			{
				var list = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1));
				methods[(type, name, withArg)] = m = list.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? list.FirstOrDefault();
			}
			return m;
		}

		/// <summary>Calls the message on the behaviour if it has it (any access); an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
		{
			var m = Method(b.GetType(), name, withArg && arg != null);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) b.StartCoroutine(e);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		/// <summary>Brings the behaviour's Awake/OnEnable/OnDisable state in line with its object's activity and enabled flag.</summary>
		internal static void Sync(MonoBehaviour b)
		{
			if (b.destroyed || building > 0 || b.go.asset) return;
			bool act = b.go.activeInHierarchy;
			if (act && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed) return;
				act = b.go.activeInHierarchy;
			}
			bool on = act && b.on;
			if (on && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!on && b.live) { b.live = false; Call(b, "OnDisable"); }
			if (!act) foreach (var c in routines) if (c.owner == b) c.done = true;
		}

		internal static void Refresh(GameObject g)
		{
			if (building > 0 || g.asset) return;
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b) Sync(b);
			foreach (var t in g.transform.children.ToArray()) Refresh(t.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is Transform t) o = t.gameObject;
			if (o is GameObject g)
			{
				var all = g.Tree(true).ToArray();
				foreach (var x in all) foreach (var b in x.comps.OfType<MonoBehaviour>().ToArray())
						if (b.live) { b.live = false; Call(b, "OnDisable"); }
				foreach (var x in all) foreach (var b in x.comps.OfType<MonoBehaviour>().ToArray())
						if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
				g.transform.Siblings().Remove(g.transform);
				foreach (var x in g.Tree(true).ToArray().Concat(all)) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.live) { b.live = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
			foreach (var r in routines) if (r.owner.destroyed) r.done = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = e, name = name };
			co.stack.Push(e);
			routines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Report(ex); co.done = true; return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				var y = e.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wait = y;
				co.frame = Time.frameCount;
				if (y is WaitForSeconds w) co.until = Time.now + w.seconds;
				return;
			}
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (var co in routines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				bool ready;
				if (co.wait is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || co.frame >= Time.frameCount) ready = false;
				else if (co.wait is WaitForSeconds) ready = Time.now >= co.until - 1e-6;
				else if (co.wait is CustomYieldInstruction c) ready = !c.keepWaiting;
				else if (co.wait is AsyncOperation a) ready = a.isDone;
				else if (co.wait is Coroutine r) ready = r.done;
				else ready = true;
				if (ready) Step(co);
			}
		}

		// ---- scenes ----

		static void SwapScene(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (var t in rootTs.ToArray()) if (!t.gameObject.keep) DestroyNow(t.gameObject);
			bool first = !initRan;
			initRan = true;
			if (first) RunInit(RuntimeInitializeLoadType.BeforeSceneLoad);
			LoadedScene = name;
			building++;
			try { build(); } finally { building--; }
			foreach (var t in rootTs.ToArray()) Refresh(t.gameObject);
			if (first) RunInit(RuntimeInitializeLoadType.AfterSceneLoad);
		}

		static void RunInit(RuntimeInitializeLoadType when)
		{
			var stubs = typeof(EngineHost).Assembly;
			foreach (var n in Assembly.GetEntryAssembly()?.GetReferencedAssemblies() ?? new AssemblyName[0])
				try { Assembly.Load(n); } catch (Exception) { }
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name)) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				foreach (var t in types)
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is RuntimeInitializeOnLoadMethodAttribute at && at.loadType == when)
							try { m.Invoke(null, null); } catch (Exception e) { Report(e); }
			}
		}
	}

	public static class Time
	{
		internal static double now, unscaled;
		internal static bool inFixed;
		static float dt;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float time => (float)now;
		public static float realtimeSinceStartup => (float)unscaled;
		public static int frameCount { get; private set; }

		internal static void Reset() { now = unscaled = 0; dt = 0; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; inFixed = false; }
		internal static void Advance()
		{
			frameCount++;
			// Every frame lasts exactly 1/60 s of unscaled time and timeScale/60 s of scaled time,
			// unlike Unity, which measures the real time between frames. So EngineHost.Run(1)
			// executes 60 frames: after 59 frames, unscaled is 59/60, still short of the end, and
			// the 60th frame reaches it.
			dt = timeScale / 60f;
			now += dt;
			unscaled += 1.0 / 60;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public class AsyncOperation
	{
		internal string scene;
		internal bool immediate, done;
		internal float progressValue;
		public bool allowSceneActivation { get; set; } = true;
		public float progress => progressValue;
		public bool isDone => done;
	}

	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

	[AttributeUsage(AttributeTargets.Method)]
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeLoadType loadType { get; }
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => EngineHost.loads.Add(new AsyncOperation { scene = sceneName, immediate = true });
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { scene = sceneName };
			EngineHost.loads.Add(op);
			return op;
		}
	}
}
