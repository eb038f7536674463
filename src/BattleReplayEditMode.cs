/**
 * How the battle replay list is shown: to watch and delete replays, or to save the last battle into a slot.
 */
public enum BattleReplayEditMode
{
	Normal,
	Save
}
