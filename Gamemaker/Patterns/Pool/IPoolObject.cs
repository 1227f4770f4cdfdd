/*
 * Raising onRelease returns the object to the ObjectPool that built it.
 */
using System;

namespace Gamemaker.Patterns.Pool
{
	public interface IPoolObject
	{
		event Action onRelease;
	}
}
