// The studio's Gamemaker pool: an object that hands itself back to its pool by raising onRelease.
using System;

namespace Gamemaker.Patterns.Pool
{
	public interface IPoolObject
	{
		event Action onRelease;
	}
}
