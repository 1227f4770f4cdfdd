/*
 * On Start, moves each listed bird to a point taken from a circular spawn area built from the area
 * data and this object's transform.
 */
using System.Collections.Generic;
using UnityEngine;
using Battleships.Modes;

namespace Battleships.Baza
{
	public class SpawnBirds : MonoBehaviour 
	{
		public SpawnSystem.SpawnAreaCircle.SpawnAreaCircleData area;
	
		public List<Transform> instanceBirds = new List<Transform>();
	
		private SpawnSystem.SpawnAreaCircle spawner;
	
		public void Start()
		{	
			spawner = new SpawnSystem.SpawnAreaCircle(GetInstanceID(), area, GetComponent<Transform>());
		
			foreach(Transform t in instanceBirds)
			{
				t.position = spawner.GetPoint();
			}
			
		}
	
	}
}
