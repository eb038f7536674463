/*
 * Data objects for the daily chest: the chest list with today's id and a toFree counter, and the
 * claim result holding rewards and the updated toFree.
 */
namespace DailyChest
{
	public class DailyChestVO : BaseVO
	{
		public DailyChestItemVO[] chests;
		public int todayId;
		public int bottom;
		public int toFree;

		public DailyChestVO() {

		}

		/// <summary>
		/// True only when toFree is exactly 0.
		/// </summary>
		public bool IsFreeChance()
		{
			return toFree == 0;
		}
	}
	
	public class DailyChestItemVO
	{
		public int id;
		public int gems;
		public int itemId;
		public int status; // 0 : not his day, 1:opend, 2:current,can open
		public const int CHEST_NOT_DAY = 0;
		public const int CHEST_OPENING= 1;
		public const int CHEST_CAN_OPEN = 2;
		public DailyChestItemVO() {

		}

		/// <summary>
		/// Compares status with 1, the value named CHEST_OPENING.
		/// </summary>
		public bool AlreadyOpened()
		{
			return this.status == 1;
		}
	}

	public class ClaimVO : BaseVO
	{
		public int toFree;
		public RewardBaseVO[] rewards;
		public ClaimVO() {
		}
	}
}
