// The studio's Gamemaker: keeps every object it built and hands out again those an IPoolObject released.
using System;
using System.Collections.Generic;
using Gamemaker.Patterns.Pool;

namespace Gamemaker.Misc
{
	public class CacherObjects<T> where T : class
	{
		private readonly Func<T> creator;
		private readonly int maxInstances;
		private readonly List<T> all = new List<T>();
		private readonly Queue<T> free = new Queue<T>();

		/// <summary>
		/// defaultInstance objects are built at once and wait to be handed out; at most maxInstances are built.
		/// </summary>
		public CacherObjects(Func<T> creator, int maxInstances = int.MaxValue, int defaultInstance = 0)
		{
			this.creator = creator;
			this.maxInstances = maxInstances;
			for (int i = 0; i < defaultInstance && all.Count < maxInstances; i++)
			{
				T obj = Create();
				if (obj != null)
				{
					free.Enqueue(obj);
				}
			}
		}

		/// <summary>
		/// A released object, else a new one; null once maxInstances are out.
		/// </summary>
		public T GetObject()
		{
			if (free.Count > 0)
			{
				return free.Dequeue();
			}
			return all.Count < maxInstances ? Create() : null;
		}

		/// <summary>
		/// Every object built so far, out or free.
		/// </summary>
		public List<T> All()
		{
			return new List<T>(all);
		}

		/// <summary>
		/// Runs destroy on every object built, out or free, and forgets them.
		/// </summary>
		public void Clear(Action<T> destroy)
		{
			all.ForEach(destroy);
			all.Clear();
			free.Clear();
		}

		private T Create()
		{
			T obj = creator();
			if (obj != null)
			{
				all.Add(obj);
				var poolObject = obj as IPoolObject;
				if (poolObject != null)
				{
					poolObject.onRelease += () =>
					{
						if (all.Contains(obj) && !free.Contains(obj))
						{
							free.Enqueue(obj);
						}
					};
				}
			}
			return obj;
		}
	}
}
