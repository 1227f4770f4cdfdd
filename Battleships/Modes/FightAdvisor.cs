/*
 * Emits gameplay tip keys through onTip for a battle player, driven by coroutines run as
 * TaskManager tasks. The constructor starts DemoBuildShip, which waits two seconds and then
 * repeats the build-ship tip and demo until the player has a ship. When that task finishes on its
 * own rather than through a manual stop, Update replaces it and checks the remaining tips every
 * three seconds. Destroy stops whichever task is current.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

namespace Battleships.Modes
{
	public class FightAdvisor
	{
		public int tipBuildShipCountShow = 0;
		public string tipBuildShip = "tipBuildShip";
		public int tipResourceCollectionpCountShow = 0;
		public string tipResourceCollection = "tipResourceCollection";
		public int tipBuildMoreShippCountShow = 0;
		public string tipBuildMoreShip = "tipBuildMoreShip";
		public int tipCaptureEnemyIslandpCountShow = 0;
		public string tipCaptureEnemyIsland = "tipCaptureEnemyIsland";
		public int tipFirstBuildingCptpCountShow = 0;
		public string tipFirstBuildingCpt = "tipFirstBuildingCpt";


		public Action<string> onTip;
		public Action onDemoBuildShip;
		private Players.BattlePlayer player;
		private string lastMsg;
		public FightAdvisor(Players.BattlePlayer player)
		{
			this.player = player;
			task = new TaskManager.Task(DemoBuildShip());
			task.Finished += (manual) =>
			                 {
				                 if (!manual) 
					                 task= new TaskManager.Task(Update());
			                 };
			
			Helpers.Logger.Log.Info("Create fight advisor");
		}
		private TaskManager.Task task;

		public void Destroy()
		{
			task?.Stop();
			task = null;
		}
		private IEnumerator Update()
		{
			while (true)
			{
				// Fires when people drop below half of max, for example 40 of 100. It is shown at
				// most twice in total and never twice in a row.
				if (player.People.Counter.Amount.Value < player.People.Counter.Max.Value * 0.5f
					&& lastMsg!= tipResourceCollection
				    && tipResourceCollectionpCountShow <= 1)
				{
					tipResourceCollectionpCountShow++;
					lastMsg = tipResourceCollection;
					onTip?.Invoke(tipResourceCollection);
					yield return new WaitForSeconds(3f);
					continue;
				}
				if(player.View.Ships(Side.First).Count == 0)
				{
					// Fires above 98% of max, for example 99 of 100, while there are no ships yet.
					// Counts 0 and 1 pass the check, so it is shown at most twice.
					if (player.People.Counter.Amount.Value > player.People.Counter.Max.Value*0.98f
					    && lastMsg != tipBuildShip
					    && tipBuildShipCountShow <= 1)
					{
						tipBuildShipCountShow++;
						lastMsg = tipBuildShip;
						onTip?.Invoke(tipBuildShip);
						yield return new WaitForSeconds(3f);
						continue;
					}
				}
				else
				{
					if(player.People.Counter.Amount.Value > player.People.Counter.Max.Value*0.98f
					   && lastMsg != tipBuildMoreShip
					   && tipBuildMoreShippCountShow <= 1)
					{
						tipBuildMoreShippCountShow++;
						lastMsg = tipBuildMoreShip;
						onTip?.Invoke(tipBuildMoreShip);
						yield return new WaitForSeconds(3f);
						continue;
					}
				}
				
				// Shown only once, and never right after the resource tip.
				if(lastMsg != tipCaptureEnemyIsland
				   && lastMsg != tipResourceCollection
				   && tipCaptureEnemyIslandpCountShow < 1)
				{
					tipCaptureEnemyIslandpCountShow++;
					lastMsg = tipCaptureEnemyIsland;
					onTip?.Invoke(tipCaptureEnemyIsland);
					yield return new WaitForSeconds(3f);
					continue;
				}
				// Sends an empty key every three seconds when no tip applies.
				onTip?.Invoke("");
				yield return new WaitForSeconds(3f);
			}
		}

		IEnumerator DemoBuildShip()
		{
			yield return new WaitForSeconds(2);
			onDemoBuildShip?.Invoke();
			var lastTimeShowDemo = 0f;
			while (true)
			{
				yield return null;
				if (player.View.Ships(Side.First).Count == 0)
				{
					// lastTimeShowDemo starts at 0, so once 3.5 s have passed since startup, the
					// first loop frame repeats the demo at once. After that, repeats are at least
					// 3.5 s of real time apart, regardless of time scale.
					if (Time.realtimeSinceStartup - lastTimeShowDemo > 3.5f)
					{
						lastTimeShowDemo = Time.realtimeSinceStartup;
						lastMsg = tipBuildShip;
						onTip?.Invoke(tipBuildShip);
						onDemoBuildShip?.Invoke();
					}
				}
				else
					break;
			}
		}
		IEnumerator BuildingCapture()
		{
			yield return new WaitForSeconds(1f);
			onTip?.Invoke(tipCaptureEnemyIsland);
			yield return new WaitForSeconds(25f);
			onTip?.Invoke(tipCaptureEnemyIsland);
		}
	}
}
