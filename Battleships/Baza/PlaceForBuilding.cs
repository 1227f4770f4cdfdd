/*
 * Marks a slot in the model with the place number that buildings and UI slots are matched by, plus
 * a kind string.
 */
using UnityEngine;

namespace Battleships.Baza
{
	public class PlaceForBuilding : MonoBehaviour
	{
		public int numKey;
		public string kindPlace;
	}
}
