// Stand-in for Unity's UnityEngine.Component and Behaviour: a part of a GameObject, with the life-cycle state the frame driver uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, live, started, destroying;
		internal System.Reflection.MethodInfo[] magic;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string tag) { return owner.CompareTag(tag); }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessage(methodName, value, options); }

		internal virtual bool EnabledFlag { get { return true; } }

		// Brings Awake/OnEnable/OnDisable up to date with the object's active state and the enabled flag.
		internal void RefreshState()
		{
			if (destroyed || owner == null) return;
			bool active = owner.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				EngineLoop.Call(this, Magic.Awake);
				if (destroyed || owner == null) return;
				active = owner.activeInHierarchy;
			}
			bool on = active && EnabledFlag && !destroying;
			if (on != live)
			{
				live = on;
				EngineLoop.Call(this, on ? Magic.OnEnable : Magic.OnDisable);
			}
			if (!owner.activeInHierarchy && this is MonoBehaviour mb) mb.StopAllCoroutines();
		}
	}

	public class Behaviour : Component
	{
		bool enabledField = true;
		public bool enabled { get { return enabledField; } set { if (enabledField == value) return; enabledField = value; RefreshState(); } }
		public bool isActiveAndEnabled { get { return enabledField && owner != null && owner.activeInHierarchy; } }
		internal override bool EnabledFlag { get { return enabledField; } }
	}
}
