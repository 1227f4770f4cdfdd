/*
 * Plain data holder for one offer: lot, platform, resource type and amount, bonus amount and
 * percent, and price, each marked Preserve.
 */
using StorageSystem;

namespace BankData
{
	public class OfferInfo
	{
		[Preserve]
		public int Lot { get; set; }

		[Preserve]
		public string Platform { get; set; }

		[Preserve]
		public string TypeResource { get; set; }

		[Preserve]
		public int AmountResource { get; set; }

		[Preserve]
		public int BonusResource { get; set; }

		/// <summary>
		/// Nothing here derives this percent from BonusResource or AmountResource.
		/// </summary>
		[Preserve]
		public int BonusPrecent { get; set; }

		[Preserve]
		public int Price { get; set; }

		[Preserve]
		public OfferInfo ()
		{
		}
	}
}
