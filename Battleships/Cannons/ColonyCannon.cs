/*
 * A cannon mounted on a colony, tying together health, a Cannon, a crew controller and a render.
 * Unless it is built as a preview, it creates the weapon under the child "RootWeapon" and the crew
 * under "Crew". It also watches health, updating the render or, on the first drop to zero,
 * entering Die, deactivating and hiding the root after the death animation. Every ReceiveImpact
 * below the root lowers health by the impact mass, in preview mode too. Activate registers the
 * cannon in ObjectCollect and points the crew at targets on other sides; Deactivate reverses both.
 */
using Gamemaker.Misc;
using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Modes;
using UniRx;
using UnityEngine;
using Gamemaker;
using SoundSystem;

namespace Battleships.Cannons
{
    public class ColonyCannon : ISide
    {
        public CrewCannon CrewCannon { get; private set; }
        private ColonyCannonData data;
        private Cannon cannon;
        private State state;
        private ColonyCannonRender render;
        public Transform Root { get; private set; }
        public string NameKey { get; private set; }
        public int NumPlace { get; private set; }
        /// <summary>
        /// Get-only, so it is fixed by the constructor.
        /// </summary>
        public Battleships.Modes.Side Side { get; }
        public Health Health { get; private set; }
        public List<PartObject> Parts { get; private set; }

        public ColonyCannon(int idSurce, GameObject rootModel, ColonyCannonData data, Battleships.Modes.Side side, int numPlace, bool preview = false)
        {
            this.Side = side;
            this.NameKey = data.id;

            this.NumPlace = numPlace;


            this.data = data;

            this.Root = rootModel.GetComponent<Transform>();
            if (!preview)
            {
                this.cannon = new Battleships.Cannons.Cannon(idSurce, rootModel.GetComponent<Transform>().FindChild("RootWeapon").gameObject, data.cannonData);
                GameObject crew = rootModel.GetComponent<Transform>().FindChild("Crew").gameObject;
                this.CrewCannon = new CrewCannon(rootModel.GetComponent<Transform>().FindChild("Crew").gameObject, data.crewData, cannon, new ViewSphereArea(this.data.viewCommanderData, crew.GetComponent<Transform>()));
            }
            Health = new Gamemaker.Misc.Health(data.health);
            this.render = new ColonyCannonRender(rootModel, false);

            Parts = rootModel.GetComponentsInChildren<PartObject>().ToList();
            Parts.ForEach(x => x.Owner = this);
            if (!preview)
            {
                Health.Amount.AsObservable().Subscribe(x =>
                {
                    if (x <= 0)
                    {
                        // Later hits that keep health at or below zero do not repeat the death
                        // sequence.
                        if (state == State.Die)
                        {
                            return;
                        }
                        state = State.Die;
                        Deactivate();
                        this.render.Dead(() =>
                        {
                            this.Root.gameObject.SetActive(false);
                        });
                        return;
                    }
                    // Passes the ratio of current to maximum health to the render.
                    this.render.Health(x / Health.Max.Value);
                });
            }
            var impacts = rootModel.GetComponentsInChildren<ReceiveImpact>();
            foreach(var impact in impacts)
            {
                if(impact != null)
                {
                    impact.onImpact += (impactData) => 
                    {
                        // The impact's mass is taken directly as damage.
                        float damage = impactData.mass;
                        Health.Decrease(damage);
                    };
                }
            }
        }


        public void Destroy()
        {
            this.render?.Destroy();
            this.cannon?.Destroy();
            this.CrewCannon?.Destroy();
            this.CrewCannon = null;
            this.cannon = null;
            this.data = null;
            this.render = null;
            this.Root = null;
            this.Health = null;
            this.Parts?.Clear();
        }

        /// <summary>
        /// The model variant is reselected from data.id before the render is shown.
        /// </summary>
        public void Show(bool preview)
        {
            this.render?.SetModel(data.id);
            this.render?.Show(preview);
        }

        public void Hide()
        {
            this.render?.Hide();
        }

        public void Activate(Battleships.Modes.Side side)
        {
            ObjectCollect.Registry(this);
            Root.gameObject.SetActive(true);
            state = State.Life;
            // Valid targets are ISide objects whose Side differs from the side passed in, which is
            // not necessarily this cannon's own Side.
            this.CrewCannon?.Activate((x) => x is ISide && !((x as ISide).Side == side), data.enemy.parts);
            
        }

        public void Deactivate()
        {
            ObjectCollect.Unregistry(this);
            this.CrewCannon?.Deactivate();
        }

        /// <summary>
        /// Delegates to the Cannon that is built only in non-preview mode.
        /// </summary>
        public void Fire()
        {
            cannon.Fire();
        }

        private enum State
        {
            /// <summary>
            /// None is the state before the first Activate.
            /// </summary>
            None,
            Life,
            Die
        }

        #region Declaration
        [Serializable]
        public class ColonyCannonData
        {
            public string id;
            [CopyDeepAttribute]
            public Gamemaker.Misc.Health.HealthData health;
            [CopyDeepAttribute]
            public EnemyData enemy;
            [CopyDeepAttribute]
            public Cannon.CannonData cannonData;
            [CopyDeepAttribute]
            public CrewCannon.CrewData crewData;
            [CopyDeepAttribute]
            public ViewSphereArea.ViewSphereZoneData viewCommanderData;
        }
        #endregion
    }
}
