/**
 * One quest map: its id, kind ("default" for the story maps), lock and the countdown of a timed map.
 */
public class QuestMapVO
{
	public string id;
	public string mapType;
	public bool locked;
	/** seconds until a timed map ends */
	public int countdown;
	public ExtraMapInfoVO extraMapInfo;

	public class ExtraMapInfoVO
	{
		/** not 0: keep the side button when the countdown is over */
		public int dontHide;
	}
}
