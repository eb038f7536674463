/** Body of the "getBossList" notification: which kind of boss list to open and what to send when its boss is cleared. */
public class GetBossListTypeVO
{
	public QuestType questType;
	public string onBossClearNotification;
}
