/*
 * Checks entity snapshots, ship health and ship id allocation, and that Packer round trips keep
 * the values.
 */
using System.Collections.Generic;
using EntitySystem;
using MathSystem;
using NavyData;
using StorageSystem;
using Xunit;

public class EntityTests
{
	[Fact]
	public void SnapshotReadsItsEntityValues()
	{
		var snapshot = new EntitySnapshot(new SnapshotBase { id = 4, kindID = "troop", state = 2, subsnapshots = new[] { 7 } });
		Assert.Equal((4, "troop", 2, 7), (snapshot.ID, snapshot.KindID, (int)snapshot.State, snapshot.Subsnapshots[0]));
		// Packed then unpacked, a Vect3 keeps its three floats, and a Quant keeps its fourth value
		// at index 3.
		var birth = Packer.Unpack<EntityBirthData>(Packer.Pack(new EntityBirthData { id = 1, position = new Vect3(1, 2, 3), rotation = new Quant(0, 0, 0, 1) }));
		Assert.Equal(new[] { 1f, 2f, 3f }, birth.position.vector);
		Assert.Equal(1f, birth.rotation.quaternion[3]);
		Assert.Equal(5f, Packer.Unpack<Container>(Packer.Pack(new Container(new Vect3(0, 0, 0), 5, 6))).width);
	}

	[Fact]
	public void ShipHealthStaysInZeroToOne()
	{
		// Health stays in 0..1: 1 − 0.4 leaves 0.6, a damage of 2 stops at 0 and a repair of 5
		// stops at 1.
		var ship = new Ship();
		ship.Damage(0.4f);
		Assert.Equal(0.6f, ship.Health, 3);
		ship.Damage(2);
		Assert.Equal(0f, ship.Health);
		ship.Repair(5);
		Assert.Equal(1f, ship.Health);
	}

	[Fact]
	public void ShipTypeAllocatesIdsInItsOwnRange()
	{
		var type = new ShipType { IDShopShip = 3 };
		type.CreateShips(2);
		type.AddShip();
		// Ids run from shop id × 2000 + 1, so shop 3 gives 6001 to 6003. A ship with id 100,
		// outside that range, does not move the next id, which is 2001.
		Assert.Equal(new[] { 6001, 6002, 6003 }, type.Ships.ConvertAll(s => s.ID));
		Assert.Equal(3, type.Quantity);
		var foreign = new ShipType { IDShopShip = 1, Ships = new List<Ship> { new Ship { ID = 100 } } };
		foreign.AddShip();
		Assert.Equal(2001, foreign.Ships[1].ID);
		var stored = Packer.Unpack<ShipType>(Packer.Pack(type));
		Assert.Equal((3, 6003, 1f), (stored.Quantity, stored.Ships[2].ID, stored.Ships[2].Health));
	}
}
