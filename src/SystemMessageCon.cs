/*
 * A system-message panel with a scrolling list of summary rows and a detail area for the selected
 * message's title, body and countdown. setMessageList stores the list and fills the rows, then
 * selects the first row through a timeout. Clicking a row moves the highlight onto it and calls
 * UpdateInfo, which marks the message read and sends a view log the first time. SysMessageSummary
 * is the row component: it shows a warning tip when little time is left and a new tip until the
 * row is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PrideRo;
using PrivetorLab.Core;

public class SysMessageSummary : MonoBehaviour
{
	[SerializeField]
	UILabel lab_title;
	[SerializeField] GameObject go_waringTip;
	[SerializeField] GameObject go_newTip;
    SystemMessageVO messageVo;

    public Action<GameObject, SystemMessageVO> OnItemClick; 

    public void SetCotent(SystemMessageVO messageVo){
        this.messageVo = messageVo;
        lab_title.text = messageVo.title;
        int startTime = messageVo.leftTime;
        // Shown for leftTime from 0 to 119: 60 shows it, while 120 or -1 do not.
        go_waringTip.gameObject.SetActive(startTime >= 0 && startTime < 120);   
        // The new tip reflects the read flag stored in PlayerPrefsProxy under the message id.
        go_newTip.SetActive(IsNewMsg(messageVo.id));     
    }

    public void ItemClick(GameObject go){
        if (OnItemClick != null)
            OnItemClick(this.gameObject, messageVo);  
        // Hidden at once on click. UpdateInfo stores the read state.
        go_newTip.gameObject.SetActive(false);    
    }

    private void Awake()
    {
    	// The click listener sits on the row's own GameObject.
    	UIEventListener.Get(gameObject).onClick = ItemClick;
    }

    bool IsNewMsg(int msgId){
        var ppProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        return !ppProxy.SystemMsgReadStatus(msgId.ToString()); 
    }
}

public class SystemMessageCon :  MonoBehaviour, IRefreshView
{
    public const string AC_CLOSE = "close";
	IActionHandler _handler;
    /// <summary>
    /// Static, so it is shared by all instances. Only onClose sets it, to false.
    /// </summary>
    public static bool userOpenStatus = true;
	public IActionHandler actionHandler{
		get{return _handler;}
		set{_handler = value;}
	}

	SystemMessageListVO data_;

    /// <summary>
    /// curLeftTime comes from the selected message. updateTime is the realtime clock when the list
    /// was set, and Update counts down from that point.
    /// </summary>
    int curLeftTime = 0;
    float updateTime = 0;

    /// <summary>
    /// Moved by the left and right buttons and clamped to 0 through count minus 1.
    /// </summary>
    int currIndex = 0;

    [SerializeField]
    private SysMessageSummary messageSummaryPrefab;
    [SerializeField] GameObject messageSummaryRoot;
    [SerializeField] GameObject selectLight;
    public UILabel title;
	public UILabel content;
    
    public UILabel countDown;
    public UILabel buttonText;
    public UIDraggablePanel dragPanel;

    SysMessageSummary[] messageSummarys;
    UIDraggablePanel summarysDragPanel;
    SystemMessageVO curMsg;
    public void setMessageList(SystemMessageListVO vo)
    {
        // The countdown clock starts here, at list arrival, not when a message is selected.
        data_ = vo;
        updateTime = Time.realtimeSinceStartup;
        if(vo != null && vo.msg != null){
            SetSummarysContents(vo.msg);
        }else{
            DefaultView();
        }
    }

	public void UpdateInfo(SystemMessageVO messageVO)
	{
		// Without a non-empty list the call is ignored, even if a message is passed.
		if(data_ == null || data_.msg == null || data_.msg.Length == 0)
		{
			return;
		}
        curMsg = messageVO;
        title.text = curMsg.title;
        content.text = curMsg.body;
        curLeftTime = curMsg.leftTime;
        countDown.text = ABP.ComputeTimeString(curMsg.leftTime);
        countDown.gameObject.SetActive(curMsg.leftTime >= 0);
        var ppPro = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        bool bRead = ppPro.SystemMsgReadStatus(curMsg.id.ToString());
        if(!bRead){
            var appPro = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
            appPro.SendCommonBILog("System_Message_View", new Dictionary<string, string>(){{"ID", curMsg.id.ToString()}});
        }
        // Marked read only after the check above, so the view log goes out just on the first view.
        ppPro.SystemMsgAddReaded(curMsg.id.ToString(), data_);
        dragPanel.resetPosition = true;
	}

    public void Update()
    {
        if(data_ == null || data_.msg == null || data_.msg.Length == 0 || curLeftTime <= 0)
        {
            return;
        }
        // leftTime 300 with 50 elapsed seconds shows 250. Negative results are shown as 0.
        int lave = curLeftTime - (int)(Time.realtimeSinceStartup - updateTime);
        if(lave < 0){
        	lave = 0;
        }
        
     	countDown.text = ABP.ComputeTimeString(lave);
    }

    public void OnLeftClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap"); 
        currIndex -- ;
        currIndex = Mathf.Clamp(currIndex, 0, data_.msg.Length - 1);
    }

    public void OnRightClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap"); 
        currIndex ++ ;
        currIndex = Mathf.Clamp(currIndex, 0, data_.msg.Length - 1);
    }

    public void OnButtonClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap");  
    	if(curMsg == null){
    		return;
    	}
    	var fmessage = curMsg;
        var appPro = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
        appPro.SendCommonBILog("System_Message_Click", new Dictionary<string, string>(){{"ID", fmessage.id.ToString()}});
        // url opens targetDetail. button sends sideBarClick with targetDetail, or opens that
        // module with postid as a parameter when postid is set. Other types only send the click
        // log.
        switch(fmessage.targetType)
        {
            case "url":
                Application.OpenURL(fmessage.targetDetail);
                break;
            case "button":
                if (string.IsNullOrEmpty(fmessage.postid))
                    ApplicationFacade.Instance.SendNotification ("sideBarClick", fmessage.targetDetail);
                else
                    ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO(fmessage.targetDetail, fmessage.postid));
                break;
            default:
                break;
        }
    }

	public void show(bool show)
	{
		if (show)
		{
			// Opening needs data with messages. summarysDragPanel is assigned only once rows are
			// built, so opening relies on an earlier setMessageList with messages.
			if(data_ == null || !data_.hasMsgs)
			{
				return;
			}
			gameObject.SetActive (true);
            currIndex = 0;
            summarysDragPanel.resetPosition = true;
			if (actionHandler != null)
			{
				actionHandler.handleAction("OpenSystemMsg", data_, gameObject);
			}
		}
		else 
		{
			gameObject.SetActive (false);
			if (actionHandler != null)
			{
				actionHandler.handleAction("CloseSystemMsg", data_, gameObject);
			}
		}
	}

    public void onClose ()
	{
        SoundHelper.PlaySFX("UI/Button/Tap"); 
        userOpenStatus = false;
		show(false);
    }

    /////// summarys
    void InitSysMessageSummary(int count){
        // Rows are only ever added. discount is how many more are needed: 3 existing rows and 5
        // messages add 2 rows at indexes 3 and 4, and a shorter list adds none.
        int discount = (messageSummarys!= null) ? count - messageSummarys.Length : count;
        if(discount <= 0) return;
        SysMessageSummary[] temp = new SysMessageSummary[count];
        if(messageSummarys != null){
            System.Array.Copy(messageSummarys, temp, messageSummarys.Length);
        }
        SysMessageSummary item = null;         
        // The table is repositioned and the scroll reset after new rows are added.
        var uiTable = messageSummaryRoot.GetComponent<UITable>() as UITable;
        if(summarysDragPanel == null){
            summarysDragPanel = messageSummaryRoot.GetComponent<UIDraggablePanel>();
        }

        int offset = count - discount;
        for (int i = 0; i < discount; i++)
        {
            item = NGUITools.AddChild(messageSummaryRoot, messageSummaryPrefab.gameObject).GetComponent<SysMessageSummary>();
            item.SetCotent(data_.msg[offset + i]);
            item.OnItemClick = SelectedMsgSummary;
            item.GetComponent<UIDragPanelContents>().draggablePanel = this.summarysDragPanel;
            temp[offset + i] = item;
        }
        messageSummarys = temp;
        uiTable.repositionNow = true;
        summarysDragPanel.resetPosition = true;
    }

    private void SetSummarysContents(SystemMessageVO[] msg)
    {
        if(msg == null || msg.Length == 0) return;
        InitSysMessageSummary(msg.Length);
        int curCount = msg.Length;
        bool showEntry = false;
        // Rows beyond the message count are hidden, not destroyed, so a later longer list reuses
        // them.
        for (int i = 0; i < messageSummarys.Length; i++)
        {
            showEntry = i < curCount;
            messageSummarys[i].gameObject.SetActive(showEntry);   
            if(showEntry){
                messageSummarys[i].SetCotent(msg[i]);
            }
        }
        // The default selection runs through FPSDisplay.SetTimeout with 100 instead of
        // immediately.
        FPSDisplay.SetTimeout(100, delegate { 
            SelectDefualt();
        });
    }

    void SelectedMsgSummary(GameObject sender, SystemMessageVO messageVO){
        // A null sender or message returns the highlight to the list root and hides it. Otherwise
        // the highlight is parented to the clicked row at its origin.
        if(sender == null || messageVO == null){ 
            selectLight.transform.parent = messageSummaryRoot.transform;
            selectLight.gameObject.SetActive(false);
            return;
        }
        selectLight.gameObject.SetActive(true);
        selectLight.transform.parent = sender.transform;
        selectLight.transform.localPosition = Vector3.zero;
        UpdateInfo(messageVO);
    }

    void SelectDefualt(){
        // Clicking the first row from code both selects it and clears its new tip.
        if (messageSummarys != null && messageSummarys[0] != null)
        {
            messageSummarys[0].ItemClick(gameObject);
            summarysDragPanel.resetPosition = true;
        }
    }

    public void Refresh()
    {
        
    }

    void DefaultView(){
        // Clears the highlight first, then the detail texts.
        SelectedMsgSummary(null, null);
        title.text = null;
        content.text = null;
        countDown.text = null;
    }
}
