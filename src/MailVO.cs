/*
 * Holds mail response data for the inbox list and the one-click attachment claim; each mail list
 * starts empty.
 */
using System.Collections.Generic;
using CommonlyVO;

/// <summary> 获取邮件列表，返回数据</summary>
public class GetInboxVO : BaseVO
{
	public int newNotice = 0;
	public int newAttachment = 0;
	public List<MailItemVO> mails = new List<MailItemVO>();
}
/// <summary> 一键获取邮件的物品奖励内容请求，返回数据</summary>
public class AttachMentVO : BaseVO
{
	public List<MailItemVO> mails = new List<MailItemVO>();
}
public class dd
{
	int campaignId;
	int creativeId;
}
