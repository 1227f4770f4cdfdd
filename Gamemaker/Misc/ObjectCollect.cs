using System;
using System.Collections.Generic;

namespace Gamemaker.Misc
{
	public static class ObjectCollect
	{
		private static readonly List<object> objects = new List<object>();

		public static event Action<object> onRegistry;
		public static event Action<object> onUnregistry;

		public static void Registry(object obj)
		{
			objects.Add(obj);
			onRegistry?.Invoke(obj);
		}

		public static void Unregistry(object obj)
		{
			if (objects.Remove(obj))
			{
				onUnregistry?.Invoke(obj);
			}
		}

		/// <summary>
		/// The first registered object that matches, or null.
		/// </summary>
		public static object Get(Predicate<object> match)
		{
			return objects.Find(match);
		}

		/// <summary>
		/// A new list of all the matching objects, in order of registry.
		/// </summary>
		public static List<object> Gets(Predicate<object> match)
		{
			return objects.FindAll(match);
		}

		/// <summary>
		/// Forgets every object; the event handlers stay.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
		}
	}
}
