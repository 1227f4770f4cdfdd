/*
 * Finds every object in a model's hierarchy whose name matches nameCannonObject and wraps each in
 * a ShipCannon with the shared settings and source id. Activate and Deactivate are passed to each
 * cannon; with no matches the list is empty and every call does nothing.
 */
using System.Collections.Generic;
using Helpers;
using UnityEngine;

namespace Battleships.Ships
{
    public class MasterCannons
    {
        List<ShipCannon> cannons=new List<ShipCannon>();
        public MasterCannons(int idSource, GameObject model, ShipCannon.ShipCannonData data)
        {
            var cannonData = data;
           
            var cannonObjs = HierarchyHelpers.GetAllGameObjects(model).FindAll(x => x.name == cannonData.nameCannonObject);

            foreach (GameObject cannon in cannonObjs)
            {
                cannons.Add(new ShipCannon(idSource, cannon, cannonData));
            }
         
        }
        
        /// <summary>
        /// After the list is cleared, later Activate or Deactivate calls reach no cannons.
        /// </summary>
        public void Destroy()
        {
            cannons.ForEach(x=>x.Destroy());
            cannons.Clear();
        }
        
        public void Activate(Modes.Side side)
        {
          cannons.ForEach(x=>x.Activate(side));
        }
        public void Deactivate()
        {
            cannons.ForEach(x=>x.Deactivate());
        }
        

    }
}
