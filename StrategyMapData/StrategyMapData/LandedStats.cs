/*
 * Protobuf contract for one territory, holding its integer ID, the last activity time as a
 * DateTimeProto and a list of player strings, as fields 1 to 3. The default constructor leaves
 * Players null.
 */
using AwardSystem;
using System;
using ProtoBuf;
using StorageSystem;
using System.Collections.Generic;

namespace StrategyMapData
{
	[System.Serializable]
	[ProtoContract]
	public class LandedStats
	{
		[Preserve]
		[ProtoMember(1)]
		public int IDTerritory { get; set; }
		[Preserve]
		[ProtoMember(2)]
		public DateTimeProto LastActivity { get; set; }
		[Preserve]
		[ProtoMember(3)]
		public List<string> Players { get; set; }

		[Preserve]
		public LandedStats()
		{
		}
	}
}
