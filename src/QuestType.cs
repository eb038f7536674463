/**
 * The kind of a quest, quest area or boss list: a normal quest, a boss, a city event, a world boss or a maze boss.
 */
public enum QuestType
{
	quest = 0,
	/** other names used for the normal quest */
	normal = quest,
	NORMAL = quest,
	NormalQuest = quest,
	boss = 1,
	cityEvent = 2,
	worldBoss = 3,
	mazeBoss = 4,
}
