/*
 * Holds the fleet's data: groups of ships keyed by a shop ship ID, single ships whose health is a
 * fraction from 0 to 1, shop catalog entries and message wrappers. ShipType numbers each new ship
 * as IDShopShip * 2000 plus one more than its highest existing number, then sets Quantity to the
 * list count.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using StorageSystem;

namespace NavyData
{
    /// <summary>
    /// Сообщение флота
    /// </summary>
    [Preserve]
    public class NavyDataMessage
    {
        /// <summary>
        /// Классы кораблей, имеющиеся на руках
        /// </summary>
        [Preserve]
        public List<ShipType> Ships { get; set; }

        /// <summary>
        /// Потребление топлива в день
        /// </summary>
        [Preserve]
        public int FuelConsuption { get; set; }
    
        [Preserve]
        public NavyDataMessage() {}
    }

    /// <summary>
    /// Класс корабля
    /// </summary>
    [ProtoContract]
    public class Ship
    {
        /// <summary>
        /// ProtoMember numbers are protobuf field tags, so changing them stops previously
        /// serialized ships from reading back correctly.
        /// </summary>
        [ProtoMember(201), Preserve]
        public int ID { get; set; }

        [ProtoMember(202), Preserve]
        public float Health { get; set; }

        public Ship()
        {
            // Health 1 means full; Damage and Repair keep it between 0 and 1.
            Health = 1;
        }

        public void Damage(float health)
        {
            Health -= health;
            if (Health <= 0)
                Health = 0;
        }

        public void Repair(float health)
        {
            Health += health;
            if (Health > 1)
                Health = 1; 
        }
    }

    /// <summary>
    /// Класс кораблей одного типа
    /// </summary>
    [ProtoContract]
    public class ShipType
    {
        /// <summary>
        /// Field tags 100 to 102 set this type's protobuf layout.
        /// </summary>
        [Preserve, ProtoMember(100)] 
        public int IDShopShip { get; set; }

        [Preserve, ProtoMember(101)] 
        public int Quantity { get; set; } 

        [Preserve, ProtoMember(102)] 
        public List<Ship> Ships { get; set; }

        public ShipType()
        {
            Ships = new List<Ship>();
        }

        [Preserve]
        public void CreateShips(int count)
        {
            var lastID = 1;
            if (Ships.Count != 0)
            {
                // Example: IDShopShip 3 with ships 6001 and 6002 gives 6002 - 6000 + 1 = 3, so new
                // ships get 6003 onward.
                lastID = (Ships.Max(x => x.ID) - (IDShopShip * 2000)) + 1;
                // A negative result, from a highest ID more than one below this type's block,
                // restarts numbering at 1.
                if (lastID < 0)
                    lastID = 1; 
            }
            for(int i = 0; i < count; i++)
            {
                Ships.Add(new Ship() {ID = IDShopShip * 2000 + lastID, Health = 1});
                lastID++;
            }
            // Quantity is set to the list count rather than increased by count, so it also
            // reflects ships already present.
            Quantity = Ships.Count;
        }

        [Preserve]
        public void AddShip()
        {
            var newShip = new Ship();
            var lastID = 1;
            if (Ships.Count != 0)
            {
                // Uses the same numbering rule as CreateShips for a single ship.
                lastID = (Ships.Max(x => x.ID) - (IDShopShip * 2000)) + 1;
                if (lastID < 0)
                    lastID = 1; 
            }
            newShip.ID = IDShopShip * 2000 + lastID;
            newShip.Health = 1;
            Ships.Add(newShip);
            Quantity = Ships.Count;
        }
    }

    public class ShopShip
    {
        [Preserve]
        public int ID { get; set; }
        [Preserve]
        public string Name { get; set; }
        [Preserve]
        public string Dsc { get; set; }
        [Preserve]
        public string DscTech { get; set; }
        [Preserve]
        public byte RequireRank { get; set; }
        [Preserve]
        public int Price { get; set; }
        [Preserve]
        public string TypeMoney { get; set; }
        [Preserve]
        public int TimeBuild { get; set; }
        [Preserve]
        public int FuelConsumption { get; set; }
    }

    /// <summary>
    /// Wraps the shop catalog as an array of ShopShip entries.
    /// </summary>
    public class ShopShipsMessage
    {
        [Preserve]
        public ShopShip[] Ships { get; set; }
    }
}
