/*
 * Each time the component is enabled, adds the force vector to the Rigidbody of every listed
 * GameObject and, when forceParentGameObject is set, to the parent's Rigidbody.
 */
using UnityEngine;

namespace EffectSystem
{
    public class Force : MonoBehaviour
    {
        public Vector3 force;
        public bool forceParentGameObject;
        public GameObject[] gameObjects;
        public ForceMode forceMode;

        public void OnEnable()
        {
            MakeForce(force, gameObjects);
        }

        public void MakeForce(Vector3 force, GameObject[] gameObjects)
        {
            if (forceParentGameObject)
            {
                // The parent's push is converted from this object's local space to world space by
                // TransformDirection, while the listed objects receive the raw vector in world
                // space; the object must have a parent when the flag is set.
                Rigidbody rigidbody = transform.parent.GetComponent<Rigidbody>();
                if (rigidbody != null)
                    rigidbody.AddForce(transform.TransformDirection(force), forceMode);
            }

            foreach (GameObject gameObject in gameObjects)
            {
                Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
                if (rigidbody != null)
                    rigidbody.AddForce(force, forceMode);
            }
        }
    }
}
