/*
 * Builds a battleship tower from a model: every child object named nameCannonObject becomes a
 * ShipCannon sharing one settings object and source id. A CrewTower drives the tower through a
 * ViewConeArea that is attached to the tower's parent. Activate and Deactivate fan out to all
 * cannons and to the crew.
 */
using System;
using System.Collections.Generic;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker.Patterns.Pool;
using Helpers;
using UnityEngine;

namespace Battleships.Ships
{
    public class LinkorTower
    {
        /// <summary>
        /// Cannon settings plus the tower's object name, crew settings and view cone settings.
        /// </summary>
        [Serializable]
        public class LinkorTowerData : ShipCannon.ShipCannonData
        {
            public string              nameTowerObject;
            public CrewTower.CrewData      crewTowerData;
            public ViewConeArea.ViewConeAreaData viewTowerData;
        }

        public LinkorTowerRender  render;
        private LinkorTowerData    data;
        private CrewTower      crew;

        List<ShipCannon>          cannons= new List<ShipCannon>();

        public LinkorTower(int idSource, GameObject model, LinkorTowerData data)
        {
            var towerData = data;
            this.data = towerData;
            // Search is by exact object name across the model's hierarchy; no match leaves the
            // tower with no cannons.
            var cannonObjs = HierarchyHelpers.GetAllGameObjects(model).FindAll(x => x.name == towerData.nameCannonObject);
            
            foreach (GameObject cannon in cannonObjs)
            {
                cannons.Add(new ShipCannon(idSource, cannon, towerData));
            }

            render   = new LinkorTowerRender(model);
            // The cone hangs from the tower's parent rather than the tower itself, so it does not
            // turn when the tower is rotated.
            ViewConeArea view     = new ViewConeArea(this.data.viewTowerData, render.Transform.parent);

            crew = new CrewTower(model, towerData.crewTowerData, this, view);
        }
        
        public void Destroy()
        {
            cannons.ForEach(x=>x.Destroy());
            cannons.Clear();
        }
        
        public void Activate(Modes.Side side)
        {
            cannons.ForEach(x=>x.Activate(side));
            // The crew targets objects implementing ISide on any side other than the given one,
            // looking for the parts listed in the inherited enemy settings.
            crew?.Activate(x=>x is ISide && !(((ISide)x).Side == side) ,data.enemy.parts);
        }
        public void Deactivate()
        {
            cannons.ForEach(x=>x.Deactivate());
            crew?.Deactivate();
        }

        /// <summary>
        /// Orders every cannon of this tower to fire.
        /// </summary>
        public void CanFire()
        {
            cannons.ForEach(x => x.Fire());
        }
    }
}
