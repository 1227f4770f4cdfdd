/*
 * Builds a ship's gun from two children of the model: RootWeapon holds the Cannon, and Crew holds
 * the CrewCannon, which aims it using a forward ray view. If either child is missing, the
 * constructor logs a warning and stops early, leaving the later fields null; this is why the crew
 * calls are null-checked. Activate points the crew at objects of any other side, limited to the
 * enemy parts list. Fire asks the crew to shoot only when the cannon is charged.
 */
using System;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker;
using Gamemaker.Misc;
using UnityEngine;

namespace Battleships.Ships
{
    public class ShipCannon
    {
        [Serializable]
        public class ShipCannonData
        {
            public string nameCannonObject;
            public EnemyData enemy;
            public Cannon.CannonData cannonData;
            public CrewCannon.CrewData crewData;
            public ViewRayArea.ViewRayAreaData viewData;
        }

        public CrewCannon CrewCannon { get; private set; }

        private ShipCannonData data;
        private Cannon cannon;

        public ShipCannon(int idSource, GameObject rootModel, ShipCannonData data)
        {
            this.data = data;
            // FindChild searches only the model's direct children, by name.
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

            // The view is anchored at the crew transform, with an offset of maxDistance along
            // forward; its detection callback does nothing.
            ViewRayArea viewRagArea = new ViewRayArea(data.viewData,
                new ViewPoint(crew.GetComponent<Transform>(), Vector3.forward * data.viewData.maxDistance), (x) =>
            {

            });

            CrewCannon = new CrewCannon(crew, data.crewData, cannon, viewRagArea);
        }

        public void Destroy()
        {
            CrewCannon?.Destroy();
            cannon?.Destroy();
            cannon = null;
            CrewCannon = null;
            data = null;
        }

        public void Activate(Side side)
        {
            // An object counts as an enemy when it implements ISide and its side differs from the
            // given one.
            CrewCannon?.Activate((x) => x is ISide && !((x as ISide).Side == side), data.enemy.parts);
            cannon.SetupShell();
        }

        public void Deactivate()
        {
            CrewCannon?.Deactivate();
        }

        public void Fire()
        {
            if (cannon.IsCharged)
            {
                CrewCannon?.Fire();
            }
        }
    }
}
