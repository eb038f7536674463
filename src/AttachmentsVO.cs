/**
 * The player's attachments (MailService.attachmentList).
 */
public class AttachmentsVO : BaseVO
{
	public AttachmentData[] Attachments;
}

/**
 * One attachment: its rewards, how long it stays and whether it was taken.
 */
public class AttachmentData
{
	public int ID;
	public int Month;
	public string Title;
	/** seconds it stays */
	public int LifeTime;
	/** 0: not taken yet */
	public int Status;
	public QuestRewardNewVO[] Rewards;
	/** set by the client once "receive all" was answered */
	public bool bReceived;
}
