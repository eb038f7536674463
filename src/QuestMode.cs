/**
 * The quest mode played. The value is the bit of PlayerInfoProxy's quest mode lock flag; the nightmare
 * quests are the "2_..." maps.
 */
public enum QuestMode
{
	EQM_Normal = 1,
	EQM_Nightmare = 2,
	/** names the inventory uses for the same modes */
	Normal = EQM_Normal,
	CrossRealm = EQM_Nightmare,
}
