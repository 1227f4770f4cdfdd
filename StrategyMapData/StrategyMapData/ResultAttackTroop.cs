/*
 * Result of an attack, held as a float amount and an occupation flag in plain preserved
 * properties.
 */
using ProtoBuf;
using StorageSystem;

namespace StrategyMapData
{
	public class ResultAttackTroop
	{
		[Preserve] public float Amount { get; set; }
		[Preserve] public bool Occupation { get; set; }

		[Preserve]
		public ResultAttackTroop()
		{
		}
	}
}
