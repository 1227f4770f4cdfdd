/*
 * Wires a ChestCoins burst into a ResourcesHoower: each coin the chest spawns goes to the hoover
 * and is hidden when it reaches the magnet, and an on-screen Spawn button starts a new burst.
 */
using System;
using Gamemaker.Patterns.Pool;
using SpawnSystem;
using UISystem;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battleships.Resources
{
    public class TestResourceHoower : MonoBehaviour
    {
        public GameObject chestModel;
        public GameObject magnitHoower;

        public ChestCoins.ChestCoinsData data;
        public ResourcesHoower.ResourcesHoowerData hoowerData;

        private ChestCoins chest;
        private ResourcesHoower hoower;
                
        public void Start()
        {                        
            this.hoower = new ResourcesHoower(magnitHoower, hoowerData);
            chest = new ChestCoins(chestModel, data, "gold");
            chest.onSpawn = (x) => { hoower.AddResource(x); };
            // Runs before AddResource's handler releases the coin, so the icon disappears as it
            // arrives.
            hoower.onHoowered = (d) => { d.Hide(); };
        }

        public void OnGUI()
        {
            if (GUILayout.Button("Spawn"))
            {
                this.chest.Spawn();                            
            }
        }
    }
}
