/*
 * Moves a transform along a local forward direction each time Movable is called and does nothing
 * until MovableObj is set.
 */
using UnityEngine;

namespace Battleships.Baza
{
	public class MovableSystem 
	{
		[System.Serializable]
		public class MovableSystemData
		{
			public Vector3 localForward;
			public float speed;
		}
	
		protected MovableSystemData data;
	
		public Transform MovableObj { get; set; }

		public MovableSystem(MovableSystemData data)
		{
			this.data = data;
		}
	
		public void Movable()
		{
			if(MovableObj != null)
			{
				// TransformDirection turns the local vector into world space, so the path follows
				// the object's rotation, and deltaTime makes speed per second: speed 2 at 0.02 s
				// moves 0.04.
				MovableObj.position += MovableObj.TransformDirection(data.localForward) * (data.speed * Time.deltaTime);
			}
		}
	
	}
}
