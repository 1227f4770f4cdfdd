// Stand-in for Unity's UnityEngine.Object: identity, Unity's null semantics for destroyed objects, Destroy, Instantiate, FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int lastId;
		int id;
		string ownName = "";
		internal bool destroyed;

		public virtual string name { get { return ownName; } set { ownName = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { if (id == 0) id = System.Threading.Interlocked.Decrement(ref lastId); return id; }
		public override int GetHashCode() { return GetInstanceID(); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destroyed at the end of the current frame, or t seconds (game time) later.
		public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) EngineLoop.QueueDestroy(obj, t); }
		/// <summary>
		/// Does nothing in this stub, which has no scenes. In Unity, the target object is kept
		/// alive when a new scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in GameObject.all)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, Tuple.Create(position, rotation)); }

		static Object Clone(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> placement)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>();
			if (source == null)
			{
				Object copy = (Object)New(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var made = new List<GameObject>();
			GameObject root = CloneTree(source, map, made);
			root.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform && !(pair.Key is RectTransform))) CopyFields(pair.Key, pair.Value, map, 0);
			if (parent != null) root.transform.SetParent(parent, worldStays);
			if (placement != null) { root.transform.position = placement.Item1; root.transform.rotation = placement.Item2; }
			foreach (var go in made) go.registered = true;
			GameObject.all.AddRange(made);
			foreach (var go in made) if (go.activeInHierarchy) foreach (var c in go.components.ToArray()) c.RefreshState();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
		{
			var go = new GameObject(src.name, false);
			go.tag = src.tag; go.layer = src.layer; go.activeSelf = src.activeSelf;
			made.Add(go);
			map[src] = go;
			if (src.transform is RectTransform) go.ReplaceTransform(new RectTransform());
			Transform st = src.transform, dt = go.transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			map[st] = dt;
			foreach (var c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponentRaw(c.GetType());
			foreach (Transform child in st)
				CloneTree(child.gameObject, map, made).transform.SetParent(dt, false);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Object).Assembly;

		// Unity copies the serialized fields of scripts (public or [SerializeField], not [NonSerialized]);
		// engine components copy all their state. References into the cloned hierarchy are remapped.
		static FieldInfo[] CopyableFields(Type type)
		{
			lock (fieldCache)
			{
				if (fieldCache.TryGetValue(type, out var fields)) return fields;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly && !(t.Assembly == engine) || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsNotSerialized && t.Assembly != engine) continue;
						if (t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
					}
				return fieldCache[type] = list.ToArray();
			}
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			bool engineType = from.GetType().Assembly == engine;
			foreach (var f in CopyableFields(from.GetType()))
			{
				object v = CopyValue(f.GetValue(from), map, depth, engineType);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		static readonly object Skip = new object();

		// A new instance by its parameterless constructor (field initializers run), or a blank one where there is none.
		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool keepOthers)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			if (depth > 10) return keepOthers ? v : Skip;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1, keepOthers); if (e != Skip) na.SetValue(e, i); }
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { object c = CopyValue(e, map, depth + 1, keepOthers); nl.Add(c == Skip ? null : c); }
				return nl;
			}
			if (t.IsValueType) return v;
			if (t.IsSerializable && !(v is Delegate) && !(v is IDictionary))
			{
				object n = New(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return keepOthers ? v : Skip;
		}
	}
}
