namespace CardsBingoVO
{
	/**
	 * The cards bingo board (CardsBingoService.getCards).
	 */
	public class CardsBingoEntranceVO : BaseVO
	{
		/** the board's cells, by position */
		public CardsBingoCellVO[] map;
		/** rewards waiting to be claimed */
		public int reward;
		/** seconds until the event ends */
		public int endCountDown;
		/** seconds until the event is hidden */
		public int hideCountDown;

		public bool HasReward()
		{
			return reward > 0;
		}
	}

	/**
	 * One cell of the board: the card wanted there and its status.
	 */
	public class CardsBingoCellVO
	{
		public const int DISABLE = 0;
		public const int ENABLE = 1;
		public const int DONE = 2;

		/** card id */
		public int id;
		public int status;

		public bool IsDisable()
		{
			return status == DISABLE;
		}

		public bool IsEnable()
		{
			return status == ENABLE;
		}

		public bool IsDone()
		{
			return status == DONE;
		}
	}

	/**
	 * The player's cards that can be given for a cell (CardsBingoService.getCaptureInfo).
	 */
	public class CardsBingoCaptureVO : BaseVO
	{
		public DeckItemVO[] captureCards;
	}

	/**
	 * The answer of CardsBingoService.capture.
	 */
	public class CardBingoCaptureResVO : BaseVO
	{
		/** rewards the capture made claimable */
		public int hasNewReward;
	}

	/**
	 * The answer of CardsBingoService.getRewardInfo.
	 */
	public class CardsBingoRewardsInfoVO : BaseVO
	{
	}

	/**
	 * The answer of CardsBingoService.claimReward.
	 */
	public class CardsBingoClaimRewardVO : BaseVO
	{
	}
}
