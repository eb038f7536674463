/**
 * What the castle's info panel (CastleInfo) shows: the castle, its state with the seconds left in it, and its owners.
 */
public class CastleBaseInfoVO
{
	public int castleId;
	/** CastleStatus */
	public int status;
	public int nextStatusLeftSecs;
	/** faction holding the castle, 0 for none */
	public int ownClan;
	/** guild holding the castle, 0 for none */
	public int ownGuild;
	public OtherGuildInfo guildData;
}
