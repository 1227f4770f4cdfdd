/*
 * Plain data that pairs a player ID string with an integer color, with no protobuf contract
 * attributes.
 */
using AwardSystem;
using ProtoBuf;
using StorageSystem;

namespace StrategyMapData
{
	public class PlayerStrategyMap
	{
		[Preserve]
		public string ID { get; set; }
		[Preserve]
		public int Color { get; set; }

		[Preserve]
		public PlayerStrategyMap()
		{
		}
	}
}
