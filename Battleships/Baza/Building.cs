/*
 * Models a capturable building. The constructor derives a lowercase name key, builds the
 * building's Team and Health, and registers the building in ObjectCollect; Destroy undoes the
 * registration and disposes those reactive values and the render. Capture applies damage on behalf
 * of a side and hands ownership to that side once health falls to Min. Activate watches the team
 * side and plays the destruction render as soon as the side differs from the one held at
 * activation.
 */
using System;
using UnityEngine;
using UniRx;
using Gamemaker.Misc;
using Battleships.Modes;

namespace Battleships.Baza
{	
	public class Building
	{
		[Serializable]
		public class BuildingData
		{
			public string id;

			public Sprite renderImageSide1;
			public Sprite renderImageSide2;

			public int extendPeopleGenerate = 5;
			
			public Health.HealthData healthData;
		}

		public BuildingRender render { get; private set; }
		
		public Team Team { get; private set; }

		public Side BaseSide { get; private set; }
		
		public Health Health { get; set; }

		public string NameKey { get; private set; }

		public int NumPlace { get; private set; }
	
		private BuildingData buildingData;

		private System.IDisposable changeSide; 
		
		public Building(BuildingRender render, Side side, BuildingData buildingData, int numPlace)
		{ 
			NumPlace = numPlace;

			NameKey = buildingData.id.ToLower();

			this.buildingData = buildingData;
			this.render = render;

			BaseSide = side;
			
			Team = new Team(side);
			Team.Side.SetValueAndForceNotify(side); 
			
			Health = new Health(this.buildingData.healthData); 

			ObjectCollect.Registry(this);
		}
		
		public void Destroy()
		{
			ObjectCollect.Unregistry(this);

			changeSide?.Dispose();
			changeSide = null;
			
			// After these disposals the building's Health and Team can no longer be used.
			Health.Amount.Dispose();
			Health.Max.Dispose();
			Health.Min.Dispose();

			Team.Side.Dispose();
			
			render.Destroy();
		}
	
		/// <summary>
		/// This is the extra people count that ColonySourcePeople passes to the spawner when it
		/// adds this building as a source.
		/// </summary>
		public int GetExtendAmountPeople { get { return buildingData.extendPeopleGenerate; } }
		
		public void Activate()
		{
			changeSide?.Dispose();

			Side startSide = Team.Side.Value; 
			
			// A UniRx ReactiveProperty emits its current value on Subscribe, and that value equals
			// startSide, so activation alone never triggers the destruction.
			changeSide = Team.Side.Subscribe(x => 
			{
				if(x != startSide)
				{
					render.Destruction();
				}
			});
		}

		public void Deactivate()
		{
			changeSide?.Dispose();
			changeSide = null;
		}
		
		public float Capture(Side side, float amount)
		{	
			// The overflow is computed before the decrease, so 3 health hit by 5 gives 2.
			float remain = amount - Health.Amount.Value;
			Health.Decrease(amount);
			
			// While health stays above Min the whole hit is absorbed and 0 is returned, so no
			// overflow carries on to another target.
			if(Health.Amount.Value > Health.Min.Value) return 0;
			
			Team.Side.SetValueAndForceNotify(side);
			return remain;
		}
	}
}
