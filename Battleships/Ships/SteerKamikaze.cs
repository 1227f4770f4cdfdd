/*
 * Kamikaze variant of Steer whose probes ignore one side's parts. ContactObstacle reports no hit
 * when the collider's PartObject has a tag containing ignoreTagPartObject or "bodyship" and its
 * owner's Side equals ignoreSideObstacle.
 */
using System;
using UnityEngine;
using Battleships.Modes;
using Gamemaker.Misc;

namespace Battleships.Ships
{
	public class SteerKamikaze : Steer
	{
		[Serializable]
		public class SteerKamikazeData : SteerData
		{
			[HideInInspector] public Side ignoreSideObstacle;
			public string ignoreTagPartObject = "bounds";
		}

		protected new SteerKamikazeData data;
		string tagPartShip = "bodyship";

		public SteerKamikaze(GameObject model, SteerData data) : base(model, data)
		{
			this.data = data as SteerKamikazeData;
		}
		public override object ContactObstacle(Vector3 point)
		{
			ray = new Ray(Transform.position, point);

			// The radius here is the full sizeXBody, twice the base sphere.
			if (Physics.SphereCast(ray, this.data.sizeXBody, out hit, point.magnitude))
			{
				PartObject _partObject = hit.collider?.gameObject.GetComponent<PartObject>();
				if (_partObject != null)
					if (_partObject.tag.Contains(data.ignoreTagPartObject) || _partObject.tag.Contains(tagPartShip))
						if ((_partObject.Owner as ISide)?.Side == data.ignoreSideObstacle)
						{
							return (null);
						}

				return (hit.collider);
			}

			return null;
		}
    }
}
