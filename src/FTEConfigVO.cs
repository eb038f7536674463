using System.Collections.Generic;

/**
 * The tutorial configuration (a JSON file under Resources/FTE, read by FTEProxy): its stages.
 */
public class FTEConfigVO
{
	public FTEStageVO[] stages;
}

/**
 * One tutorial stage: its id, whether finishing it is saved on the server (UserService.completeFTE),
 * the module to open when it is finished, its steps, and the fake server answers it plays:
 * serverData (command -> answer files under FTE/ServerData) is read into stageServerData
 * (command -> action -> answer) when the configuration loads.
 */
public class FTEStageVO
{
	public string stageID;
	public bool save;
	public string gotoModuleWhenFinished;
	public FTEStepVO[] steps;
	public Dictionary<string, string[]> serverData;
	public Dictionary<string, Dictionary<string, object>> stageServerData = new Dictionary<string, Dictionary<string, object>>();
}

/**
 * UserService.completeFTE: whether the stage was saved.
 */
public class FTECompleteVO : BaseVO
{
}
