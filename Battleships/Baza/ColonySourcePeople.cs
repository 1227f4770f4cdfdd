/*
 * Wraps a SourcePeople spawner placed on a game object and feeds it a side's buildings. Activate
 * finds the registered buildings that both belong to the side now and had it as their base side.
 * It adds each one as a source weighted by its extra people count, and subscribes so that a
 * building is removed as a source once its side changes. StartSpawnGenerator runs Spawning as a
 * Task, which spawns once per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battleships.People;
using Battleships.Modes;
using Gamemaker.Misc;
using UniRx;
using TaskManager;

namespace Battleships.Baza 
{
	public class ColonySourcePeople
	{
		private Task generator;
		private SourcePeople source;
		
		public ColonySourcePeople(GameObject go, SourcePeople.SourcePeopleData sourcePeopleData)
		{
			Transform pointSource = go.GetComponent<Transform>();
			source = new SourcePeople(pointSource.gameObject, sourcePeopleData);
		}
		
		public void Destroy()
		{
			generator?.Stop();	
			source.Destroy();	
		}
		
		public void Activate(Side side)
		{
			List<Building> buildings = ObjectCollect.Gets(x => x is Building && (x as Building).Team.Side.Value == side && (x as Building).BaseSide == side).ConvertAll(x => x as Building);

			// These subscriptions are made before the sources are added; each one emits the
			// current side first, which equals side, so nothing is removed at this point.
			buildings.ForEach(x => x.Team.Side.Subscribe(s =>
			{
				if(s != side)
				{
					source.RemoveSource(x.render.Transform.GetInstanceID());
				}
			}));
		
			buildings.ForEach(x => source.AddSource(x.render.Transform.GetInstanceID(), x.render.Transform, x.GetExtendAmountPeople)); 
		}
		
		public void StartSpawnGenerator(Side side)
		{
			// Any running generator is stopped first, so two Spawning loops never feed the same
			// source.
			if(generator != null && generator.Running) generator?.Stop();
			generator = new Task(Spawning(side), true);
		}
		
		public void StopSpawnGenerator()
		{
			generator?.Stop();
		}
		
		public void AddSource(int id, Transform source, int extAmountPeople)
		{
			this.source.AddSource(id, source, extAmountPeople);
		}
		
		public void RemoveSource(int id)
		{
			source.RemoveSource(id);
		}
			
		public IEnumerator Spawning(Side side)
		{
			while(true)
			{
				source.Spawn(side, UnityEngine.Time.deltaTime);
				
				// With fewer than three sources, each spawn is followed by a three-second pause,
				// so two sources give about one Spawn call every three seconds.
				if(source.CountSource() < 3)
				{
					yield return new WaitForSeconds(3);
				}
				
				yield return null;
			}
		}		
	}
}
