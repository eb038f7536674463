/*
 * Holds user login and account data: ids, tokens, chat server info with host and port, feature
 * toggles and status fields; plus small VOs for a point reset and for another player's info and
 * guild crest.
 */
using JsonFx.Json;
using System.Collections.Generic;

public class UserVO : BaseVO
{
	public int uid;
	public bool isNew; //isNew = true 代表数据库没有记录
	public int world;
    
    public ChatInfoVO chat;
	public string loginToken;
	public string naid; //UserAccount.accessToken
	public string access_token; //Server magically appends this to headers
    public List<SkillVO> skillGDS;	//解析之后的技能数据
    public string playerCertificate;
	
	// 大区临时开区提示框
	public bool bDevelop;
	public bool showTOS;
    public bool popUpSignupPrivetor;
    public int signupPrivetorRemindLevel; // auto increase everytime
    public Dictionary<string, int> feature_toggle;

    public string email;
    /// <summary>
    /// userStatus, userWorldStatus and fte_350 start at -1 and keep that value if none is assigned.
    /// </summary>
    public int userStatus = -1;
    public int userWorldStatus = -1;
    public int fte_350 = -1;

    public int BadJsonRetryTimes;
}

public class ResetPointVO : BaseVO
{
	public bool reStoreDeck;
}

// other
public class OtherInfoVO : BaseVO
{
    public PlayerInfo info;
    public OtherGuildInfo guild;
}

public class OtherGuildInfo
{
	public string guildName;				// 真实crest文件对应
	public int crestStyleId;				// 公会锦标赛军团用来变灰，style(1-4: 4为破损花纹)
	public int crestBaseColor;
	public int crestPrimaryColor;
	public int crestEmblem;
}
// other end

public class ChatInfoVO
{
	public string signMsg;
	/// <summary>
	/// Host and port of the chat server to connect to.
	/// </summary>
	public ChatServerInfoVO serverInfo;
    public int used;
    public int countDown;
}

public class ChatServerInfoVO
{
	public string host;
	public int port;
}

public class ChatServerResultVO : BaseVO
{
	public ChatInfoVO chat;
}
