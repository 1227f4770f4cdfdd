/*
 * Load test for ColonyCannon: Start creates 200 cannons on side First from one model and puts the
 * target on side Second, and GUI buttons fire 20 randomly picked cannons, destroy 10 random ones,
 * or add 10 more.
 */
using System.Collections.Generic;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker;
using Helpers;
using UnityEngine;

namespace Battleships.Baza.Tests
{
    public class TestPerformance : MonoBehaviour
    {
        public GameObject modelCannon;
        [CopyDeep]
        public ColonyCannon.ColonyCannonData colonyCannonData;
        public GameObject targetModel;
        public TestTargetCannon target;
        
        List<ColonyCannon> cannons = new List<ColonyCannon>();
        public void Start()
        {
            for (int i = 0; i < 200; i++)
            {
                // Each cannon gets a fresh id from GameInfo.GetUniqueID and its own instantiated
                // model.
                var cannon = new ColonyCannon(GameInfo.GetUniqueID(), GameObject.Instantiate(modelCannon), colonyCannonData, Side.First, 0, false);
                cannons.Add(cannon);
            }

            target.Side = Side.Second;
        }

        public void OnGUI()
        {
            if (GUILayout.Button("Fire"))
            {
                // Picks are independent, so the same cannon can fire more than once in one press.
                for (int i = 0; i < 20; i++)
                {
                    int n = Random.Range(0, cannons.Count - 1);
                    var c = cannons[n];
                    c.Fire();
                }
            }

            if (GUILayout.Button("Remove 10 cannon"))
            {
                for (int i = 0; i < 10; i++)
                {
                    int n = Random.Range(0, cannons.Count - 1);
                    var c = cannons[n];
                    c.Destroy();
                    // Removing the cannon inside the loop shrinks the range for the next pick.
                    cannons.Remove(c);
                }
            }
            if (GUILayout.Button("Create 10 cannon"))
            {
                for (int i = 0; i < 10; i++)
                {
                    var cannon = new ColonyCannon(GameInfo.GetUniqueID(), GameObject.Instantiate(modelCannon), colonyCannonData, Side.First, 0, false);
                    cannons.Add(cannon);
                }
            }
        }
    }
}
