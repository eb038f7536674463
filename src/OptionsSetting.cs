/**
 * The guild options the leader edits: how players join, the rank titles and the description.
 */
public class OptionsSetting
{
	public int joinType;
	public string leaderAlias;
	public string officerAlias;
	public string memberAlias;
	public string desc;

	public bool IsEqual(OptionsSetting other)
	{
		return other != null
			&& joinType == other.joinType
			&& leaderAlias == other.leaderAlias
			&& officerAlias == other.officerAlias
			&& memberAlias == other.memberAlias
			&& desc == other.desc;
	}

	/** copies the values of other into this setting */
	public void Clone(OptionsSetting other)
	{
		joinType = other.joinType;
		leaderAlias = other.leaderAlias;
		officerAlias = other.officerAlias;
		memberAlias = other.memberAlias;
		desc = other.desc;
	}
}
