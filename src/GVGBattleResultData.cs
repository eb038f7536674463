/**
 * The result of a guild battle (GVGBattleResultVO.result): won or not (win: 1 won, -1 still fighting),
 * both guilds with their honours, the player's rewards and the bonus on the reward drops in percent.
 */
public class GVGBattleResultData
{
	public int win;
	public GVGBattleResultGuildVO myself;
	public GVGBattleResultGuildVO enemy;
	public QuestRewardNewVO[] rewards;
	public int gvgBattleRewardsDrop;
}

/**
 * One guild of a guild battle result: its name, crest and honours.
 */
public class GVGBattleResultGuildVO
{
	public string guildName;
	public CrestSetting guildCrest;
	public GVGBattleResultHonourVO[] honours;
}

/**
 * One honour of a guild battle: its kind, the guild's best player for it (name, score, leader card id)
 * and the player's own rank in it (-1: none).
 */
public class GVGBattleResultHonourVO
{
	public int honourType;
	public string firstPlayerName;
	public int firstPlayerScore;
	public int firstPlayerLeader;
	public int ownRank;
}
