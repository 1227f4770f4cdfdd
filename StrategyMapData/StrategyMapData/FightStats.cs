/*
 * Protobuf contract that records a complex ID and one ShipType array for each side, as fields 1,
 * 20 and 40. These field numbers must stay fixed so that stored data can still be read.
 */
using AwardSystem;
using System;
using ProtoBuf;
using StorageSystem;
using NavyData;

namespace StrategyMapData
{
	[System.Serializable]
	[ProtoContract]
	public class FightStats
	{
		[Preserve]
		[ProtoMember(1)]
		public int ComplexId { get; set; }
		[ProtoMember(20)]
		[Preserve]
		public ShipType[] NavyDataFirst { get; set; }
		[ProtoMember(40)]
		[Preserve]
		public ShipType[] NavyDataSecond { get; set; }

		[Preserve]
		public FightStats()
		{
		}
	}
}
