/**
 * Client-side facts kept with a PlayerInfo (PlayerInfo.fixData): when the info arrived, so that the points
 * recovered since then can be worked out. A struct, so every PlayerInfo has one without the server sending it.
 */
public struct S_PlyaerInfoFix
{
	/** Time.realtimeSinceStartup when PlayerInfoProxy received the info */
	public float updateTime;
}
