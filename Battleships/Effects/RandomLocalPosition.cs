/*
 * Adds a random offset to the object's local position once at Start, drawing each axis separately
 * between minOffset and maxOffset instead of replacing the current position.
 */
using UnityEngine;

namespace Battleships.Effects
{
    public class RandomLocalPosition : MonoBehaviour
    {
        public Vector3 minOffset;
        public Vector3 maxOffset;

        void Start()
        {
            var x = Random.Range(minOffset.x, maxOffset.x);
            var y = Random.Range(minOffset.y, maxOffset.y);
            var z = Random.Range(minOffset.z, maxOffset.z);

            var coordinate = gameObject.GetComponent<Transform>();
            coordinate.localPosition = new Vector3(coordinate.localPosition.x + x, coordinate.localPosition.y + y, coordinate.localPosition.z + z);
        }
    }
}
