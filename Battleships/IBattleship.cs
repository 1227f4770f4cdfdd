/*
 * Control and identity contracts for ships: IBaseControl is an activate and deactivate switch with
 * a state flag, and IShip combines it with side, parts, tags, pooling, transform and disposal,
 * plus health, repair and death.
 */
using System;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker;
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using UnityEngine;

namespace Battleships
{	
	public interface IBaseControl
	{
		bool IsActive { get; }
		void Activate();
		void Deactivate();
	}

	public interface IShip : ISide, IParts, ITag, IPoolObject, IDestroy, ITransform, IBaseControl, IDisposable
	{
		int ID { get; }
		string Kind { get; }
		Bounds WalkSize { get; }
		void Die();
		bool IsDie { get; }
		void Repair(float amount);
		Health Health { get; }
	}

	public interface IRectTransform
	{
		RectTransform Transform { get; }
	}
}
