/*
 * Finds every object in a model's hierarchy named nameTowerObject and builds a LinkorTower from
 * each, so one ship can carry several towers sharing one settings object. Activate and Deactivate
 * are passed to each tower; with no matches every call does nothing.
 */
using System.Collections.Generic;
using Helpers;
using UnityEngine;

namespace Battleships.Ships
{
    public class MasterTowers
    {
        List<LinkorTower> cannons=new List<LinkorTower>();
        public MasterTowers(int idSource, GameObject model, LinkorTower.LinkorTowerData data)
        {
            var towerData = data;
           
            var cannonObjs = HierarchyHelpers.GetAllGameObjects(model).FindAll(x => x.name == towerData.nameTowerObject);

            foreach (GameObject cannon in cannonObjs)
            {
                cannons.Add(new LinkorTower(idSource, cannon, towerData));
            }
         
        }
        
        /// <summary>
        /// Each tower destroys its own cannons; the list is then emptied so later calls reach no
        /// towers.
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
