/**
 * An abyss boss: who it is, the challenges left and the ticket item a challenge costs.
 */
public class AbyssBossItemVO : IWorldBossCellVO
{
	public int worldBossId;
	public int bossId;
	public int cardId;
	public int level;
	/** challenges left of total */
	public int cnt;
	public int total;
	public int ticketId;
	public int ticketCnt;

	public int cellId
	{
		get { return worldBossId; }
	}
}
