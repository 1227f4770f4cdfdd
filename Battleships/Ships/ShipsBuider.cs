/*
 * Sets up ship building for one side. It finds that side's spawn zone by scene object name and
 * builds a SourceShips on it. Only Side.First gets the build UI; its slot fills follow the people
 * counter, and its drop events lead to Build. Build spawns through SourceShips and charges the
 * price only when the spawn succeeds. AddShip registers a kind with its price and adds a slot for
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Modes;
using Battleships.Players;
using Battleships.Ships;
using Gamemaker;
using Helpers.Logger;
using UniRx;
using UnityEngine;

namespace Battleships.Ships
{
    public class ShipsBuider : IDisposable
    {
        [Serializable]
        public class ShipsBuiderData
        {
            [HideInInspector] 
            public SourceShips.SourceShipsData sourceData;

            public string nameSourceAreaSide1 = "SpawnZonePlayer1(Special)";
            public string nameSourceAreaSide2 = "SpawnZonePlayer2(Special)";

            public string canvasName = "Canvas";
        }

        private ShipsBuilderRender render;
        private People.PeopleCounter counter;
        private SourceShips sourceShips;

        private GameObject model;

        private List<PriceShip> priceShips = new List<PriceShip>();

        public ShipsBuider(GameObject model, ShipsBuiderData data, People.PeopleCounter counter, Side side, bool collectStats = false)
        {
            this.model = model;

            GameObject sourceObj = null;
            // GameObject.Find looks up an active scene object by the configured name.
            if (side == Side.First) sourceObj = GameObject.Find(data.nameSourceAreaSide1);
            else sourceObj = GameObject.Find(data.nameSourceAreaSide2);
            
            sourceShips = new SourceShips(sourceObj, data.sourceData, collectStats);

            this.counter = counter;
            // Other sides get no render, so the later render?. calls skip them.
            if (side == Side.First)
            {
                render = new ShipsBuilderRender(model, sourceShips.Area);
                // Refreshes every slot's fill whenever the people amount changes.
                counter.Counter.Amount.AsObservable().Subscribe(x => render.SetResource(x, priceShips));
                render.onBuild += buid =>
                {
                    Build(buid, side);
                };

                // No slots exist yet, so this changes nothing; AddShip repeats the refresh after
                // each slot is added.
                render.SetResource(counter.Counter.Amount.Value, priceShips);
                render?.Hide();
            }
        }

        #region IDisposable
        /// <summary>
        /// Only drops references; Destroy does the teardown.
        /// </summary>
        public void Dispose()
        {
            counter = null;
            render = null;
            sourceShips = null;
            priceShips = null;
            model = null;
        }
        #endregion

        #region IDestroy
        /// <summary>
        /// Destroys the counter, the UI, the spawn source and the builder model.
        /// </summary>
        public void Destroy()
        {
            counter?.Destroy();
            render?.Destroy();
            sourceShips?.Destroy();
            priceShips.Clear();

            if (model != null) UnityEngine.Object.Destroy(model);
        }
        #endregion

        public void Activate()
        {
            render?.Show();
            render?.shipSlots.ForEach(x => x.Activate());
        }
        
        public void Deactivate()
        {
            render?.shipSlots.ForEach(x => x.Deactivate());
        }

        /// <summary>
        /// The price is deducted only when SourceShips reports a successful spawn. The price is the
        /// first registered entry for the kind, so after AddShip("frig", 30) a frig build costs 30.
        /// </summary>
        public void Build(ShipBuid shipBuild, Side side)
        {
            if (sourceShips.Spawn(shipBuild.pos, shipBuild.kindShip, side))
            {
                counter.Counter.Decrease(priceShips.FirstOrDefault(x => x.kindID == shipBuild.kindShip).price);
                sourceShips.SpawnResource(counter.HoowerWorldPoint);
            }
        }

        /// <summary>
        /// Returns null once sourceShips has been released.
        /// </summary>
        public List<IShip> Ships()
        {
            return sourceShips?.GetShips();
        }

        /// <summary>
        /// The price is added before the slot so SetResource can find the new slot's price.
        /// </summary>
        public void AddShip(string kind, int cost)
        {
            priceShips.Add(new PriceShip()
            {
                kindID = kind,
                price = cost
            });
            
            render?.AddSlot(kind, cost);
            render?.SetResource(counter.Counter.Amount.Value, priceShips);
        }

        public void ShowDemoBuild()
        {
            render?.RunTutorialBuildingShip();
        }
    }
}
