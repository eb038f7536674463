using System.Collections.Generic;

/** Pages of a feature's help (shown by TowerMapHelp); HELP_TYPE names the feature in "module_feature_help". */
public class HelpPages
{
	public enum HELP_TYPE
	{
		TOURNAMENT,
		MAZE,
		FESTIVAL,
		BOSS_TOWER,
		EQUIPMENT,
		DONATE_CARD,
		CARDS_BINGO,
		ARENA_3V3,
		RandomArena,
		GVG_BASE,
		GVG_BATTLE,
		GVG_CLASS,
		MAGICBOAT,
		SECRET_AREA,
		SNOW_FIGHT,
		WHEEL_WAR,
		WORLDBOSS,
		ZODIAC,
	}

	public string TitleKey;
	/** page n's text key is ContentPreKey + "." + n (n from 1) */
	public string ContentPreKey;
	/** page n's picture is PicPreKey + n, shown where PicArr[n - 1] == "1" */
	public string PicPreKey;
	public string[] PicArr;
	/** page text key -> key of the title shown with that page */
	public Dictionary<string, string> desc2TitleKey;
	public int TotalPages;
	/** page index (from 0) to open at */
	public int CurrentPage;
}
