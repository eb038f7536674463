/**
 * The boss tower part of a tower battle answer (PVPInfoVO / PVEInfoVO.bossTowerMapInfo).
 */
public class BossTowerMapBattleVO
{
	/** set by the client: the background the battle is shown on */
	public string battleBg;
	public int playerIndex;
	public QuestRewardNewVO[] rewards;
	public BossTowerMapIndexState[] indexState;
	public BossTowerMapStateVO state;
}
