/*
 * Exposes a Unity transform, and an id with two Box3 bounds for a space.
 */
using Dest.Math;
using UnityEngine;

namespace Battleships
{
    public interface ITransform
    {
        Transform Transform { get; }
    }
    
    public interface ISpace
	{
		int ID { get; }

		Box3 WalkSize { get; }
		Box3 Dimensions { get; }
	}
}
