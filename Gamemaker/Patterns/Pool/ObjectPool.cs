using System;
using System.Collections.Generic;

namespace Gamemaker.Patterns.Pool
{
	public class ObjectPool<T> where T : class
	{
		private readonly Func<T> create;
		private readonly int maxCount;
		protected readonly List<T> all = new List<T>();
		private readonly Stack<T> free = new Stack<T>();

		public ObjectPool(ICreation<T> creation, int maxCount, int initialCount = 0) : this(creation.Create, maxCount, initialCount)
		{
		}

		/// <summary>
		/// initialCount objects are built at once and wait in the pool.
		/// </summary>
		public ObjectPool(Func<T> create, int maxCount, int initialCount = 0)
		{
			this.create = create;
			this.maxCount = maxCount;
			for (int i = 0; i < initialCount && all.Count < maxCount; i++)
			{
				Release(New());
			}
		}

		/// <summary>
		/// A free object, else a new one; null once maxCount objects are out.
		/// </summary>
		public T GetObject()
		{
			if (free.Count > 0)
			{
				return free.Pop();
			}
			return all.Count < maxCount ? New() : null;
		}

		/// <summary>
		/// Only this pool's objects come back, each once.
		/// </summary>
		public void Release(T obj)
		{
			if (obj != null && all.Contains(obj) && !free.Contains(obj))
			{
				free.Push(obj);
			}
		}

		/// <summary>
		/// Runs destroy on every object the pool built, out or free, and forgets them.
		/// </summary>
		public void Clear(Action<T> destroy)
		{
			all.ForEach(destroy);
			all.Clear();
			free.Clear();
		}

		private T New()
		{
			T obj = create();
			if (obj != null)
			{
				all.Add(obj);
				var poolObject = obj as IPoolObject;
				if (poolObject != null)
				{
					poolObject.onRelease += () => Release(obj);
				}
			}
			return obj;
		}
	}
}
