/**
 * One rival the player can fight in an arena or tournament room (FightingRoomVO.rivals).
 */
public class ArenaRivalItemVO
{
	public int uid;
	public int serverId;
	public string name;
	/** card id of the rival's leader card, as a string */
	public string leader;
	public bool isFoil;
	/** points won by beating this rival */
	public int winPoint;
	/** 1 easy, 2 normal, 3 hard */
	public int difficulty;
	/** ArenaCostType of a fight (4: free) */
	public int costType;
	public int costValue;
	/** ArenaRivalStatus */
	public int status;
	/** tournament rank, -1 when not shown */
	public int rank;
	/** deck rank name (GDS_DeckRank.name) */
	public string deckRank;
	public string[] defDeckRanks;
	/** set by the client when no battle is left for today */
	public bool useUpBattleTimes;
}
