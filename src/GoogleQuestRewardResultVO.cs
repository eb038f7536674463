/**
 * The answer to ThirdPartService.completeQuest: whether the Google quest's reward was given
 * (status 1), and the quest.
 */
public class GoogleQuestRewardResultVO : BaseVO
{
	public int status;
	public string questId;
}
