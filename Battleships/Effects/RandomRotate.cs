/*
 * On start, turns the object about axis by a random angle from zero to maxAngle.
 */
using UnityEngine;

namespace Battleships.Effects
{
    public class RandomRotate : MonoBehaviour
    {
        public float maxAngle;
        public Vector3 axis;
        
        // Use this for initialization
        private void Start ()
        {
            var tr = gameObject.GetComponent<Transform>();

            tr.Rotate(axis, Random.Range(0f, maxAngle));
        }
    }
}
