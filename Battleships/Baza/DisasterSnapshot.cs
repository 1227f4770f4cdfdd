/*
 * Plain record of a disaster: the team it concerns, its damage and its landing point.
 */
using UnityEngine;
using NavyData;

namespace Battleships.Baza
{
	public class DisasterSnapshot
	{
		public TeamSnapshot team;		
		public float damage;
		public Vector3 landing;
	}
}
