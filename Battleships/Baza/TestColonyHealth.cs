/*
 * Scene test for ColonyHealth. On Start it builds a colony on side First from the inspector's
 * model, data and places. Its GUI buttons send a 50-damage attack from side Second at the landing
 * transform, or start and stop repair. bazaUpgradeMode turns off disaster soldiers and switches to
 * iso sprites.
 */
using System.Collections.Generic;
using Helpers;
using UnityEngine;

namespace Battleships.Baza
{
    public class TestColonyHealth : MonoBehaviour
    {
        public bool bazaUpgradeMode;
        public GameObject buildings;
        [CopyDeep]
        public ColonyHealth.ColonyHealthData data;
        public string[] buildingsId;
        public List<BuildingPlace> buildingPlaces;
        public Transform landing;


        private ColonyHealth obj;

        
        public void Start()
        {
            data.side = Modes.Side.First;
            obj = new ColonyHealth(buildings, data, buildingPlaces, !bazaUpgradeMode, bazaUpgradeMode);
        }
        public void OnGUI()
        {
            if (GUILayout.Button("Capture"))
            {
                obj.Damage(new Disasters.DisasterAttack() { amountDamage = 50, landing = landing.position, side = Modes.Side.Second});
            }
            if (GUILayout.Button("Regeneration Start"))
            {
                obj.StartRepair();
            }
            if (GUILayout.Button("Regeneration Stop"))
            {
                obj.StopRepair();
            }

        }
    }
}
