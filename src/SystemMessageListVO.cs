/**
 * The answer to MessageService.getMsg (GameMessageProxy): the system messages the secretary shows
 * on the home panel (SystemMessageCon).
 */
public class SystemMessageListVO : BaseVO
{
	public SystemMessageVO[] msg;

	public bool hasMsgs
	{
		get { return msg != null && msg.Length > 0; }
	}

	/**
	 * How many of the messages the player has not opened yet (PlayerPrefsProxy keeps the read ids).
	 */
	public int UnReadMsg()
	{
		if (!hasMsgs)
		{
			return 0;
		}
		PlayerPrefsProxy ppProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		int count = 0;
		foreach (SystemMessageVO vo in msg)
		{
			if (vo != null && (ppProxy == null || !ppProxy.SystemMsgReadStatus(vo.id.ToString())))
			{
				count++;
			}
		}
		return count;
	}
}

/**
 * One system message: its text, the seconds it stays, and where its button leads
 * (targetType "url": open targetDetail; "button": open the module targetDetail, with postid as parameter).
 */
public class SystemMessageVO
{
	public int id;
	public string title;
	public string body;
	public int leftTime;
	public string targetType;
	public string targetDetail;
	public string postid;
}
