/*
 * Finds every object in a model's hierarchy named like nameCannonObject in the firegun settings
 * and wraps each in a ShipFiregun with the shared settings and source id. Activate and Deactivate
 * are passed to each firegun; with no matches every call does nothing.
 */
using System.Collections.Generic;
using Helpers;
using UnityEngine;

namespace Battleships.Ships
{
    public class MasterFireguns
    {
        List<ShipFiregun> cannons=new List<ShipFiregun>();
        public MasterFireguns(int idSource, GameObject model, ShipFiregun.ShipFiregunData data)
        {
            var firegunData = data;
           
            var cannonObjs = HierarchyHelpers.GetAllGameObjects(model).FindAll(x => x.name == firegunData.nameCannonObject);

            foreach (GameObject cannon in cannonObjs)
            {
                cannons.Add(new ShipFiregun(idSource, cannon, firegunData));
            }
         
        }
        
        /// <summary>
        /// After the list is cleared, later Activate or Deactivate calls reach no fireguns.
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
