/**
 * The guild's state in guild-vs-guild: the period it is in (0: not enrolled, 1: enrolling, 2: matching,
 * 3: preparing, 4: before the battle, 5: battle, 6: after the battle, 7: rewards), the rival, the
 * battle time, and its league (stage) with the places left to rise or sink.
 */
public class GvGInfo
{
	public int period;
	/** seconds left in this period */
	public int remainTime;
	public string rivalGuild;
	/** unix seconds the battle starts */
	public long battleTime;
	/** the chosen battle time (GVGEntryTime.timeID), and the times the guild may choose from */
	public int timeID;
	public GVGEntryTime[] battleTimeZone;

	public string stageName;
	/** the texture behind the guild crest for this league */
	public string stageRes;
	public int currentRise;
	public int fullRise;
	public int currentSink;
	public int fullSink;

	/** the name of the league with this id */
	public static string GetStageName(int stage)
	{
		return DataStr.getString("guild.leaguepreseason.leaguename" + stage);
	}
}
