/*
 * Makes this object a sided target with parts: Start copies the inspector side into Side, collects
 * child PartObjects, registers itself with ObjectCollect and sets itself as each part's Owner.
 */
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker.Misc;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battleships.Ships
{
	public class TestTargetCapture : MonoBehaviour, ISide, IParts, ITransform
	{
		public Side side;
		public List<PartObject> Parts { get; private set; }
		public Side Side { get; set; }
		public Vector3 Position { get; private set; }
		public Transform Transform { get; private set; }

		public void Start()
		{
			Side = side;
			Parts = gameObject.GetComponentsInChildren<PartObject>().ToList();
			ObjectCollect.Registry(this);
			Transform = gameObject.GetComponent<Transform>();
			Parts.ForEach(x => x.Owner = this);
		}
	}
}
