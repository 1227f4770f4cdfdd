/*
 * Places capturable buildings on the numbered slots of a colony model and tracks which side owns
 * the colony as a whole. The constructor matches each BuildingPlace to a slot's render settings
 * and to building data, and hides any slot left unused. It then subscribes to every building's
 * side, so the colony's team switches once none of its buildings is left on its side. Disaster
 * attacks that arrive through a ReceiveDisaster component go to Damage, which captures the nearest
 * opposing buildings either at once or after a pooled soldier walks there. Repair runs once per
 * second through RegeneratorHealth and pushes capture toward the colony's current side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker;
using Helpers;
using UnityEngine;
using UniRx;

namespace Battleships.Baza
{
	public class ColonyHealth
	{
		[Serializable]
		public class ColonyHealthData
		{
			/// <summary>
			/// Damage per soldier: Damage divides an attack's amount by this to decide how many
			/// buildings the attack reaches and how much each one receives.
			/// </summary>
			public float amountHealthPeerSoldier = 50;
			[CopyDeep]
			public RegeneratorHealth.RegeneratorHealthData regenData;
			[CopyDeep]
			public Gamemaker.Misc.Health.HealthData healthData;
			[CopyDeep]
			public DisasterSoldier.DisasterSoldierData desasterSoldierData;
			/// <summary>
			/// Starting side for the team and for every building that the constructor and
			/// AddBuilding create; it is set from code rather than in the inspector.
			/// </summary>
			[HideInInspector]
			public Side side;
			[CopyDeep]
			public List<Building.BuildingData> buildingsData;
		}
		
		private ColonyHealthData data;
		/// <summary>
		/// Kept so that the preview and AddBuilding can look up slots and sprite collections again
		/// after construction.
		/// </summary>
		private GameObject rootModel;
		/// <summary>
		/// When true, both sides use the iso sprite instead of the per-side top-down sprites.
		/// </summary>
		private bool isoRender;

		public RegeneratorHealth RegenerationHealth { get; set; }
		public Team MyTeam { get; set; }
		/// <summary>
		/// Raised with a building's place number whenever that building's side notification fires.
		/// </summary>
		public Action<int> onChangedSideBuilding;

		/// <summary>
		/// Neutral preview render shown by ShowPreviewBuilding, next to the real building it hides;
		/// HidePreviewBuilding shows that building again.
		/// </summary>
		private BuildingRender previewBuilding;
		private Building hideCurrentBuilding;
        private List<Building> buildings = new List<Building>();
		/// <summary>
		/// Pools of ten soldiers per attacking side, filled only when the constructor runs with
		/// isDisaster and finds at least one slot; otherwise they stay empty.
		/// </summary>
		private List<DisasterSoldier> disasterSoldierSide1 = new List<DisasterSoldier>();
		private List<DisasterSoldier> disasterSoldierSide2 = new List<DisasterSoldier>();
    
        public ColonyHealth(GameObject gameObject, ColonyHealthData data, List<BuildingPlace> ids, bool isDisaster = true, bool isoRender = false)
        {
            this.isoRender = isoRender;
            this.data = data;
            this.rootModel = gameObject;

            // Includes inactive children so slots hidden in the model are still found; the list
            // shrinks as slots are used.
            var renderSettings = gameObject.GetComponentsInChildren<BuildingRenderSettings>(true).ToList();
            if (isDisaster && renderSettings.Count > 0)
			{
                for (int i = 0; i < 10; i++)
                {
                    // Soldier models for both pools come from the first slot's settings only.
                    disasterSoldierSide1.Add(new DisasterSoldier(UnityEngine.Object.Instantiate(renderSettings[0].modelDesaterSoldierSide1), data.desasterSoldierData));
                }
                for (int i = 0; i < 10; i++)
                {
                    disasterSoldierSide2.Add(new DisasterSoldier(UnityEngine.Object.Instantiate(renderSettings[0].modelDesaterSoldierSide2), data.desasterSoldierData));
                }
            }
        
            foreach (BuildingPlace build in ids)
			{
                // Case-insensitive id match; null when no building data matches.
                var buildingSettings = data.buildingsData.FirstOrDefault(x => x.id.ToLower() == build.nameKey.ToLower());
                // Each used slot is removed at the end of its iteration, so once every slot is
                // taken the remaining places are skipped.
                if (renderSettings.Count == 0)
                {
                    break;
                }
                var settings = renderSettings.FirstOrDefault(x => x.GetComponent<PlaceForBuilding>()?.numKey == build.numePlace);
                // Sprite entries are matched against the lowercased place key, so their nameKey
                // must be stored in lowercase to be found.
                var setting = rootModel.GetComponent<CollectionBuildingSpriteSettings>().sprites
                                                                 .FirstOrDefault(x => x.nameKey == build.nameKey.ToLower());
                if (isoRender)
                {
                    settings.renderImageSide1 = setting.spriteIso;
                    settings.renderImageSide2 = setting.spriteIso;
					        
                }
                else
                {
                    settings.renderImageSide1 = setting.spriteTopSide1;
                    settings.renderImageSide2 = setting.spriteTopSide2;
                }
                settings.gameObject.SetActive(true);
                var render = new BuildingRender(settings, data.side);
                buildings.Add(new Building(render, data.side, buildingSettings, build.numePlace));
                // Removing the slot keeps it from being matched again and from being hidden by the
                // next step.
                renderSettings.Remove(settings);
            }
			renderSettings.ForEach(x => x.gameObject.SetActive(false));
        
            RegenerationHealth = new RegeneratorHealth(data.regenData);
            MyTeam = new Team(data.side);
			// Side tracking is set up before the buildings are activated, the same order
			// AddBuilding uses.
			buildings.ForEach(FollowSide);

			if (isDisaster)
			{
				var receiver = gameObject.GetComponentInChildren<Battleships.Disasters.ReceiveDisaster>();
				if (receiver != null)
				{
					receiver.onAttack += (x) => Damage(x);
				}
			}
            buildings.ForEach(x => x.Activate());
        }

        public void Destroy()
		{
			disasterSoldierSide1.ForEach(x => x.Destroy());
			disasterSoldierSide2.ForEach(x => x.Destroy());
			buildings.ForEach(x => x.Destroy());
			if (rootModel != null)
            {
                UnityEngine.Object.Destroy(rootModel);
            }
        }

        public void Damage(Disasters.DisasterAttack attack)
		{
			// Buildings nearest the landing point come first, so they are hit first.
			var result = buildings.OrderBy(x => Vector3.Distance(x.render.Transform.position, attack.landing));
			float r = attack.amountDamage;
			// Example with 50 per soldier: 150 damage gives d = 3 and r = 50 per building; 80
			// damage gives d = 1 and r stays 80; 30 damage gives d = 0, and only the nearest
			// opposing building is hit.
			int d = Mathf.FloorToInt(r / data.amountHealthPeerSoldier);
			if (d >= 2)
			{
				r /= d;
			}
			// Soldiers come from the attacking side's pool: First uses pool 1 and any other side
			// uses pool 2.
			List<DisasterSoldier> des = disasterSoldierSide2;
			if (attack.side == Side.First)
			{
				des = disasterSoldierSide1;
			}
			foreach(Building building in result)
			{
				if (building.Team.Side.Value != attack.side )
				{
					// If every pooled soldier is busy or the pool is empty, the capture happens at
					// once instead of after the walk.
					var ds = des.FirstOrDefault(x => !x.Active);
					ds?.Activate();
					ds?.Move(attack.landing, building.render.Transform.position, ()=> building.Capture(attack.side, r));
					if (ds == null)
					{
						building.Capture(attack.side, r);
					}
					// Each hit lowers d, and a hit made when d is already 0 ends the loop, so at
					// most d + 1 opposing buildings are hit; buildings already on the attacking
					// side are passed over without counting.
					if (d >= 0 && d != 0)
					{
						d--;
					}
					else
					{
						break;
					}
				}
			}
		}

		public void StartRepair()
		{
			// The side is read on each tick, so repair follows the colony if its team changes
			// while regeneration runs.
			RegenerationHealth.Start(x => Repair(MyTeam.Side.Value, x));
		}

		public void StopRepair()
		{
			RegenerationHealth.Stop();
		}

        public void ShowPreviewBuilding(int numPlace, string nameKey)
		{
			// The building already on that slot is only hidden, not destroyed, so
			// HidePreviewBuilding can show it again with its base side.
			var currBuild = buildings.FirstOrDefault(x=>x.NumPlace == numPlace);
			if (currBuild != null)
			{
				currBuild.render.Hide(currBuild.BaseSide);
				hideCurrentBuilding = currBuild;
			}


			var renderSettings = rootModel.GetComponentsInChildren<BuildingRenderSettings>(true).ToList();
			if (renderSettings.Count == 0)
			{
				return;
			}
			var settings = renderSettings.FirstOrDefault(x => x.GetComponent<PlaceForBuilding>()?.numKey == numPlace);
			settings.gameObject.SetActive(true);
			// Unlike AddBuilding and the constructor, nameKey is compared as given here, without
			// lowercasing.
			var buildingSettings = rootModel.GetComponent<CollectionBuildingSpriteSettings>().sprites.
												      FirstOrDefault(x => x.nameKey == nameKey);
			if (isoRender)
			{
				settings.renderImageSide1 = buildingSettings.spriteIso;
				settings.renderImageSide2 = buildingSettings.spriteIso;
			}
			else
			{
				settings.renderImageSide1 = buildingSettings.spriteTopSide1;
				settings.renderImageSide2 = buildingSettings.spriteTopSide2;
			}

			previewBuilding = new BuildingRender(settings, Side.None);
			previewBuilding.Show(Side.None);
		}

		public void HidePreviewBuilding()
		{
			hideCurrentBuilding?.render.Show(hideCurrentBuilding.BaseSide);
			previewBuilding?.Hide(Side.None);
			previewBuilding = null;
		}

		private void FollowSide(Building x)
		{
			// When a building's side changes and no building remains on the colony's side, the
			// colony's team takes the new side; forced notification fires even if the value is
			// unchanged.
			x.Team.Side.Subscribe((s) =>
			{
				onChangedSideBuilding?.Invoke(x.NumPlace);
				if (!buildings.Exists(t => t.Team.Side.Value == MyTeam.Side.Value))
				{
					MyTeam.Side.SetValueAndForceNotify(s);
				}
			});
		}

		public void AddBuilding(int numPlace, string nameKey)
		{
			// Replaces any building already on the slot: the old one is destroyed and removed from
			// the list before the new one is built.
			var currBuild = buildings.FirstOrDefault(x => x.NumPlace == numPlace);
			if (currBuild != null)
			{

				currBuild.Destroy();
				buildings.Remove(currBuild);
			}

			var renderSettings = rootModel.GetComponentsInChildren<BuildingRenderSettings>(true).ToList();
			var buildingSettings = data.buildingsData.FirstOrDefault(x => x.id.ToLower() == nameKey.ToLower());
			if (renderSettings.Count == 0)
			{
				return;
			}
			var settings = renderSettings.FirstOrDefault(x => x.GetComponent<PlaceForBuilding>()?.numKey == numPlace);
			settings.gameObject.SetActive(true);
			var setting = rootModel.GetComponent<CollectionBuildingSpriteSettings>().sprites.FirstOrDefault(x => x.nameKey == nameKey.ToLower());
			if (isoRender)
			{
				settings.renderImageSide1 = setting.spriteIso;
				settings.renderImageSide2 = setting.spriteIso;

			}
			else
			{
				settings.renderImageSide1 = setting.spriteTopSide1;
				settings.renderImageSide2 = setting.spriteTopSide2;
			}
			var render = new BuildingRender(settings, data.side);
			// New buildings start on the side from data, not on the colony's current team side.
			var building = new Building(render, data.side, buildingSettings, numPlace);
			buildings.Add(building);
			FollowSide(building);
			building.Activate();
		}

		public void Capitulation(Side side)
		{
			// Every building is captured with an amount of 1000 for the given side, and then each
			// one plays its destruction.
			buildings.ForEach(x => x.Capture(side, 1000f));
			buildings.ForEach(x => x.render.Destruction());
		}

		public int Count()
		{
			return buildings.FindAll(x => x.Health.Amount01 > 0).Count;
		}

		public int CountDestroyed()
		{
			// A tolerance of 0.0001 counts near-zero health as destroyed.
			return buildings.FindAll(x => x.Health.Amount.Value <= 0.0001f).Count;
		}
		private void Repair(Side side, float amountRepair)
		{
			// Buildings already on the given side are skipped; for the others, Capture's return
			// value becomes the amount left for the next building, and the loop ends as soon as
			// that amount is exactly 0.
			float rep = amountRepair;
			foreach(var x in buildings)
			{
				if (x.Team.Side.Value != side)
				{
					rep = x.Capture(side, rep);
				}
				if (rep == 0)
				{
					break;
				}
			}
		}

	}
	
}
