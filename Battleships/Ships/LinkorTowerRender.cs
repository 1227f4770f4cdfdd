/*
 * Holds a tower's model and transform, exposes its facing, turns it toward points on the
 * horizontal plane, and destroys its game object on request.
 */
using System;
using UnityEngine;

namespace Battleships.Ships
{
    public class LinkorTowerRender
    {
        protected GameObject  model;
        public    Transform   Transform { get; private set; }

        public LinkorTowerRender(GameObject modelInstance)
        {
            model            = modelInstance;
            Transform = modelInstance.GetComponent<Transform>();
        }

        /// <summary>
        /// Checked so that destroying twice, or after the object is gone, does nothing.
        /// </summary>
        public void Destroy()
        {
            if (Transform != null)
            {
                UnityEngine.Object.Destroy(Transform.gameObject);
            }
        }

        /// <summary>
        /// Reads the tower's forward vector, or zero once its transform no longer exists.
        /// </summary>
        public Vector3 Direction
        {
            get
            {
                if (Transform == null)
                {
                    return Vector3.zero;
                }

                return Transform.forward;
            }
            private set => Transform.localRotation = Quaternion.LookRotation(value, Vector3.up);
        }

        /// <summary>
        /// The target is moved to the tower's own height so the tower turns only around the
        /// vertical axis.
        /// </summary>
        public void LookAt(Vector3 point)
        {
           point.y = Transform.position.y;
            Transform.LookAt(point);
         }
    }
}
