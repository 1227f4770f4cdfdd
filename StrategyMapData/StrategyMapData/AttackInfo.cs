/*
 * Plain data holder grouping two ItemData records, navy data for two sides and an integer
 * auto-battle chance, with no protobuf contract attributes.
 */
using AwardSystem;
using NavyData;
using StorageSystem;

namespace StrategyMapData
{
	public class AttackInfo
	{
		[Preserve]
		public ItemData battle { get; set; }
		[Preserve]
        public ItemData autobattle { get; set; }
		[Preserve]
		public NavyDataMessage navyfirstside{ get; set; }
		[Preserve]
		public NavyDataMessage navysecondside{ get; set; }
		[Preserve]
		public int chanceautobattle{ get; set; }

		[Preserve]
		public AttackInfo()
		{
		}
	}
}
