/**
 * Answer of GuildBaseService.getGuildMembers: the guild members for one slot of a building.
 */
public class GvGEditMembersVO : BaseVO
{
	/** the slot asked for */
	public BuildStatusVO buildStatus;
	/** the guild members who can be put on the slot */
	public GuildMemberVO[] members;

	public class BuildStatusVO
	{
		public int index;
		/** 0: attack slot, 1: defend slot */
		public int slotType;
	}
}
