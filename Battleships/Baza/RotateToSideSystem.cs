/*
 * Turns a transform a step toward the local direction To, with localAxis as its up, on each Rotate
 * call.
 */
using UnityEngine;

namespace Battleships.Baza
{
	public class RotateToSideSystem 
	{
		[System.Serializable]
		public class RotateSystemData
		{
			public Vector3 localAxis;
			public float speed;
		}
	
		protected RotateSystemData data;
	
		public Vector3 To { get; set; }
		
		public Transform RotateObj { get; set; }
		
		public RotateToSideSystem(RotateSystemData data)
		{
			this.data = data;
		}
	
		public void Rotate()
		{
			if(RotateObj != null)
			{
				// To is converted from local space on every call, so the target turns along with
				// the object and a sideways To never settles, which gives a steady circling. The
				// step is capped at speed times deltaTime degrees, so speed 90 at 60 fps gives 1.5
				// degrees per frame.
				RotateObj.rotation = Quaternion.RotateTowards(RotateObj.rotation,
															  Quaternion.LookRotation(RotateObj.TransformDirection(To),
																					  RotateObj.TransformDirection(data.localAxis)),
															  data.speed * Time.deltaTime);
			}
		}

	}
}
