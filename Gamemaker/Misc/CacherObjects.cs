using System;
using System.Collections.Generic;
using Gamemaker.Patterns.Pool;

namespace Gamemaker.Misc
{
	public class CacherObjects<T> : ObjectPool<T> where T : class
	{
		public CacherObjects(Func<T> creator, int maxInstances = int.MaxValue, int defaultInstance = 0) : base(creator, maxInstances, defaultInstance)
		{
		}

		/// <summary>
		/// Every object built so far, out or free.
		/// </summary>
		public List<T> All()
		{
			return new List<T>(all);
		}
	}
}
