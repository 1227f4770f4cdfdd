/*
 * Builds a ship's gun the same way as the ship cannon, except that the crew watches through a cone
 * view area anchored at the Crew child. A missing RootWeapon or Crew child stops the constructor
 * with a warning and leaves the fields that depend on it null. Unlike ShipCannon, Fire calls the
 * cannon directly, with no charge check and without going through the crew.
 */
using System;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker;
using Gamemaker.Misc;
using UnityEngine;

namespace Battleships.Ships
{
    public class ShipFiregun
    {
        [Serializable]
        public class ShipFiregunData
        {
            public string nameCannonObject;
            public EnemyData enemy;
            public Cannon.CannonData cannonData;
            public CrewCannon.CrewData crewData;
            public ViewConeArea.ViewConeAreaData viewData;
        }

        public CrewCannon CrewCannon { get; private set; }

        private ShipFiregunData data;
        private Cannon cannon;

        public ShipFiregun(int idSource, GameObject rootModel, ShipFiregunData data)
        {
            this.data = data;
            var rootCannon = rootModel.GetComponent<Transform>().FindChild("RootWeapon");
            if (rootCannon == null)
            {
                Debug.LogWarning("Dont found RootWeapon");
                return;
            }

            cannon = new Cannon(idSource, rootCannon.gameObject, data.cannonData);

            var crew = rootModel.GetComponent<Transform>().FindChild("Crew")?.gameObject;
            if (crew == null)
            {
                Debug.LogWarning("Dont found Crew");
                return;
            }

            // The cone is anchored at the crew's transform.
            var viewConeArea = new ViewConeArea(data.viewData, crew.GetComponent<Transform>());
            CrewCannon = new CrewCannon(crew, data.crewData, cannon, viewConeArea);
        }

        public void Destroy()
        {
            CrewCannon?.Destroy();
            cannon?.Destroy();
            cannon = null;
            CrewCannon = null;
            data = null;
        }

        /// <summary>
        /// Targets objects that implement ISide and belong to any other side, limited to the enemy
        /// parts list, then prepares the cannon's shell.
        /// </summary>
        public void Activate(Side side)
        {
            CrewCannon?.Activate((x) => x is ISide && !((x as ISide).Side == side), data.enemy.parts);
            cannon.SetupShell();
        }

        public void Deactivate()
        {
            CrewCannon?.Deactivate();
        }

        public void Fire()
        {
            cannon.Fire();
        }
    }
}
