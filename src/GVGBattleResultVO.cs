/**
 * Answer of GuildService.getGVGResult: the result of the guild battle (null when there is none).
 */
public class GVGBattleResultVO : BaseVO
{
	public GVGBattleResultData result;
}
