// Stands in for the Unity serializer: which fields are serialized, Instantiate's copying of objects, JsonUtility, and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	/// <summary>
	/// The item name is dropped in this stub. In Unity it is the label under which the method shows
	/// in the Inspector's context menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type required;
		public RequireComponent(Type requiredComponent) { required = requiredComponent; }
	}

	internal static class Ser
	{
		internal static readonly Assembly stubs = typeof(Ser).Assembly;
		static readonly Type[] core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		/// <summary>Unity's serialized fields of a type (bases first-to-last up to the engine's own classes); with all, every field of a stand-in type.</summary>
		internal static IEnumerable<FieldInfo> Fields(Type type, bool all)
		{
			for (var t = type; t != null && t != typeof(object) && !core.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all && t.Assembly == stubs || !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						yield return f;
		}

		internal static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
	}

	/// <summary>Instantiate: copies a whole hierarchy with its components' serialized fields, re-pointing references inside the copy to the copies.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? pos = null, Quaternion? rot = null)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				var o = (Object)Ser.New(original.GetType());
				foreach (var f in Ser.Fields(original.GetType(), true)) f.SetValue(o, Copy(f.GetValue(original), map, 0));
				o.name = original.name + "(Clone)";
				return o;
			}
			var root = Tree(go, map);
			foreach (var kv in map.ToArray())
				if (kv.Key is Component c)
				{
					if (c is Behaviour b) ((Behaviour)kv.Value).on = b.on;
					foreach (var f in Ser.Fields(c.GetType(), true)) f.SetValue(kv.Value, Copy(f.GetValue(c), map, 0));
				}
			root.name = go.name + "(Clone)";
			var t = root.transform;
			bool asset = EngineHost.assetBuilding > 0;
			t.lp = pos ?? go.transform.position; t.lr = rot ?? go.transform.rotation; t.ls = go.transform.lossyScale;
			if (!asset) EngineHost.rootTs.Add(t);
			foreach (var g in root.Tree(true))
			{
				g.asset = asset;
				if (!asset) EngineHost.behaviours.AddRange(g.comps.OfType<MonoBehaviour>());
			}
			EngineHost.Refresh(root);
			return (Object)map[original];
		}

		static GameObject Tree(GameObject go, Dictionary<object, object> map)
		{
			var n = new GameObject(go.name, false) { tag = go.tag, layer = go.layer, active = go.active };
			map[go] = n;
			var t = go.transform;
			if (t.GetType() != typeof(Transform)) { n.transform = (Transform)Ser.New(t.GetType()); n.transform.go = n; n.comps[0] = n.transform; }
			n.transform.lp = t.lp; n.transform.lr = t.lr; n.transform.ls = t.ls;
			map[t] = n.transform;
			foreach (var c in go.comps.Skip(1))
			{
				var k = (Component)Ser.New(c.GetType());
				k.go = n;
				n.comps.Add(k);
				map[c] = k;
			}
			foreach (var ch in t.children)
			{
				var cg = Tree(ch.gameObject, map);
				cg.transform.parentT = n.transform;
				n.transform.children.Add(cg.transform);
			}
			return n;
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Delegate d)
				return Delegate.Combine(d.GetInvocationList().Select(x => x.Target is Object ot && map.TryGetValue(ot, out var nt)
					? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
			var t = v.GetType();
			if (depth > 8) return v;
			if (v is Array a)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (Ser.IsList(t))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(Copy(x, map, depth + 1));
				return l;
			}
			if (t.Assembly != Ser.stubs && !Ser.Serializable(t)) return v;
			var n = Ser.New(t);
			foreach (var f in Ser.Fields(t, true)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
			return n;
		}
	}

	public static class JsonUtility
	{
		internal static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			var sb = new StringBuilder();
			Write(sb, obj, obj.GetType());
			return sb.ToString();
		}

		public static T FromJson<T>(string json)
		{
			using (var doc = JsonDocument.Parse(json)) return (T)Read(doc.RootElement, typeof(T));
		}

		static void Write(StringBuilder sb, object v, Type t)
		{
			if (t == typeof(string)) sb.Append(JsonSerializer.Serialize((string)v ?? "", Plain));
			else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
			else if (t.IsEnum) sb.Append(Convert.ToInt64(v));
			else if (t == typeof(float)) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
			else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
			else if (typeof(Object).IsAssignableFrom(t)) sb.Append("{\"instanceID\":0}");
			else if (t.IsArray || Ser.IsList(t))
			{
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				sb.Append('[');
				int i = 0;
				foreach (var x in (IEnumerable)v ?? new object[0]) { if (i++ > 0) sb.Append(','); Write(sb, x, et); }
				sb.Append(']');
			}
			else
			{
				v = v ?? Ser.New(t);
				sb.Append('{');
				int i = 0;
				foreach (var f in Ser.Fields(t, false))
				{
					if (i++ > 0) sb.Append(',');
					sb.Append('"').Append(f.Name).Append("\":");
					Write(sb, f.GetValue(v), f.FieldType);
				}
				sb.Append('}');
			}
		}

		static object Read(JsonElement e, Type t)
		{
			var k = e.ValueKind;
			if (t == typeof(string)) return k == JsonValueKind.String ? e.GetString() : k == JsonValueKind.Null ? null : e.GetRawText();
			if (t == typeof(bool)) return k == JsonValueKind.True;
			if (t.IsEnum) return Enum.ToObject(t, k == JsonValueKind.Number ? e.GetInt64() : 0);
			if (t.IsPrimitive) return Convert.ChangeType(k == JsonValueKind.Number ? e.GetDouble() : 0, t, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t)) return null;
			if (t.IsArray || Ser.IsList(t))
			{
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = k == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, et)).ToArray() : new object[0];
				IList r = t.IsArray ? Array.CreateInstance(et, items.Length) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Length; i++) if (t.IsArray) r[i] = items[i]; else r.Add(items[i]);
				return r;
			}
			var o = Ser.New(t);
			if (k == JsonValueKind.Object)
				foreach (var f in Ser.Fields(t, false))
					if (e.TryGetProperty(f.Name, out var p)) f.SetValue(o, Read(p, f.FieldType));
			return o;
		}
	}
}
