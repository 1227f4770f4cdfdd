/*
 * Turns a scene object into a hittable target. It registers itself in ObjectCollect so bomb
 * explosions can find it as IParts, makes itself Owner of every child PartObject, and logs the
 * mass of each impact received by its first child ReceiveImpact.
 */
using Gamemaker;
using Gamemaker.Misc;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battleships.Cannons
{
    public class TestTargetCannon : MonoBehaviour, Modes.ISide, IParts, ITransform
    {
        public Modes.Side side;

        public Modes.Side Side { get; set; }
        public List<PartObject> Parts { get; private set; }

        public void Start()
        {
            // Copies the inspector value into the property that ISide consumers read.
            Side = side;

            Parts = gameObject.GetComponentsInChildren<PartObject>().ToList();
            ObjectCollect.Registry(this);

            Transform = gameObject.GetComponent<Transform>();

            ReceiveImpact obstacleImpact = gameObject.GetComponentInChildren<ReceiveImpact>();
            // Requires a ReceiveImpact in the hierarchy, because the subscription dereferences it
            // without a check.
            obstacleImpact.onImpact += (Gamemaker.Misc.ReceiveImpact.ImpactData data) => { Debug.Log("Impact mass " + data.mass); };

            Parts.ForEach(x => x.Owner = this);
        }

        public Vector3 Position { get; private set; }
        public Transform Transform { get; private set; }
    }
}
