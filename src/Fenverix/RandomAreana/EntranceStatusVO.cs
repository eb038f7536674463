namespace Fenverix.RandomAreana
{
	/**
	 * RandomArenaService.enter / enroll / choose / editParty (and ArenaService.refreshGlobalArena):
	 * the player's progress in the random arena. status is one of RandomArenaProxy.RA_STATUS_*:
	 * options are the clans to choose from, candidates the combo or card ids offered at that step
	 * and selected the ones already taken; cards/deck the final party; battlefield the tournament
	 * once the party is fought with (status RA_STATUS_TOURNAMENT).
	 */
	public class EntranceStatusVO : BaseVO
	{
		public int status;
		/** the arena's id, given to the tournament view */
		public string id;
		public int leagueType;
		/** item that pays the entrance (an ItemType), else entrancePrice gems */
		public int entranceFeeItem;
		public int entrancePrice;
		public RankItemInof userrank;
		public optionsVO[] options;
		public int[] candidates;
		public int[] selected;
		public DeckItemVO[] cards;
		/** gids of the cards in the party */
		public int[] deck;
		public RA_RewardsVO[] rewards;
		public BattleFiedlVO battlefield;
	}

	/**
	 * A clan to choose from.
	 */
	public class optionsVO
	{
		public int id;
	}

	/**
	 * The random arena's tournament: a tournament arena plus the losses, and the settlement the
	 * server adds (quit) once the run is over.
	 */
	public class BattleFiedlVO : TournamentArenaVO
	{
		public int lose;
		public int winLimit;
		public int loseLimit;
		/** reward tier reached (sprite "level_<n>") */
		public int rewardLevel;
		public SimpleRewardsWithBaseVO quit;

		/** the run is over and ended with a loss */
		public bool BattleFailuer()
		{
			return quit != null && lose > 0;
		}

		/** the run is over without a loss */
		public bool BattleVictory()
		{
			return quit != null && lose == 0;
		}
	}
}
