using System.Collections.Generic;

/**
 * The server's answers of NewTowerService, the tower added for Korea (NewBossTowerProxy).
 */
namespace NewBossTowerData
{
	/** Answer of NewTowerService.getTower: the tower keys the player holds. */
	public class TowerMapVO : BaseVO
	{
		public int[] towerKeys;
	}

	/** A floor of the tower: its boss, its rewards and the keys it gives. */
	public class Floors2VO
	{
		public int bossId;
		public QuestRewardNewVO[] rewards;
		public QuestRewardNewVO[] keys;
	}

	/** Answer of NewTowerService.enter: the cells still to visit and the player's cell. */
	public class EnterTowerVO : BaseVO
	{
		public List<int> landState;
		public int playerIndex;
	}

	/**
	 * Answer of NewTowerService.interact: what the cell held ("boss" starts a battle), a question to
	 * answer, the rewards found and the cells still to visit.
	 */
	public class InteractVO : BaseVO
	{
		public string type;
		public QuestionVO question;
		public QuestRewardNewVO[] rewards;
		public IndexStateVO indexState;
	}

	public class IndexStateVO
	{
		public int[] landState;
	}

	/** A question asked on a cell. */
	public class QuestionVO
	{
	}

	/** Answer of NewTowerService.answer: 0 when the answer was right. */
	public class AnswerVO : BaseVO
	{
		public int status;
	}

	/** Answer of NewTowerService.rewardsPreview / giveUp: the rewards of the floor. */
	public class RewardsVO : BaseVO
	{
		public QuestRewardNewVO[] rewards;
	}

	/** Answer of NewTowerService.getVSInfo: the versus screen before a tower battle, and where it is fought. */
	public class BattleVO : VersusVO
	{
		public NewBossTowerVO newBossTower;
	}

	public class NewBossTowerVO
	{
		/** the cell of the boss */
		public int target;
		public int floorId;
	}

	/** Answer of NewTowerService.battle: the battle. */
	public class BattleInfoVO : PVEInfoVO
	{
	}
}
