/*
 * Holds string constants for action names sent through IActionHandler and for the keys of result
 * point fields.
 */
using UnityEngine;

public class PVPConstants
{

	/// <summary>
	/// BigArenaView sends "ac_enter" and "ac_get_rank" as literals, so changing these values breaks
	/// the match unless those literals change too.
	/// </summary>
	public const string AC_ENTER = "ac_enter";

	public const string AC_VIEW_REWARD = "ac_view_reward";

	public const string AC_GET_RANK = "ac_get_rank";

	public const string AC_RULE = "ac_rule";

	public const string AC_BATTLE = "ac_battle";

	public const string AC_VIEW_PLAYER = "ac_view_player";

	public const string AC_REFRESH = "ac_refresh_player";

	//tournament
	public const string AC_USE_ITEM_1DAY = "ac_use_item_1day";

	public const string AC_POP_CLOSED = "ac_pop_closed";

	public const string AC_POP_SHOWED = "ac_pop_showd";
	public const string AC_RESULT_CLOSE = "ac_result_close";

	/// <summary>
	/// These TP_RESULT_ values are field key strings for the separate point totals of a result.
	/// </summary>
	public const string TP_RESULT_BASE = "basePoint";
	public const string TP_RESULT_DOMINATION = "dominationPoints";
	public const string TP_RESULT_BONUS = "bonus";
	public const string TP_RESULT_WIN_STREAK = "winStreakBonus";
	public const string TP_RESULT_CHAIN = "chainBonus";
	public const string TP_RESULT_FAIL = "failPoint";
	public const string TP_RESULT_TOTAL = "totalPoints";

	public const string TP_RESULT_MIGHT_POOL = "mightPool";

}
