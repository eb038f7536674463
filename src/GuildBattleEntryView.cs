using UnityEngine;
using System.Collections.Generic;
using System;
using PrideRo;
using PrivetorLab.Core;

public class GuildBattleEntryView : MonoBehaviour
{
	/* notification to close this module, that is behave like pop */
	public const string ACTION_CLOSE = "close";
	/* notification to quit game */
	public const string ACTION_ESCAPE = "quitGame";

	public GameObject mOkBtn;
    public List<UICheckbox> mCheckboxList;
    public UICheckbox[] mSecondeCheckboxList;
    public GameObject go_secondTimeContainer;
    public UITable timeReposition;
    public UISprite spr_boxBG;
    private bool hasSecondTime = false;
	
	
	#region Private member

	
	private int mSelectedId = 1; // the value range in 1 to 7
	private string[] weekDays = new string[]{"gvg.time.sun","gvg.time.mon","gvg.time.tues","gvg.time.wed","gvg.time.thur","gvg.time.fri","gvg.time.sat"} ;//data-%gvg.time.sun,gvg.time.mon,gvg.time.tues,gvg.time.wed,gvg.time.thur,gvg.time.fri,gvg.time.sat%
	#endregion
    public IActionHandler actionHandler;
	#region Public method
	
	//store the id
    public void SetContent(int timeId, GVGEntryTime[] entryTime)
	{
		mSelectedId = timeId;
		InitListeners();
		GVGEntryTime[] gvgEntryTime = entryTime;
		for(int i=0;i<mCheckboxList.Count;i++)
		{
			CustomDataComponent custom = CustomDataComponent.Get(mCheckboxList[i].gameObject);
			custom.n_value1 = gvgEntryTime[i].timeID;
			custom.strValue = gvgEntryTime[i].battleStartTime;
			mCheckboxList[i].text.text = GetLocalTime(gvgEntryTime[i].battleStartTime);
			
			mCheckboxList[i].onStateChange = OnStateChanged;
			if(mSelectedId ==  gvgEntryTime[i].timeID) //check current selection
			{
				mCheckboxList[i].isChecked = true;
			}
			else //uncheck others
			{
				mCheckboxList[i].isChecked = false;
			}
		}
        SetSecondTime(gvgEntryTime);
	}
	
	public string GetEnrollResultContent()
	{
		string strResult = string.Empty;
		for(int i=0; i<mCheckboxList.Count; i++)
		{
			CustomDataComponent custom = CustomDataComponent.Get(mCheckboxList[i].gameObject);
			if(custom!=null && custom.n_value1 == mSelectedId)// get local time by selection
			{
				strResult = GetLocalTime(custom.strValue);
                if (hasSecondTime && mSecondeCheckboxList[i].gameObject.activeSelf)
                {
                    strResult += "  " + GetLocalTime(CustomDataComponent.Get(mSecondeCheckboxList[i].gameObject).strValue);
                }
				break;
			}
		}
		return DataStr.getString("gvg.TimeSetting.01",new object[]{strResult});
	}
	
	#endregion
	
	
	#region Private method

	//for a random server time it will convert it to the client time zone, default server time zone: GMT-4 (may 2013)
	// as the BE return a string formed in 0_3_0,it will be converted to weekday+hh:mm
	private string GetLocalTime(string startTime)
	{
		string[] result = startTime.Split(new char[]{'_'});
		if(result.Length!=3)
		{
			return string.Empty;
		}
		int weekDay = int.Parse(result[0]);
		weekDay = weekDay<7 ?weekDay:0;
		int hours = int.Parse(result[1]);
		int minutes = int.Parse(result[2]);
		float serverTimePara = hours + minutes/60.0f; //calc equivalent hours by float with minutes
		TimeZone timeZone = TimeZone.CurrentTimeZone;
		TimeSpan utcOffset = timeZone.GetUtcOffset(DateTime.Now);
		int clientZoneHours = utcOffset.Hours;
		string time = Utils.ts2HMTime(hours*3600+minutes*60+utcOffset.Minutes*60,clientZoneHours);
		if(utcOffset.TotalHours + serverTimePara <0) //a monday server date will be changed to sunday while client is in eastern timezone(less hour)
		{
			if(weekDay - 1 <0)
			{
				weekDay = weekDays.Length -1;
			}else{
				weekDay -= 1;
			}
		}else if(utcOffset.TotalHours + serverTimePara >=24) // a sunday server date will be changed to monday while client is in weatern timezone
		{
			if(weekDay + 1 >= weekDays.Length)
			{
				weekDay = 0;
			}else
			{
				weekDay += 1;
			}
		}
		string weekRession = weekDays[weekDay];
		return DataStr.getString(weekRession) + "  " + time;
	}
	
	
	//init all click listeners
	private void InitListeners()
	{
		UIEventListener.Get(mOkBtn).onClick = OnClickOkBtn;
	}
	
	
	private void OnStateChanged(bool bState)
	{
		if(bState)
		{
			CustomDataComponent custom = UICheckbox.current.GetComponent<CustomDataComponent>();
			mSelectedId = custom.n_value1;
            if (hasSecondTime)
            {
                int idx = mCheckboxList.FindIndex(item => item.Equals(UICheckbox.current));
                if (idx >= 0)
                {
                    mSecondeCheckboxList[idx].SetCheckSprite = true;
                }
            }
		}
	}
	
	
	#region Tap action
	
	private void Close()
	{
		actionHandler.handleAction(ACTION_CLOSE, false, gameObject);
	}
	
	private void OnClickCloseBtn(GameObject sender)
	{
		Close();
	}
	
	#endregion
	
	
	/**
	* tap to confirm,the id is selelcted
	* sendMsg to update server
	* svr response switch to next view
	*/
	private void OnClickOkBtn(GameObject sender)
	{
		NewGvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("NewGvGProxy") as NewGvGProxy;
		proxy.UpdateGvgEntryTime(mSelectedId);
	}

	private void QuitGame()
	{		
		actionHandler.handleAction(ACTION_ESCAPE, false, gameObject);
	}
	
	
	void OnEnable()
	{
		EscapeResponseManager.RegisterResponse (gameObject, "QuitGame", EscapeResponseManager.Priority.PopUp);
	}
	
	void OnDisable()
	{
		EscapeResponseManager.UnRegisterResponse (gameObject);
	}
	
	
	#endregion

    private void SetSecondTime(GVGEntryTime[] vo)
    {
        hasSecondTime = false;
        string sec_time;
        for (int i=0;i<vo.Length; i++)
        {
            sec_time = vo[i].secondStartTime;
            mSecondeCheckboxList[i].gameObject.SetActive(!String.IsNullOrEmpty(sec_time));
            if (!String.IsNullOrEmpty(sec_time))
            {
                if (!hasSecondTime)
                {
                    hasSecondTime = true;
                }
                CustomDataComponent custom = CustomDataComponent.Get(mSecondeCheckboxList[i].gameObject);
                custom.n_value1 = vo[i].timeID;
                custom.strValue = vo[i].secondStartTime;

                mSecondeCheckboxList[i].text.text = GetLocalTime(vo[i].secondStartTime);

                mSecondeCheckboxList[i].onStateChange = OnStateChanged;
                if (mSelectedId == vo[i].timeID) //check current selection
                {
                    mSecondeCheckboxList[i].isChecked = true;
                }
                else //uncheck others
                {
                    mSecondeCheckboxList[i].isChecked = false;
                }
            }
        }
        go_secondTimeContainer.gameObject.SetActive(hasSecondTime);
        timeReposition.repositionNow = true;
        spr_boxBG.transform.localScale = new Vector3(hasSecondTime == true ? 960 : 480, 400, 1);
    }
}
