using System.Collections.Generic;

/**
 * One step of a tutorial stage (FTEStageVO.steps, from the FTE config file): what triggers it,
 * which objects it points at or lights up, its hint text and layout, and what it does on leaving.
 */
public class FTEStepVO
{
	public string stepID;
	/** messages that start the step ("fte_auto_trigger", "fte_auto_trigger_nf" or a game message) */
	public string[] triggerEvents;
	/** -1: the step is for every player, else only for players with that fte_350 value */
	public int fte_350 = -1;
	/** the step shows its own UI instead of the hint overlay */
	public bool independentUI;
	/** seconds before the hint objects are lit */
	public float delay;

	/** objects (by name) to click, to cut out of the mask, or to hint at */
	public string clickfinish;
	public string holemask;
	public string hintObject;
	/** objects by tag (tagIndex: only the one at that index) */
	public string hintObjectTag;
	public string tagIndex;
	/** objects by tag lit without click or border (lightenTagIndex: only the one at that index) */
	public string lightenObjectTag;
	public string lightenTagIndex;
	/** objects lit without click: a name with '*' or a tag */
	public string[] hintObjectLight;
	/** the hinted object is to be dragged */
	public bool IsDraging;
	public float dragAnimDelay;
	/** hand animation start offset and drag distance (x, y) */
	public float[] fromDeltPos;
	public float[] dragDeltPos;
	/** arrow tween scale (x, y) */
	public float[] arrowScale;

	/** highlight: arrow side, whether it only shows, its sprite and the rect changes (x, y, w, h) */
	public int arrowDir;
	public bool notTrigerGame;
	public string highlightSprite;
	public float[] expandHintRect;
	public float[] offsetHintRect;

	/** hint text key, its extra lines, where it is shown (x, y) and its background scale (x, y) */
	public string hintMsg;
	public string[] hintMsgSupplement;
	public float[] tipsPos;
	public float[] textBgScale;
	public bool hintHead;
	public bool tipCliderFullScreen;
	public bool forceClickMsg;
	public bool clearMaskColor;
	/** card shown beside the hint */
	public string fteRewardCardID;
	/** currencies to introduce and the title key */
	public string[] hintcurrency;
	public string currencytitle;

	/** set while a local replay waits for the first click */
	public bool firstClickFinish;
	/** message sent when the step is finished */
	public string stepStartNoticeEvent;
	/** on leaving: the module to open, else a notification (name and body) to send */
	public string gotoModule;
	public string[] sendCommandsWhileExit;

	/** fake server answers for this step: command -> answer files under FTE/ServerData */
	public Dictionary<string, string[]> serverData;
	/** the loaded answers: command -> action -> answer body */
	public Dictionary<string, Dictionary<string, object>> stepServerData = new Dictionary<string, Dictionary<string, object>>();
}
