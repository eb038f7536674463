/*
 * Runs a scripted step-by-step guided sequence. FTEProxy loads stage and step definitions from a
 * JSON resource, and once FTE_350 is first assigned it builds one FTEStage per stage, each holding
 * FTEStep wrappers. It then routes incoming messages and finish or skip requests to those stages.
 * UpdateActive records server completion state in static fields and marks incomplete stages
 * active; a matching trigger message then enters a stage and its current step, which sends
 * notifications that highlight or mask scene objects and installs canned server data on
 * DServerConnection. Finishing the last step resets the stage and either reports completion to the
 * server or jumps to a module.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using JsonFx.Json;

/// <summary>
/// Runtime wrapper for one FTEStepVO that tracks whether the step has been entered and whether its
/// visual hints and step data should be suppressed.
/// </summary>
public class FTEStep
{
    public FTEStepVO stepVO;

    public bool active;
    /// <summary>
    /// Set only by skipCurrentStep and never cleared, so every later EnterStep on this instance
    /// returns early after announcing the step.
    /// </summary>
    private bool shouldSkip;

    public FTEStep(FTEStepVO s)
    {
        stepVO = s;
        active = false;
    }

    /// <summary>
    /// FTEStage.SkipStep calls this just before FinishStep; since the step is already entered by
    /// then, the flag only affects a later re-entry of this same step object.
    /// </summary>
    public void skipCurrentStep()
    {
        shouldSkip = true;
    }

    /// <summary>
    /// Logging, the active flag and the begin notification happen before the skip check, so a
    /// skipped step is still announced, but it shows no highlight and leaves
    /// DServerConnection.fteServerData_step as it was.
    /// </summary>
    public void EnterStep(string stageID)
    {
        FTEProxy fteProxy = ApplicationFacade.Instance.RetrieveProxy(FTEProxy.NAME) as FTEProxy;
        fteProxy.SendBiStepLog(stageID, stepVO.stepID);

        active = true;
        ApplicationFacade.Instance.SendNotification("fte_begin_step", stepVO);

        if (shouldSkip)
            return;

        if(!stepVO.independentUI)
        {
            // Any delay above 0.001 defers highlighting through a coroutine; it runs on
            // MainContainer because FTEStep is a plain class and cannot host coroutines itself.
            if(stepVO.delay > 0.001)
            {
                MainContainer._instance.StartCoroutine(DelayHightEffect());
            }
            else
            {
                HightLightHintObject();
            }
        }

        //get step server data
        Dictionary<string, Dictionary<string, object>> stepServerData = stepVO.stepServerData;
        // An empty or missing step dictionary clears the static slot, so canned data from the
        // previous step does not carry over.
        if (stepServerData != null && stepServerData.Count > 0)
        {
            DServerConnection.fteServerData_step = stepServerData;
        }
        else
        {
            DServerConnection.fteServerData_step = null;
        }

        // Independent-UI steps bypass the highlight path above and instead ask a separate UI to
        // present the step.
        if (stepVO.independentUI)
        {
            ApplicationFacade.Instance.SendNotification("fte_begin_step_UI", stepVO);
        }
    }

    /// <summary>
    /// Each non-empty field of the VO produces its own notification, so one step can combine a
    /// click target, a hole mask, a hint object and tag-based highlights. The ping notifications
    /// carry a name string, and the pong notifications carry a GameObject found by tag.
    /// </summary>
    public void HightLightHintObject()
    {
        if (stepVO.clickfinish != null && stepVO.clickfinish != System.String.Empty)
        {
            ApplicationFacade.Instance.SendNotification("fte_ping_hint_object_click_finish", stepVO.clickfinish);
        }

        if (stepVO.holemask != null && stepVO.holemask != System.String.Empty)
        {
            ApplicationFacade.Instance.SendNotification("fte_ping_hole_mask_object", stepVO.holemask);
        }

        if (stepVO.hintObject != null && stepVO.hintObject != System.String.Empty)
        {
            // IsDraging switches the hint object to the drag variant of the notification; the tag
            // branch below does the same.
            if (stepVO.IsDraging)
            {
                ApplicationFacade.Instance.SendNotification("fte_ping_drag_object", stepVO.hintObject);
            }
            else
            {
                ApplicationFacade.Instance.SendNotification("fte_ping_hint_object", stepVO.hintObject);
            }
            
        }

        if (stepVO.hintObjectTag != null && stepVO.hintObjectTag != System.String.Empty)
        {
            // Unity returns an empty array when no active object has the tag, so nothing is sent;
            // an undefined tag makes Unity throw instead.
            GameObject[] hintObjectTags = GameObject.FindGameObjectsWithTag(stepVO.hintObjectTag);
            if (hintObjectTags != null)
            {
                string event_name = "fte_pong_hint_object";
                if (stepVO.IsDraging)
                    event_name = "fte_pong_hint_object_drag";

                // An empty tagIndex notifies every tagged object; otherwise only one is picked.
                // Example: tagIndex "1" with three tagged objects sends only hintObjectTags[1],
                // while with a single tagged object nothing is sent.
                if (System.String.IsNullOrEmpty(stepVO.tagIndex))
                {
					foreach(GameObject o in hintObjectTags)
                    {
                        ApplicationFacade.Instance.SendNotification(event_name, o);
                    }
                }
                else
                {
                    int idx = int.Parse(stepVO.tagIndex);
                    if (idx < hintObjectTags.Length)
                    {
                        ApplicationFacade.Instance.SendNotification(event_name, hintObjectTags[idx]);
                    }
                }
            }
        }

        // Same selection rules as the hint tag above, using lightenTagIndex and a notification
        // without click handling or border.
        if (stepVO.lightenObjectTag != null && stepVO.lightenObjectTag != System.String.Empty)
        {
            GameObject[] lightenObjectTag = GameObject.FindGameObjectsWithTag(stepVO.lightenObjectTag);
            if (lightenObjectTag != null)
            {
                if (System.String.IsNullOrEmpty(stepVO.lightenTagIndex))
                {
                    foreach (GameObject o in lightenObjectTag)
                    {
                        ApplicationFacade.Instance.SendNotification("fte_pong_hint_object_no_click_no_border", o);
                    }
                }
                else
                {
                    int idx = int.Parse(stepVO.lightenTagIndex);
                    if (idx < lightenObjectTag.Length)
                    {
                        ApplicationFacade.Instance.SendNotification("fte_pong_hint_object_no_click_no_border", lightenObjectTag[idx]);
                    }
                }
            }
        }

        if (stepVO.hintObjectLight != null && stepVO.hintObjectLight.Length > 0)
        {
            foreach (string s in stepVO.hintObjectLight)
            {
                // Entries containing '*' are forwarded unchanged as strings for the receiver to
                // resolve; every other entry is looked up as a tag and each found object is
                // notified.
                if (s.IndexOf('*') >= 0)
                {
                    ApplicationFacade.Instance.SendNotification("fte_ping_hint_object_no_click", s);
                }
                else
                {
                    GameObject[] hintObjectTags = GameObject.FindGameObjectsWithTag(s);
                    if (hintObjectTags != null)
                    {
                        foreach(GameObject o in hintObjectTags)
                        {
                            ApplicationFacade.Instance.SendNotification("fte_pong_hint_object_no_click", o);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Started by EnterStep only when stepVO.delay exceeds 0.001; it waits that many seconds, then
    /// highlights.
    /// </summary>
    private IEnumerator DelayHightEffect()
    {
        yield return new WaitForSeconds(stepVO.delay);
        HightLightHintObject();
    }

    /// <summary>
    /// The end-step notification always goes out first, then at most one exit action: a non-empty
    /// gotoModule takes precedence over sendCommandsWhileExit. With two or more commands, element 0
    /// is the notification name and element 1 its body; further elements are ignored.
    /// </summary>
    public void LeaveStep()
    {
        ApplicationFacade.Instance.SendNotification("fte_end_step");

        if (!System.String.IsNullOrEmpty(stepVO.gotoModule))
        {
            ApplicationFacade.Instance.SendNotification("sideBarClick", stepVO.gotoModule);
        }
        else if (stepVO.sendCommandsWhileExit != null && stepVO.sendCommandsWhileExit.Length > 0)
        {
            if (stepVO.sendCommandsWhileExit.Length > 1)
                ApplicationFacade.Instance.SendNotification(stepVO.sendCommandsWhileExit[0], stepVO.sendCommandsWhileExit[1]);
            else
                ApplicationFacade.Instance.SendNotification(stepVO.sendCommandsWhileExit[0]);
        }
    }

    /// <summary>
    /// Exact, case-sensitive match of msg against the configured trigger events.
    /// </summary>
    public bool CanTrigger(string msg)
    {
        for (int i = 0; i < stepVO.triggerEvents.Length; i++)
        {
            if (stepVO.triggerEvents[i] == msg)
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when the step shows nothing of its own (no independent UI, hint text, hint object, hint
    /// tag, click target, mask or currency hint); FTEStage finishes such steps right after entering
    /// them. lightenObjectTag and hintObjectLight are not consulted.
    /// </summary>
    public bool IsNullStep()
    {
        return	!stepVO.independentUI && 
	                string.IsNullOrEmpty(stepVO.hintMsg) && 
	                string.IsNullOrEmpty(stepVO.hintObject) && 
	                string.IsNullOrEmpty(stepVO.hintObjectTag) && 
	                string.IsNullOrEmpty(stepVO.clickfinish) && 
	                string.IsNullOrEmpty(stepVO.holemask) && 
                    (stepVO.hintcurrency == null || stepVO.hintcurrency.Length == 0);
    }
}


/// <summary>
/// Sequences one stage's steps through currStep. active means the stage may react to messages;
/// entered is true from EnterStage until LeaveStage.
/// </summary>
public class FTEStage
{
    public List<FTEStep> steps = new List<FTEStep>();
    public FTEStageVO stageVO;
    public bool active;
    public bool entered;
    /// <summary>
    /// Index of the step waiting for its trigger or currently running; LeaveStage and
    /// BreakCurrentStage reset it to 0.
    /// </summary>
    public int currStep;
    /// <summary>
    /// Set by ReplayFTEMsg. It lets FTEProxy route finish and skip calls to this stage even while
    /// it is inactive, and on completion it replaces the server report with a local reset.
    /// </summary>
    public bool localReplay = false;

    public FTEStage(FTEStageVO st)
    {
        stageVO = st;
        currStep = 0;

        // Create steps
        for (int i = 0; i < st.steps.Length; i++)
        {
            steps.Add(new FTEStep(st.steps[i]));
        }

        active = false;
    }

    public void ProcessFTEMsg(string msg)
    {
        if (!active)
            return;

        // Requiring the current step to be inactive means a repeated trigger message does not
        // re-enter a step that is already running.
        if (currStep < steps.Count && !steps[currStep].active && steps[currStep].CanTrigger(msg))
        {
            // A trigger on the first step also enters the stage, unless some stage already holds
            // curStageID, in which case the message is dropped.
            if (currStep == 0)
            {
                if (FTEProxy.IsInFTEStage())
                {
                    return;
                }
                EnterStage();
            }
            EnterStepDealNullStep(currStep);
        }
    }

    /// <summary>
    /// Unlike ProcessFTEMsg, this ignores the stage's and the step's active flags and the
    /// current-stage check, and forces the stage active in local replay mode.
    /// </summary>
    public void ReplayFTEMsg(string msg)
    {
        if (currStep < steps.Count && steps[currStep].CanTrigger(msg))
        {
            localReplay = true;
            active = true;
            if (currStep == 0)
            {
                EnterStage();
            }
            EnterStepDealNullStep(currStep);
        }
    }

    /// <summary>
    /// Called by FTEProxy.UpdateActive with this stage's completion state. Auto-triggering happens
    /// only while the stage is still inactive and incomplete: "fte_auto_trigger" enters
    /// synchronously, and "fte_auto_trigger_nf" enters one frame later. Afterwards active becomes
    /// !complete, so a completed stage stops reacting to messages.
    /// </summary>
    public void updateActive(bool complete)
    {
        if (!active && !complete && currStep < steps.Count && !steps[currStep].active)
        {
            if (steps[currStep].CanTrigger("fte_auto_trigger"))
            {
                if (currStep == 0)
                {
                    EnterStage();
                }
                EnterStepDealNullStep(currStep);
            }
            else if (steps[currStep].CanTrigger("fte_auto_trigger_nf"))
            {
                if (currStep == 0)
                    EnterStage();
                MainContainer._instance.StartCoroutine(EnterStepDealNullStepNF(currStep));
            }
        }

        active = !complete;
    }

    /// <summary>
    /// Acts only when the stage is entered and stepID names the active current step, so stale or
    /// duplicate finish messages are ignored. The finished step's active flag stays set; only
    /// BreakCurrentStage clears step flags.
    /// </summary>
    public void FinishStep(string stepID)
    {
        if (!entered)
            return;

        if (steps[currStep].active && steps[currStep].stepVO.stepID == stepID)
        {
            FTEProxy fteProxy = ApplicationFacade.Instance.RetrieveProxy(FTEProxy.NAME) as FTEProxy;

            steps[currStep].LeaveStep();

            // 本地模拟，不修改标志
            if (localReplay)
            {
                // Marks the step VO's firstClickFinish directly rather than going through the
                // server.
                steps[currStep].stepVO.firstClickFinish = true;
            }

            if (!System.String.IsNullOrEmpty(steps[currStep].stepVO.stepStartNoticeEvent))
            {
                ApplicationFacade.Instance.SendNotification(steps[currStep].stepVO.stepStartNoticeEvent);
            }

            // Advancing before the checks below means steps[currStep] now refers to the next step,
            // or past the end when the stage is done.
            currStep++;
            // After the last step, LeaveStage resets currStep to 0. Saved stages either end a
            // replay locally or report completion, leaving follow-up to CompleteStageCallBack;
            // unsaved stages drop the canned server data and navigate straight away.
            if (currStep >= steps.Count)
            {
                LeaveStage();
                if (stageVO.save)
                {
                    if (localReplay)
                    {
                        active = false;
                        localReplay = false;
                        FPSDisplay.SetTimeout(100, ()=>{
                            LoadingScene.DeepLinkAfterAction();
                        });
                    }
                    else
                    {
                        fteProxy.SendCompleteStage(stageVO.stageID, stageVO.gotoModuleWhenFinished);
                    }
                }
                else
                {
                    DServerConnection.enableFTEServer = false;
                    DServerConnection.fteServerData = null;
                    ApplicationFacade.Instance.SendNotification("sideBarClick", stageVO.gotoModuleWhenFinished);
                }
            }
            else if (steps[currStep].CanTrigger("fte_auto_trigger"))
            {
                // The next step starts immediately only if it auto-triggers; otherwise it waits
                // for a trigger through ProcessFTEMsg.
                EnterStepDealNullStep(currStep);
            }
            else if (steps[currStep].CanTrigger("fte_auto_trigger_nf"))
            {
                MainContainer._instance.StartCoroutine(EnterStepDealNullStepNF(currStep));
            }
        }
    }

    /// <summary>
    /// Uses the same guards as FinishStep; the skip flag is set on the step first, and the finish
    /// then proceeds exactly as a normal finish.
    /// </summary>
    public void SkipStep(string stepID)
    {
        if (!entered)
            return;

        if (steps[currStep].active && steps[currStep].stepVO.stepID == stepID)
        {
            steps[currStep].skipCurrentStep();
            FinishStep(stepID);
        }
    }

    /// <summary>
    /// Publishing the ID in the static curStageID is what IsInFTEStage and CheckFteStageAndStep
    /// read. Stage server data is installed only when non-empty; an empty dictionary leaves any
    /// earlier value in place.
    /// </summary>
    public void EnterStage()
    {
        entered = true;
        FTEProxy.curStageID = stageVO.stageID;

        //get server data
        Dictionary<string, Dictionary<string, object>> stageServerData = stageVO.stageServerData;
        if (stageServerData != null && stageServerData.Count > 0)
        {
            DServerConnection.enableFTEServer = true;
            DServerConnection.fteServerData = stageServerData;
        }
        LoadingScene.CloseDeepLinkPopup();
    }

    /// <summary>
    /// Touches neither active nor DServerConnection's data; callers handle those.
    /// </summary>
    public void LeaveStage()
    {
        entered = false;
        FTEProxy.curStageID = System.String.Empty;
        currStep = 0;
    }

    /// <summary>
    /// A step with nothing to show is finished at once, and because FinishStep can enter the next
    /// auto-triggered step, a run of such steps advances recursively within this single call.
    /// </summary>
    public void EnterStepDealNullStep(int index)
    {
        steps[index].EnterStep(stageVO.stageID);
        if (steps[index].IsNullStep())
        {
            FinishStep(steps[index].stepVO.stepID);
        }
    }

    /// <summary>
    /// Same as EnterStepDealNullStep, but waits one frame first; it must run as a coroutine.
    /// </summary>
    public IEnumerator EnterStepDealNullStepNF(int index)
    {
        yield return null;
        steps[index].EnterStep(stageVO.stageID);
        if (steps[index].IsNullStep())
        {
            FinishStep(steps[index].stepVO.stepID);
        }
    }

    /// <summary>
    /// Returns the ID of steps[currStep], or an empty string when the list is null or that step's
    /// VO is null.
    /// </summary>
    public string GetCurrentStepID()
    {
        if (steps == null || steps.Count < currStep || steps[currStep].stepVO == null)
        {
            return string.Empty;
        }
        return steps[currStep].stepVO.stepID;
    }
}



public class FTEProxy : Proxy
{
    public const string NAME = "FTEProxy";
    public FTEConfigVO configVO;
    public List<FTEStage> stages = new List<FTEStage>();
    /// <summary>
    /// When false, UpdateActive still records the flags but leaves every stage's activity
    /// unchanged.
    /// </summary>
    public static bool enableFTE = true;

    /// <summary>
    /// Completion bits for stage IDs below 100, where bit n set means stage n is done. Example: 5
    /// (binary 101) marks stages 0 and 2 complete.
    /// </summary>
    public static int currFteFlag = 0;
    /// <summary>
    /// Completion characters for stage IDs 100 and up, where '1' at index id - 100 means complete.
    /// </summary>
    public static string curFteEx = System.String.Empty;
    /// <summary>
    /// Empty while no stage is entered; EnterStage and LeaveStage set and clear it.
    /// </summary>
    public static string curStageID = "";

	public static int factionID = 1;
	public static string playerName  = string.Empty;
    public static bool didFirstStageFTE = false;
    public static string currentStepId = string.Empty;

    public FTEProxy() : base(NAME)
    {
        InitStage("FTEConfig");
    }
	
    /// <summary>
    /// -1 means unset. The setter accepts only the first value and builds the stages from it, so a
    /// later assignment has no effect.
    /// </summary>
    private int _fte_350 = -1;
    public int FTE_350
    {
        get { return _fte_350; }
        set
        {
            if (_fte_350 == -1)
            {
                _fte_350 = value;
                TrimFTEDic();
            }
        }
    }

    /// <summary>
    /// Keeps the steps whose fte_350 is -1 or equals the chosen value, overwriting the config
    /// arrays in place, then appends one FTEStage per stage. Example: steps tagged -1, 0 and 1 with
    /// FTE_350 set to 1 keep the first and third. It appends, so it must run only once, which the
    /// setter guarantees.
    /// </summary>
    private void TrimFTEDic()
    {
        for (int i = 0; i < configVO.stages.Length; i++)
        {
            List<FTEStepVO> steps = new List<FTEStepVO>();
            for (int j = 0; j < configVO.stages[i].steps.Length; j++)
            {
                if (configVO.stages[i].steps[j].fte_350 == -1 || configVO.stages[i].steps[j].fte_350 == _fte_350)
                {
                    steps.Add(configVO.stages[i].steps[j]);
                }
            }
            configVO.stages[i].steps = steps.ToArray();
        }

        for (int i = 0; i < configVO.stages.Length; i++)
        {
            stages.Add(new FTEStage(configVO.stages[i]));
        }
    }

	/// <summary>
	/// Loads Resources/FTE/&lt;fileName&gt;; if the asset is missing, configVO stays null and
	/// nothing is logged.
	/// </summary>
	public void InitStage(string fileName)
	{
        try
        {
            TextAsset txtAss = Resources.Load("FTE/" + fileName, typeof(TextAsset)) as TextAsset;
            if (txtAss == null)
                return;


            // For each stage and step, serverData maps a command name to resource names under
            // FTE/ServerData. Each file is split into an action name and a body string, collected
            // by action, and stored under the command in stageServerData or stepServerData.
            configVO = JsonReader.Deserialize<FTEConfigVO>(txtAss.text);

            //load server data
            for (int i = 0; i < configVO.stages.Length; ++ i)
            {
                if (configVO.stages[i].serverData == null)
                    continue;
                foreach (string serverCommand in configVO.stages[i].serverData.Keys)
                {
                    Dictionary<string, object> newServerData = new Dictionary<string, object>();
                    for (int j = 0; j < configVO.stages[i].serverData[serverCommand].Length; ++ j)
                    {
                        TextAsset txtAssServerData = Resources.Load("FTE/ServerData/" + configVO.stages[i].serverData[serverCommand][j], typeof(TextAsset)) as TextAsset;
                        if (txtAssServerData != null)
                        {
                            string action;
                            string msgbody;
                            GetActionAndMsgName(txtAssServerData.text, out action, out msgbody);
                            // A duplicate action within one command makes Dictionary.Add throw;
                            // the catch below only logs, so the remaining stages and steps get no
                            // server data.
                            newServerData.Add(action, msgbody);
                        }
                    }
                    configVO.stages[i].stageServerData.Add(serverCommand, newServerData);
                }

                for (int j = 0; j < configVO.stages[i].steps.Length; ++ j)
                {
                    if (configVO.stages[i].steps[j].serverData == null)
                        continue;
                    foreach (string serverCommand in configVO.stages[i].steps[j].serverData.Keys)
                    {
                        Dictionary<string, object> newServerData = new Dictionary<string, object>();
                        for (int k = 0; k < configVO.stages[i].steps[j].serverData[serverCommand].Length; ++ k)
                        {
                            TextAsset txtAssServerData = Resources.Load("FTE/ServerData/" + configVO.stages[i].steps[j].serverData[serverCommand][k], typeof(TextAsset)) as TextAsset;
                            if (txtAssServerData != null)
                            {
                                string action;
                                string msgbody;
                                GetActionAndMsgName(txtAssServerData.text, out action, out msgbody);
                                newServerData.Add(action, msgbody);
                            }
                        }
                        configVO.stages[i].steps[j].stepServerData.Add(serverCommand, newServerData);
                    }
                }
            }
        } 
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Json转对象
    /// {"action":"action.instance.upgrade",
    /// "message":{}}
    /// 第一个是operation，第二个是message的实际内容
    /// </summary>
    private void GetActionAndMsgName(string str, out string actionname, out string msgbody)
    {
        // A plain string split, not JSON parsing: the action is the text between the first two
        // quotes, and the body is everything after the next colon minus the final character.
        // Example: {"a.b":{"x":1}} yields action a.b and body {"x":1}.
        int i = str.IndexOf("\"");
        str = str.Substring(i+1);

        int j = str.IndexOf("\"");
        actionname = str.Substring(0, j);

        i = str.IndexOf(":");
        str = str.Substring(i+1);
        msgbody = str.Substring(0, str.Length-1);
    }

    public void UpdateActive(int fteFlag, string fteEx)
    {
        // The flags are stored before the enableFTE check so that IsStageComplete always sees the
        // latest server state. Stage IDs must parse as integers.
        currFteFlag = fteFlag;
        curFteEx = fteEx;
        if (!enableFTE)
            return;
        foreach (FTEStage st in stages)
        {
            st.updateActive(IsStageComplete(int.Parse(st.stageVO.stageID)));
        }
    }

    /// <summary>
    /// IDs from 100 up read curFteEx, where an empty or too-short string counts as incomplete; for
    /// example, ID 102 with "011" is complete. Lower IDs test a bit; for example, ID 3 with flag 8
    /// is complete. C# uses only the low five bits of an int shift count, so the bit is distinct
    /// only for IDs 0 to 31.
    /// </summary>
    public static bool IsStageComplete(int stageID)
    {
        bool completed = false;
        if (stageID >= 100)
        {
            completed = !System.String.IsNullOrEmpty(curFteEx) && curFteEx.Length > stageID - 100 ? curFteEx[stageID - 100] == '1' : false;
        }
        else
        {
            completed = (currFteFlag & ((int)1 << stageID)) != 0;
        }
        return completed;
    }

    public void ProcessFTEMsg(string msg)
    {
        // Only active stages receive the message, and each stage still applies its own trigger
        // checks.
        foreach (FTEStage st in stages)
        {
            if (!st.active)
                continue;

            st.ProcessFTEMsg(msg);
        }
    }

    public void ReplayFTEMsg(string msg)
    {
        // Every stage receives the replay regardless of its active flag; each stage matches the
        // message against its current step.
        foreach (FTEStage st in stages)
        {
            st.ReplayFTEMsg(msg);
        }
    }

    public void FinishStep(string stepID)
    {
        // Stages that are active or in local replay receive the call; each ignores step IDs that
        // are not its active current step.
        foreach (FTEStage st in stages)
        {
            if (!st.active && !st.localReplay)
                continue;

            st.FinishStep(stepID);
        }
    }

    public void SkipStep(string stepID)
    {
        foreach (FTEStage st in stages)
        {
            if(!st.active && !st.localReplay)
                continue;

            st.SkipStep(stepID);
        }
    }

    public void LeaveFTEStage(string stageID)
    {
        // Leaves the first stage with this ID and reports it complete regardless of its current
        // step.
        foreach (FTEStage st in stages)
        {
            if (st.stageVO.stageID == stageID)
            {
                st.LeaveStage();
                SendCompleteStage(stageID, st.stageVO.gotoModuleWhenFinished);
                break;
            }
        }
    }

    /// <summary>
    /// Abandons the entered stage and rewinds it so it can start again from step 0: it stays
    /// active, its step flags are cleared so triggers are accepted again, the canned server data is
    /// turned off and the deep link resumes after a delay.
    /// </summary>
    public void BreakCurrentStage()
    {
        if (curStageID == System.String.Empty)
            return;

        foreach (FTEStage st in stages)
        {
            if (st.stageVO.stageID == curStageID)
            {
                st.LeaveStage();
                st.active = true;
                st.currStep = 0;

                foreach (FTEStep s in st.steps)
                {
                    s.active = false;
                }

                ApplicationFacade.Instance.SendNotification("fte_end_step");
                DServerConnection.enableFTEServer = false;
                DServerConnection.fteServerData = null;
                FPSDisplay.SetTimeout(100, ()=>{
                    LoadingScene.DeepLinkAfterAction();
                });
                break;
            }
        }
    }

    public static bool IsInFTEStage()
    {
        if (curStageID == System.String.Empty)
            return false;
        else
            return true;
    }

	/// <summary>
	/// Remembered for CompleteStageCallBack, which receives only the response VO; a second
	/// SendCompleteStage before the reply arrives overwrites both fields.
	/// </summary>
	private string currentStage;
    private string completeGotoModule;

	/// <summary>
	/// Sends the same parameters to either the dedicated endpoint or gateway.php, depending on
	/// ApplicationProxy.GAME_SERVICE_POST.
	/// </summary>
	public void SendCompleteStage(string stageID, string gotoModule="")
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "UserService.completeFTE");
        param.Add("FTEId", stageID);
        param.Add("ignoreFakeServer", "true");
		param.Add("clan",factionID.ToString());
		
		currentStage = stageID;
		completeGotoModule = gotoModule;


        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<FTECompleteVO>("api/user/completefte.php", param, CompleteStageCallBack);
        }
        else
        {
            DServerConnection.instance.Post<FTECompleteVO>("gateway.php", param, CompleteStageCallBack);        
        }
	}

	public void CompleteStageCallBack(FTECompleteVO vo)
	{
        // The response content is not used; stage "0" is treated as the tutorial stage.
        CompleteStageCallBack(currentStage == "0",completeGotoModule);
	}

    /// <summary>
    /// Always turns off the canned server data and schedules the deep-link action. Finishing the
    /// tutorial also sets didFirstStageFTE and requests quest maps; for other stages it navigates
    /// only if destModule is non-empty.
    /// </summary>
    public void CompleteStageCallBack(bool bTutorial, string destModule)
    {
        DServerConnection.enableFTEServer = false;
        DServerConnection.fteServerData = null;
        if (bTutorial)
        {
            didFirstStageFTE = true;
            SendNotification("fte_complete_fte", true);

            QuestProxy quest = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
            quest.GetMaps(null);
        }
        else if (!System.String.IsNullOrEmpty(destModule))
        {
            SendNotification("sideBarClick", destModule);
        }

        FPSDisplay.SetTimeout(2000, ()=>{
            LoadingScene.DeepLinkAfterAction();
        });
    }

    /// <summary>
    /// TLOG
    /// </summary>
    public void SendBiStepLog(string stageID, string stepID)
    {
        PlayerPrefsProxy playerPrefs = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // Nothing is reported for step "0", or for stage "0" once FTEStatus is non-zero; && binds
        // tighter than ||.
        if (stageID == "0" && playerPrefs.FTEStatus != 0 || stepID == "0")
        {
            return;
        }
        
        //防止上报step
        if(stepIdSet.Contains(stepID))
        {
            return;
        }
        // The ID is recorded before the login-token check, so each step ID is reported at most
        // once per process across all stages, and a step seen while logged out is never reported
        // later.
        stepIdSet.Add(stepID);
        
        if (!System.String.IsNullOrEmpty(ApplicationVO.loginToken))
        {
            currentStepId = stepID;
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "BIService.fte");
            param.Add("fte", stageID);
            param.Add("step", stepID);
            param.Add("ignoreRetry", "true");
            param.Add("ignoreFakeServer", "true");

            DServerConnection.instance.Post<BaseVO>("gateway.php", param, CompleteBiStepLogCallBack);
        }
    }

    /// <summary>
    /// The BI request is fire-and-forget; its response is ignored.
    /// </summary>
    public void CompleteBiStepLogCallBack(BaseVO vo)
    {
        
    }

    /// <summary>
    /// True only when stageId is the entered stage and that stage's current step ID equals stepId
    /// as a string.
    /// </summary>
    public bool CheckFteStageAndStep(int stageId, int stepId)
    {
        if (curStageID.Equals(stageId.ToString()))
        {
            foreach (FTEStage st in stages)
            {
                if (st.stageVO.stageID == curStageID)
                    return st.GetCurrentStepID().Equals(stepId.ToString());
            }
        }
        return false;
    }
    
    
    /// <summary>
    /// Static, so it is shared by all instances and lasts for the whole process.
    /// </summary>
    private static HashSet<string> stepIdSet = new HashSet<string>();
}
