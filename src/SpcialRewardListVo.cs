/**
 * The answer to MailService's special reward list (InboxProxy), passed on as "get_special_reward_list".
 */
public class SpcialRewardListVo : BaseVO
{
}
