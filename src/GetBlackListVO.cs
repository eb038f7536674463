using System.Collections.Generic;

/**
 * The answer to MailService.getBlackList: the players the player blocks.
 */
public class GetBlackListVO : BaseVO
{
	public List<BlackListItemVO> blackList;
}

/**
 * A blocked player.
 */
public class BlackListItemVO
{
	public int uid;
}
