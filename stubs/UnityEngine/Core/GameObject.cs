// Stand-in for Unity's UnityEngine.GameObject: a named, tagged, activatable holder of components in the one scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool registered;
		Transform transformField;

		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true, components) { }
		internal GameObject(string name, bool register, params Type[] types)
		{
			this.name = name;
			transformField = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transformField);
			if (register) { registered = true; all.Add(this); }
			foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub accepts any string as a tag. Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// This stub keeps any int as the layer. Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			transformField.RefreshTree();
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			EngineLoop.Register(c);
		}

		internal void ReplaceTransform(Transform t)
		{
			Transform old = transformField;
			t.owner = this;
			components[components.IndexOf(old)] = t;
			EngineLoop.Unregister(old);
			EngineLoop.Register(t);
			transformField = t;
			t.TakeOver(old);
			old.destroyed = true;
		}

		internal Component AddComponentRaw(Type type)
		{
			if (type == typeof(RectTransform) && !(transformField is RectTransform)) { ReplaceTransform(new RectTransform()); return transformField; }
			if (typeof(Transform).IsAssignableFrom(type)) return transformField;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// Only the first type named in each RequireComponent is added here. Unity also adds
			// the second and third types the attribute can name.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			var c = AddComponentRaw(type);
			c.RefreshState();
			return c;
		}

		IEnumerable<Component> Live(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return Live(type).FirstOrDefault(); }
		public T[] GetComponents<T>() { return Live(typeof(T)).Cast<T>().ToArray(); }

		IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transformField)
				foreach (var go in child.gameObject.Tree(includeInactive)) yield return go;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return Tree(includeInactive).SelectMany(g => g.Live(type)).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Tree(includeInactive).SelectMany(g => g.Live(typeof(T))).Cast<T>().ToArray(); }

		// Calls the named method (with no or one argument) on every script of this object.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
					if (m == null) continue;
					received = true;
					EngineLoop.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
					break;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by a path of names separated by '/'.
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (var go in all.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == path[i]; i--) t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		/// <summary>
		/// Here a tag that no object carries gives null, whether or not the tag is defined. Unity
		/// throws when the tag is not defined in the project.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray(); }

	}
}
