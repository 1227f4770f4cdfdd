/*
 * On Start, spawns a copy of the ship prefab at this object's position and rotation, wraps it in a
 * Ships.Ship with the configured data and side, and activates it.
 */
using Gamemaker;
using Gamemaker.Misc;
using Helpers;
using UnityEngine;

namespace Battleships.Cannons
{
    public class TestTargetShip : MonoBehaviour
    {
        public Modes.Side side;
        public GameObject ship;

        [CopyDeep]
        public Ships.Ship.ShipData shipData;

        public IShip Ship { get; private set; }

        public void Start()
        {
            Ship = new Ships.Ship("Shun", Instantiate(ship, GetComponent<Transform>().position, GetComponent<Transform>().rotation), shipData, side, false);
            Ship.Activate();
        }
    }
}
