/**
 * The answer of UserService.loadInfo: what the home panel shows and counts down when the main city is loaded.
 * Countdowns are seconds from the moment of the answer; fixTime is set to Time.realtimeSinceStartup then.
 */
public class LoadInfoVO : BaseVO
{
	/** client side: Time.realtimeSinceStartup when the answer arrived */
	public float fixTime;

	public BeginnerOfferVO beginOffer;
	/** the daily login reward; null when there is none to show */
	public RewardInterVO loginRewards;
	public int userOffer;
	/** 1: the quest modes are locked for the player */
	public int QuestModeLockedFlag;
	public int cur_region;

	public HomePanelVO.EventInfoVO[] eventInfo;
	public HomePanelVO.HalloweenEventVO halloweenEvent;
	/** not 0: the player has a subscription pack */
	public int subPack;
	public SpecialGiftVO specialGift;
	public FestivalVO festival_info;
	public MiniGameInfoVO miniGame;
	public QuestMapVO questActivity;
	/** bosses that appeared (the first one is fought in the FTE) */
	public BossItemVO[] bossList;

	public bool isShowTreasury;
	public bool haveNewAchievement;
	public bool duelNew;
	public bool dailyQuestClaim;
	public int prayBeInvited;
	/** sacrifices left today */
	public int sacrificeLeft;
	/** changes when the exchange shop is updated */
	public int exchangeshopTimestep;
	public string mainMenuBg;
	public string anniversaryVedio;
	/** seconds between anti-cheat questions */
	public int antiCheatTime;
	/** the questionnaire to show; 0: none */
	public int qId;
	/** the level the leaderboard needs (error message value) */
	public int LeaderboardLimitedLV;

	public long gvgBeginCountDown;
	public long gvgEndCountDown;
	public int gachaStormStartCountdown;
	public int gachaStormEndCountdown;
	public int slotMachineStartTime;
	public int slotMachineCountDown;
	public int auctionCountdown;

	/** seconds until the local pushes */
	public int sec2TowerEndurance;
	public int sec2GvgDeploy;
	public int sec2GvgBattle;
	public int sec2GvgReward;
	public int sec2CeStart;
	public int sec2CeSweepingEnd;
	public int sec2RoundArenaStart;

	public class SpecialGiftVO
	{
		/** seconds until the gift can be claimed */
		public int countDown;
	}

	/** the running festival: its id picks the festival images */
	public class FestivalVO
	{
		public int id;
		public int left_sec;
	}

	public class MiniGameInfoVO
	{
		public int id;
		public int countdown;
	}
}
