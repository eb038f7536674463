/** Virtual (non-bag) items of the player: their sub-types are the PLAYER_SUBTYPE codes (vitem.name_3.sub_N). */
public class VirtualItem
{
	public enum Type
	{
		CaptainEXP = PLAYER_SUBTYPE.ST_EXP,
		GOLD = PLAYER_SUBTYPE.ST_GOLD,
		FRIEND_POINT = PLAYER_SUBTYPE.ST_FRIEND_POINT,
		GEMS = PLAYER_SUBTYPE.ST_GEMS,
		WORLD_GEMS = PLAYER_SUBTYPE.ST_WORLD_GEMS,
	}
}
