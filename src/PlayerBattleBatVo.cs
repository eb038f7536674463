/**
 * A bet (or a challenge stake) of the player battle: on whom, in which match, and how many gems and gold.
 */
public class PlayerBattleBatVo
{
	public int batPlayerId;
	public int matchId;
	public int batGemCount;
	public int batGoldCount;
}
