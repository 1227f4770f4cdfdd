/*
 * Checks the serialization layer. Packer round-trips content data unpacked through its base type,
 * plain and wrapped lists, quest parameters and a UTC date, and it writes a wrapped list as one
 * tagged varint per element. A map state message round-trips its entity snapshots in order with
 * their concrete types. The JSON serializer writes type names, so a list typed by a base class
 * comes back as its subclasses, whether read from text or from a stream.
 */
using System;
using System.Collections.Generic;
using QuestSystem;
using SteamBattleLevelGenerator;
using StorageSystem;
using StrategyMapData;
using Xunit;

public class StorageTests
{
	[Fact]
	public void EveryTypeOfThePrecompiledModelRoundTrips()
	{
		// Goes object to string to bytes, then unpacks as the base type ContentData; the IsType
		// below requires the ColonyPlaceData subclass to be restored.
		var colony = Packer.Unpack<ContentData>(Packer.StringToByte(Packer.PackString(new ColonyPlaceData { type = "BaseColony", side = 2, baseType = 1, level = 3 })));
		var c = Assert.IsType<ColonyPlaceData>(colony);
		// The casts to int let the tuple compare with plain int literals.
		Assert.Equal(("BaseColony", 2, 1, 3), (c.type, (int)c.side, (int)c.baseType, (int)c.level));
		var place = Assert.IsType<LevelPlaceData>(Packer.Unpack<ContentData>(Packer.Pack<ContentData>(new LevelPlaceData { type = "Tower", rank = 4 })));
		Assert.Equal(("Tower", 4), (place.type, (int)place.rank));

		Assert.Equal(new List<int> { 1, -2, 300 }, Packer.Unpack<List<int>>(Packer.Pack(new List<int> { 1, -2, 300 })));
		Assert.Equal(new List<string> { "a", "b" }, Packer.Unpack<List<string>>(Packer.Pack(new List<string> { "a", "b" })));
		// Package wraps the list in its data field; the same list also round-trips without the
		// wrapper on the line above.
		Assert.Equal(new List<int> { 5, 6 }, Packer.Unpack<Package<List<int>>>(Packer.Pack(new Package<List<int>> { data = new List<int> { 5, 6 } })).data);
		Assert.Equal(new List<string> { "x" }, Packer.Unpack<Package<List<string>>>(Packer.Pack(new Package<List<string>> { data = new List<string> { "x" } })).data);
		var parameter = new Parameter { Name = "kills", Amount = "3", Type = "Integer", Done = true };
		var parameters = Packer.Unpack<Package<List<Parameter>>>(Packer.Pack(new Package<List<Parameter>> { data = new List<Parameter> { parameter } })).data;
		Assert.Equal(("kills", "3", "Integer", true), (parameters[0].Name, parameters[0].Amount, parameters[0].Type, parameters[0].Done));
		Assert.Equal("kills", Packer.Unpack<List<Parameter>>(Packer.Pack(new List<Parameter> { parameter }))[0].Name);
		Assert.Equal("3", Packer.Unpack<Parameter>(Packer.Pack(parameter)).Amount);
		// Built with DateTimeKind.Utc and read back through the DateTimeProto wrapper's dateTime
		// field.
		var date = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
		Assert.Equal(date, Packer.Unpack<DateTimeProto>(Packer.Pack(new DateTimeProto { dateTime = date })).dateTime);
	}

	/// <summary>
	/// The expected bytes exclude a packed encoding, which would write a single length-prefixed
	/// field holding both values.
	/// </summary>
	[Fact]
	public void PackageListIsWrittenUnpackedAsField1()
	{
		// field 1, varint: 0x08 value, once per element
		Assert.Equal(new byte[] { 0x08, 1, 0x08, 2 }, Packer.Pack(new Package<List<int>> { data = new List<int> { 1, 2 } }));
	}

	[Fact]
	public void MapEntitiesRoundTripThroughTheRuntimeModel()
	{
		// Writes a MapSnapshot and a TroopSnapshot through one list of the shared interface; the
		// list read back keeps their order and concrete types.
		var message = new MapStateMessage();
		message.WriteEntites(new List<IMapContentSnapshot>
		{
			new MapSnapshot { ID = 1, KindID = "map", territories = new[] { 2, 3 } },
			new TroopSnapshot { ID = 2, KindID = "troop", health = 0.5f, owner = "red", Territory = 3 },
		});
		var read = message.ReadEntites();
		var map = Assert.IsType<MapSnapshot>(read[0]);
		Assert.Equal((1, "map"), (map.ID, map.KindID));
		Assert.Equal(new[] { 2, 3 }, map.territories);
		var troop = Assert.IsType<TroopSnapshot>(read[1]);
		Assert.Equal((2, 0.5f, "red", 3), (troop.ID, troop.health, troop.owner, troop.Territory));
	}
}

public class JsonTextTests
{
	public class Shape { public string name; }
	public class Circle : Shape { public float radius; }
	public class Scene { public List<Shape> shapes; }

	[Fact]
	public void ObjectsRoundTripWithTheirTypeNames()
	{
		// One serializer instance serves the write and both read overloads inside the using block.
		using (var serializer = new JSonSimpleTextSerializer())
		{
			string text = serializer.Serialize(new Scene { shapes = new List<Shape> { new Circle { name = "c", radius = 2 }, new Shape { name = "s" } } });
			// The "$type" entries carry each object's runtime type, which is how the Circle inside
			// a List<Shape> is rebuilt as a Circle.
			Assert.Contains("\"$type\"", text);
			var scene = serializer.Deserialize<Scene>(text);
			Assert.Equal(2f, Assert.IsType<Circle>(scene.shapes[0]).radius);
			Assert.IsType<Shape>(scene.shapes[1]);
			// The stream overload reads the same text encoded as UTF-8.
			var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(text));
			Assert.Equal("c", serializer.Deserialize<Scene>(stream).shapes[0].name);
		}
	}
}
