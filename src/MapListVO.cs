/**
 * Answer of QuestService.getMaps: the bosses on the maps, the quest mode lock and a city event sweep
 * still running (sweepstate not 0), which is shown instead of the maps.
 */
public class MapListVO : BaseVO
{
	/** 1: the quest modes are locked for the player */
	public int QuestModeLockedFlag;
	/** the maps of the quest mode asked for */
	public QuestMapVO[] maps;
	public BossItemVO[] bossList;
	public SweepVO sweep;

	/**
	 * A missing boss list becomes empty.
	 */
	public void FixData()
	{
		if (bossList == null)
		{
			bossList = new BossItemVO[0];
		}
	}

	public class SweepVO
	{
		/** 0: no sweep running */
		public int sweepstate;
		public int eventId;
	}
}
