// Stands in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj, float t = 0f) { if (obj != null) EngineHost.doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }
		public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the target's hierarchy as kept, even when the target is a child
			// object. Unity applies DontDestroyOnLoad only to root objects and logs a warning for
			// a child.
			if (go != null) go.transform.root().gameObject.keep = true;
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => EngineHost.SceneObjects().Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, asset, keep;
		public Transform transform { get; internal set; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			if (register) EngineHost.Created(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => !asset && !destroyed && activeChain;
		internal bool activeChain => active && (transform.parentT == null || transform.parentT.go.activeChain);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			EngineHost.Refresh(this);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var g = EngineHost.Find(name.TrimStart('/'));
				return g != null && g.activeInHierarchy ? g : null;
			}
			return EngineHost.SceneObjects().FirstOrDefault(g => g.name == name);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(transform)) return transform;
				var old = transform;
				var t = (Transform)Activator.CreateInstance(type, true);
				t.go = this; t.lp = old.lp; t.lr = old.lr; t.ls = old.ls; t.parentT = old.parentT;
				foreach (var c in old.children) { c.parentT = t; t.children.Add(c); }
				var sib = old.Siblings();
				if (sib.Contains(old)) sib[sib.IndexOf(old)] = t;
				comps[0] = transform = t;
				old.destroyed = true;
				return t;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.required != null && GetComponent(r.required) == null) AddComponent(r.required);
			var comp = (Component)Activator.CreateInstance(type, true);
			comp.go = this;
			comps.Add(comp);
			if (comp is MonoBehaviour b && !asset)
			{
				EngineHost.behaviours.Add(b);
				EngineHost.Sync(b);
			}
			return comp;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.go.activeChain && t.go.GetComponent<T>() is T c && c != null) return c;
			return default(T);
		}

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeChain) yield break;
			yield return this;
			foreach (var c in transform.children.ToArray())
				foreach (var g in c.gameObject.Tree(includeInactive)) yield return g;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool found = false;
			foreach (var b in comps.OfType<MonoBehaviour>().ToArray())
				found |= EngineHost.Call(b, methodName, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; if (this is MonoBehaviour b) EngineHost.Sync(b); }
		}
		public bool isActiveAndEnabled => on && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = EngineHost.Method(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return EngineHost.StartRoutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in EngineHost.routines) if (c.owner == this && c.name == methodName) c.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in EngineHost.routines) if (c.owner == this && c.root == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			var v = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) lr = lr * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? rotation * translation : translation;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Siblings().Remove(this);
			parentT = p;
			Siblings().Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var s = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			EngineHost.Refresh(gameObject);
		}
		internal List<Transform> Siblings()
		{
			if (parentT != null) return parentT.children;
			return go.asset ? new List<Transform>() : EngineHost.rootTs;
		}
		internal Transform root() => parentT == null ? this : parentT.root();

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
		public void SetAsFirstSibling() { var s = Siblings(); s.Remove(this); s.Insert(0, this); }
		public void SetAsLastSibling() { var s = Siblings(); s.Remove(this); s.Add(this); }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }
	}

	public partial class RectTransform : Transform
	{
		/// <summary>
		/// In this stub, anchoredPosition is just the x and y of localPosition, with no anchors or
		/// pivot involved. In Unity it is the pivot's offset from the anchor reference point, so it
		/// matches localPosition only in particular layouts.
		/// </summary>
		public Vector2 anchoredPosition { get { return lp; } set { lp = new Vector3(value.x, value.y, lp.z); } }
	}

	public enum Space { World, Self }
}
