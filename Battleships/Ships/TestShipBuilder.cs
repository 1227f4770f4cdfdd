/*
 * Debug harness for ship-builder slots. Start builds one slot render on the scene slot model with
 * the first icon. Buttons show that slot and change its icon or its resource fill. Two more
 * buttons each clone the slot model under the same parent, adding a second or third slot with a
 * different icon. The build callback of every slot only logs.
 */
using UnityEngine;

#pragma warning disable 0649
#pragma warning disable 0168

namespace Battleships.Ships
{
	/// <summary>
	/// Тестирование работы строителя кораблей
	/// </summary>
	public class TestShipBuilder : MonoBehaviour
	{
		public ShipsBuilderRenderSettings settings;

		public GameObject slotModel;

		public float zPosSpawn = 1;

		/// <summary>Слоты</summary>
		private SlotShipRender slotRender1;
		/// <summary>Слоты</summary>
		private SlotShipRender slotRender2;
		/// <summary>Слоты</summary>
		private SlotShipRender slotRender3;

		public void Start ()
		{
			// settings.iconShips must hold at least three entries, because the buttons use indices
			// 0, 1 and 2.
			this.slotRender1 = new SlotShipRender (this.slotModel, this.settings.iconShips [0], 100f, zPosSpawn
				, (ShipBuid buid) => Debug.Log ("callback build"));
		}

		public void OnGUI ()
		{
			#region Slot 1
			if (GUILayout.Button ("Show Test Slot"))
				this.slotRender1.Show ();
			if (GUILayout.Button ("Test Slot - Change Icon"))
				this.slotRender1.SetShip (this.settings.iconShips [1]);
			if (GUILayout.Button ("Test Slot - Change Resource 70%"))
				this.slotRender1.SetResource (0.7f);
			if (GUILayout.Button ("Test Slot - Change Resource 100%"))
				this.slotRender1.SetResource (1f);
			#endregion

			#region Test Slot 2
			if (GUILayout.Button ("Add Kamikaze"))
			{
				// The clone goes under the original's parent, so the new slot sits in the same
				// hierarchy. Each click makes another clone and replaces slotRender2, which leaves
				// the earlier clone with no stored render.
				var o = GameObject.Instantiate (slotModel, slotModel.GetComponent<Transform>().parent);

				this.slotRender2 = new SlotShipRender (o, this.settings.iconShips [1], 200f, zPosSpawn
					, (ShipBuid buid) => Debug.Log ("callback build"));
				this.slotRender2.Show ();
			}
			#endregion

			#region Test Slot 3
			if (GUILayout.Button ("Add Frig"))
			{
				var o = GameObject.Instantiate (slotModel, slotModel.GetComponent<Transform>().parent);
				// Same cloning as the second slot, but with the third icon, index 2.
				this.slotRender3 = new SlotShipRender (o, this.settings.iconShips [2], 200f, zPosSpawn
					, (ShipBuid buid) => Debug.Log ("callback build"));
				this.slotRender3.Show ();
			}
			#endregion


			#region Ships
			if (GUILayout.Button ("Show Slots"))
			{
			}
			#endregion
		}
	}
}
