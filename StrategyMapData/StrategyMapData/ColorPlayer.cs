/*
 * Protobuf contract that pairs a user ID string (field 1) with an integer color (field 2), and is
 * also marked for .NET serialization.
 */
using AwardSystem;
using System;
using ProtoBuf;
using StorageSystem;

namespace StrategyMapData
{
	[System.Serializable]
	[ProtoContract]
	public class ColorPlayer
	{
		[Preserve]
		[ProtoMember(1)]
		public string UserID { get; set; }
		[Preserve]
		[ProtoMember(2)]
		public int Color { get; set; }
	}
}
