/** The kind of player-vs-player fight shown by the fighting panel and the result view. */
public enum PVPMode
{
	PVP_ARENA,
	PVP_GVG,
	PVP_GVG_NEW,
	PVP_CASTLE_MARCHING_ENCOUNTER,
	PVP_CASTLE_NPC_ENCOUNTER,
	PVP_CASTLE_GARRISON_ENCOUNTER
}
