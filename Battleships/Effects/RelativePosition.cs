/*
 * Each frame, sets the local position to the position captured at Start plus relativePos, so the
 * offset is applied once and does not build up.
 */
using UnityEngine;

namespace Battleships.Effects
{
    public class RelativePosition : MonoBehaviour
    {
        public Vector3 relativePos;
        
        private Transform tr;
        private Vector3   startPos;

        private void Start()
        {
            tr       = GetComponent<Transform>();
            startPos = tr.localPosition;
        }

        private void onEnable()
        {
            startPos = tr.localPosition;
        }

        private void Update()
        {
            tr.localPosition = startPos + relativePos;
        }
    }
}
