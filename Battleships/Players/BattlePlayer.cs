/*
 * Builds and runs one side's player in a battle: its people resource counter, its ship builder,
 * its people collector and the shared battlefield view. The constructor creates the counter first,
 * because the builder takes that counter to pay for ships, and then registers every allowed ship
 * kind with its price. Buying a ship checks two things: the rounded-up resource amount against the
 * kind's price, and whether the click point is clear of other ships. It then hands a build order
 * to the builder and records the purchase in the fight statistics. Activate and Deactivate flip
 * the components together behind one flag. Destroy tears the objects down, and Dispose only drops
 * references.
 */
namespace Battleships.Players
{
    using Helpers;
    using People;
    using Ships;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UISystem;
    using UnityEngine;

    /// <summary>
    /// Prefab component holding the two UI models. The player turns them into forms for its counter
    /// and its builder.
    /// </summary>
    public class BattlePlayerRenderSettings : MonoBehaviour
    {
        public GameObject builderModel;
        public GameObject peopleCounterModel;
    }

    public class BattlePlayer : IDisposable
    {
        /// <summary>
        /// Per-player setup. Ship kinds, side and prices are hidden from the inspector, while the
        /// three component data blocks carry the CopyDeep attribute.
        /// </summary>
        [Serializable]
        public class BattlePlayerData
        {
            [HideInInspector]
            public string[] kindShips;
            [HideInInspector]
            public Modes.Side side;
            [HideInInspector]
            public Modes.PriceShip[] priceShips;
            [CopyDeep]
            public PeopleCounter.PeopleCounterData counterPeopleData;
            [CopyDeep]
            public ShipsBuider.ShipsBuiderData builderData;
            [CopyDeep]
            public CollectorPeople.CollectorPeopleData collectPeople;
        }

        /// <summary>
        /// Counters for one fight. They are filled by ship purchases and by the people counter's
        /// increase event.
        /// </summary>
        public class Statistics
        {
            public int shipCreate;
            public float resourceCollect;
            public int buildingCaptured;
        }

        /// <summary>
        /// Raised with the ship kind after each purchase that passes both checks in BuyShip.
        /// </summary>
        public Action<string> onBuyShip;
        public Statistics StatisticsFight { get; private set; }
        public PeopleCounter People { get; private set; }
        public int Rank { get; private set; }
        public Modes.Side Side { get; private set; }
        public ViewBattlefield View { get; private set; }
        public CollectorPeople CollectorPeople { get; private set; }
        public ShipsBuider ShipBuilder { get; private set; }
        private BattlePlayerData data;
        /// <summary>
        /// Guards Activate and Deactivate so that repeated calls do nothing until the state flips.
        /// </summary>
        private bool isActivate;
        private GameObject root;

        /// <summary>
        /// model must carry a BattlePlayerRenderSettings component. Both UI forms are created on
        /// the canvas named in builderData.
        /// </summary>
        public BattlePlayer(GameObject model, BattlePlayerData data, int rank = 1, bool collectStats = false)
        {
            StatisticsFight = new Statistics();
            root = model;
            var scriptComponent = model.GetComponent<BattlePlayerRenderSettings>();
            this.data = data;
            Side = data.side;
            Rank = rank;

            People = new PeopleCounter(Form.Create(scriptComponent.peopleCounterModel, this.data.builderData.canvasName), this.data.counterPeopleData, Side);
            // Every increase of the counter adds its amount to resourceCollect, so the stat sums
            // gains only.
            People.Counter.onIncrease += x => StatisticsFight.resourceCollect += x;

            View = new ViewBattlefield();
#pragma warning disable
            ShipBuilder = new ShipsBuider(Form.Create(scriptComponent.builderModel, this.data.builderData.canvasName), this.data.builderData, People, Side, collectStats);
#pragma warning restore

            // Receives this player, so it runs after People and ShipBuilder are set.
            CollectorPeople = new CollectorPeople(this.data.collectPeople, this);

            foreach (var kindShip in data.kindShips)
            {
                // Each kind is looked up in priceShips by kindID to get its price.
                ShipBuilder.AddShip(kindShip, this.data.priceShips.FirstOrDefault(x => x.kindID == kindShip).price);
            }
        }

        /// <summary>
        /// Only clears references and destroys nothing. Call Destroy first: its null-conditional
        /// calls skip anything already cleared here.
        /// </summary>
        public void Dispose()
        {
            CollectorPeople = null;
            People = null;
            ShipBuilder = null;
            StatisticsFight = null;
            root = null;
            data = null;
            onBuyShip = null;
            View = null;
        }

        /// <summary>
        /// Destroys the three components and then the root GameObject that the constructor received
        /// as model.
        /// </summary>
        public void Destroy()
        {
            CollectorPeople?.Destroy();
            People?.Destroy();
            ShipBuilder?.Destroy();

            if (root != null)
            {
                UnityEngine.Object.Destroy(root);
            }
        }

        public void Activate()
        {
            if (!isActivate)
            {
                isActivate = true;
                People.Activate();
                ShipBuilder.Activate();
            }
        }

        public void Deactivate()
        {
            if (isActivate)
            {
                isActivate = false;
                CollectorPeople?.Deactivate();
                People?.Deactivate();
                ShipBuilder.Deactivate();
            }
        }

        /// <summary>
        /// Costs are compared after rounding the amount up. For example, an amount of 2.3 becomes
        /// 3, so a ship costing 3 is allowed. The amount is not deducted here.
        /// </summary>
        public void BuyShip(string kindShip, Vector3 positionClick)
        {
            var costShip = data.priceShips.FirstOrDefault(x => x.kindID == kindShip).price;
            if (Mathf.CeilToInt(People.Counter.Amount.Value) >= costShip && IsCanSpawnShipThePlace(positionClick))
            {
                ShipBuilder.Build(new ShipBuid()
                {
                    kindShip = kindShip,
                    pos = positionClick,
                    side = Side,
                }, Side);
                StatisticsFight.shipCreate++;
                onBuyShip?.Invoke(kindShip);
            }
        }

        public string[] GetKindShips()
        {
            return data.kindShips;
        }

        public GameObject GetMyBeach()
        {
            if (Side == Modes.Side.First)
            {
                return View.BeachSide1;
            }
            else
            {
                return View.BeachSide2;
            }
        }

        public GameObject GetEnemyBeach()
        {
            if (Side == Modes.Side.First)
            {
                return View.BeachSide2;
            }
            else
            {
                return View.BeachSide1;
            }
        }

        private void CreateShip(Vector3 respawnPos, Vector3 direction, GameObject enemyBeach, int costShip)
        {
            Debug.Log("Create ship");
        }

        /// <summary>
        /// Same price test as BuyShip without the placement check.
        /// </summary>
        public bool CanBuyShip(string kindShip)
        {
            var costShip = data.priceShips.FirstOrDefault(x => x.kindID == kindShip).price;

            return Mathf.CeilToInt(People.Counter.Amount.Value) >= costShip;
        }

        /// <summary>
        /// Placement is only restricted for the first side; the second side may spawn anywhere.
        /// </summary>
        public bool IsCanSpawnShipThePlace(Vector3 point)
        {
            if (Side == Modes.Side.Second) return true;

            var ships = new List<IShip>();
            ships.AddRange(View.Ships(Modes.Side.First));
            ships.AddRange(View.Ships(Modes.Side.Second));

            // The click keeps its x but takes BeachSide1's y and z, so only the position along the
            // beach matters.
            var convertedPoint = new Vector3(point.x, View.BeachSide1.transform.position.y, View.BeachSide1.transform.position.z);
            // Bounds size is the full size, so a click at x 5 covers x 4.4 to 5.6 and plus or
            // minus 1 in y and z.
            var bounds = new Bounds(convertedPoint, new Vector3(1.2f, 2, 2));

            foreach (var iShip in ships)
            {
                // Blocks the spot if the point is inside any ship's walk area or any ship stands
                // inside the box, from either side.
                if (iShip.WalkSize.Contains(convertedPoint) || bounds.Contains(iShip.Transform.position))
                {
                    return false;
                }
            }

            return true;
        }

        public float CostShip(string playerCurrentTypeShip)
        {
            return data.priceShips.FirstOrDefault(x => x.kindID == playerCurrentTypeShip).price;
        }

        /// <summary>
        /// Checks whether the kind is among this player's allowed kinds; it is unrelated to built
        /// ships.
        /// </summary>
        public bool isHaveShip(string kindShip)
        {
            return data.kindShips.ToList().Exists(x => x == kindShip);
        }

        public void ShowDemoBuildShip()
        {
            ShipBuilder.ShowDemoBuild();
        }
    }
}
