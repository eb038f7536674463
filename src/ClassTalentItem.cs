/*
 * Shows one talent's row in a class talent list. SetInfo looks up the next level's table entry,
 * fills the labels, and enables the upgrade button only when coin, cost and class level allow it.
 * While an upgrade runs, the progress group replaces the button group, and UpdateProgress moves
 * the slider and countdown; Refresh recomputes only the cost and time. Clicking the button opens a
 * yes/no confirmation whose callback asks ClassesProxy to upgrade the talent as shared or private.
 * SetInfo must run first, because the other methods read talentInfo and the level table it caches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ClassTalentItem : MonoBehaviour
{
	public TalentVO talentInfo;
	private ClassInfo classVO;
	public int classId;
	public UIImageButton btnEvent;
	public UILabel costLabel;
	public UILabel timeLabel;
    public UILabel lvLabel;
    public UILabel skillNameLabel;
    public UILabel despLabel;
	public UILabel limitLable;
	public UILabel leftTimeLabel;
    public UISlider progress;
	public GameObject progressGroup;
	public UILabel progressLabel;
	public GameObject btnGroup;
    public OTA_UITexture otaTexture;
	private int cost;
	/// <summary>
	/// Level table for this talent, keyed by level number as a string; SetInfo caches it and
	/// Refresh and UpdateProgress reuse it.
	/// </summary>
	private Dictionary<string, TalentLevel> talentlevelvo;
	/// <summary>
	/// Passed to TalentUtils when computing cost and upgrade time; nothing in this class assigns
	/// it.
	/// </summary>
	public List<TalentVO> shareSkills;
	/// <summary>
	/// Upgrade duration in seconds for the target level, as computed by TalentUtils; shown in
	/// timeLabel and in the confirmation text.
	/// </summary>
	private int upradeTime;

	public void SetInfo(int totalCoin, TalentVO info, int _classId, ClassInfo _classVO)
	{
		classVO = _classVO;
		classId = _classId;
		talentInfo = info;
		// The dictionary indexer throws KeyNotFoundException when the talent has no level table.
		talentlevelvo = GDSProxy.Instance.gdsVO.talentLevel[talentInfo.talentId.ToString()];
		TalentLevel tlvo = null;
		// Targets the next level, clamped to maxLevel so a maxed talent still finds an entry:
		// level 3 of max 5 gives 4, and level 5 of max 5 gives 5.
		int lv = talentInfo.level + 1;
		lv = Mathf.Min(talentInfo.maxLevel, lv);
		tlvo = talentlevelvo[lv.ToString()];

		limitLable.gameObject.SetActive(false);
		string desp = string.Empty;
		// A positive leftTime means an upgrade is running, so the countdown and progress group
		// replace the button group.
		if (talentInfo.leftTime > 0)
		{
			cost = tlvo.classCoinCost;
			// Values above 100 are shown as the excess over 100: 125 shows as 25%, while 40 stays
			// 40%.
			int num1 = tlvo.num1 > 100 ? tlvo.num1 - 100 : tlvo.num1;
			desp = string.Format(DataStr.getString("Class.talent.desc." + talentInfo.talentId), (num1).ToString() + "%");
			progressGroup.SetActive(true);
			btnGroup.SetActive(false);
			leftTimeLabel.text = GetUpgradeTimeContent((int)talentInfo.leftTime, "class.talent.upgradeLeftTime");
			progressLabel.text = DataStr.getString("class.talent.text.progressBar");
			progressLabel.color = Color.yellow + Color.red;//orange
		}
		else
		{
			cost = talentInfo.classCoinCost;
			int num1 = tlvo.num1 > 100 ? tlvo.num1 - 100 : tlvo.num1;
			desp = string.Format(DataStr.getString("Class.talent.desc." + talentInfo.talentId), (num1).ToString() + "%");
			progressGroup.SetActive(false);
			btnGroup.SetActive(true);
			leftTimeLabel.text = string.Empty;
			if (talentInfo.level == talentInfo.maxLevel)
			{
				progressLabel.text = DataStr.getString("class.talent.text.talentMax");
				progressLabel.color = Color.green;
			}
			else
			{
				progressLabel.text = String.Empty;
			}
		}
		ChangeBtnState();
		ClassVO myclassVo = GetClassVO(classId);
		// The displayed cost and time come from TalentUtils for the target level and shareSkills.
		cost = TalentUtils.CalculateGvGClassTalentByType(tlvo.id, tlvo.level, shareSkills, "Gift_Up_Cost");
		costLabel.text = cost.ToString();
		upradeTime = TalentUtils.CalculateGvGClassTalentByType(tlvo.id, tlvo.level, shareSkills, "Gift_Up_Time");
		timeLabel.text = GetUpgradeTimeContent(upradeTime, "class.talent.upgradeTime");
		lvLabel.text = DataStr.getString("class.talent.level", new object []{talentInfo.level, talentInfo.maxLevel});
		despLabel.text = desp;
		skillNameLabel.text = DataStr.getString("Class.talent.name." + talentInfo.talentId);

		// The talent counts as shared when its id appears among the sharedTalent entries of the
		// class info.
		bool shared = false;
		foreach (TalentVO vsh in classVO.sharedTalent.Values)
		{
			if (tlvo.id == vsh.talentId)
			{
				shared = true;
				break;
			}
		}

		// For a shared talent, the level requirement is met when any class reaches levelRequire;
		// otherwise only this class's own level counts.
		bool anyClassesSatisfy = false;
		if (shared)
		{
			foreach (KeyValuePair<string, ClassVO> classPair in classVO.classes)
			{
				if (classPair.Value.level >= tlvo.levelRequire)
				{
					anyClassesSatisfy = true;
				}
			}
		}

		// The button is disabled on low coin, on zero cost, or when the level requirement is not
		// met; the limit label then shows the shared or per-class requirement text.
		if (totalCoin < cost || cost == 0 ||
		     ( !anyClassesSatisfy && myclassVo.level < tlvo.levelRequire))
		{
			btnEvent.isEnabled = false;			
			limitLable.gameObject.SetActive(true);
			if (shared) {
				limitLable.text = DataStr.getString("class.talent.text.requireAnyClassLv", new object[] { tlvo.levelRequire.ToString() });
			} else {
				limitLable.text = DataStr.getString("class.talent.text.requireTargetClassLv", new object[]{ClassesMediator.GetClassName(classId), tlvo.levelRequire.ToString()});
			}
		}
		else
		{
			btnEvent.isEnabled = true;
			limitLable.gameObject.SetActive(false);
			// Assigning onClick replaces any earlier handler, so repeated SetInfo calls don't
			// stack listeners.
			UIEventListener.Get(btnEvent.gameObject).onClick = onClick;
		}
		// Sets the slider to the fraction of the upgrade time already elapsed; with no upgrade
		// time the bar is shown full.
		if(upradeTime>0)
		{
			progress.sliderValue = (upradeTime - talentInfo.leftTime)/upradeTime;
		}
		else
		{
			progress.sliderValue = 1;
		}
		string targetTex = tlvo.picId;
		otaTexture.SetMiscRes(targetTex, true, AssetPoolId.GVG_OTHERS, true, null);
	}
    
	public void Refresh()
	{
		TalentLevel tlvo = null;
		int lv = talentInfo.level + 1;		
		lv = Mathf.Min(talentInfo.maxLevel, lv);
		tlvo = talentlevelvo[lv.ToString()];
		cost = TalentUtils.CalculateGvGClassTalentByType(tlvo.id, tlvo.level, shareSkills, "Gift_Up_Cost");
		costLabel.text = cost.ToString();
		upradeTime = TalentUtils.CalculateGvGClassTalentByType(tlvo.id, tlvo.level, shareSkills, "Gift_Up_Time");
		timeLabel.text = GetUpgradeTimeContent(upradeTime, "class.talent.upgradeTime");
	}
   
	/// <summary>
	/// Formats the seconds with ts2HSMWithUnit and, when a key is given, inserts the result into
	/// that localized string.
	/// </summary>
	private string GetUpgradeTimeContent(int totalSeconds, string key = "")
	{
		string time = PrideRo.Utils.ts2HSMWithUnit(totalSeconds, string.Empty, false);
		if (string.IsNullOrEmpty(key))
		{
			return time;
		}
		time = DataStr.getString(key, new object[] { time });
		return time;
	}

	/// <summary>
	/// Builds the confirmation text from the name, the next level and the formatted duration, then
	/// sends it as a showConfirmation notification with ConfirmCallback as the answer handler.
	/// </summary>
	void onClick(GameObject obj)
	{
		if (talentInfo == null)
		{
			return;
		}

		string unit = PrideRo.Utils.ts2HSMWithUnit(upradeTime, string.Empty, false);
		string talentName = DataStr.getString("Class.talent.name." + talentInfo.talentId);
		string contentStr = DataStr.getString("class.upgrade.confirm", new object[] { talentName, talentInfo.level + 1, unit });
		ConfirmationVO e = new ConfirmationVO(contentStr, string.Empty, ConfirmationVO.ConfirmationStyle.YES_NO, ConfirmCallback, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation", e);
	}

	/// <summary>
	/// Acts only on a yes answer: shared talents go to UpgradeSharedTalent, and others go to
	/// UpgradePrivateTalent with the combat flag.
	/// </summary>
	public void ConfirmCallback(bool yes)
	{
		if (yes)
		{
			ClassesProxy cp = (ClassesProxy)ApplicationFacade.Instance.RetrieveProxy("ClassesProxy");
			if (talentInfo.isShared)
			{
				cp.UpgradeSharedTalent(classId, talentInfo.talentId);
			}
			else
			{
				cp.UpgradePrivateTalent(classId, talentInfo.talentId, talentInfo.isCombat);
			}
		}
	}

	/// <summary>
	/// Applies only while this item's talent is mid-upgrade and below max, which keeps level+1 a
	/// valid table key. For example, timeRequire 600 and leftTime 150 set the slider to 0.75. Any
	/// other call hides the countdown and progress and resets the button.
	/// </summary>
	public void UpdateProgress(int talentId, string formatTime, long leftTime = 0)
	{
		if (talentInfo != null && talentInfo.leftTime > 0 && talentInfo.talentId == talentId && talentInfo.maxLevel > talentInfo.level)
		{
			leftTimeLabel.gameObject.SetActive(true);
			progressGroup.gameObject.SetActive(true);
			leftTimeLabel.text = GetUpgradeTimeContent((int)leftTime);
			timeLabel.gameObject.SetActive(false);
			progressGroup.GetComponent<UISlider>().sliderValue = (float)(talentlevelvo[(talentInfo.level+1).ToString()].timeRequire - leftTime) / talentlevelvo[(talentInfo.level+1).ToString()].timeRequire;
		}
		else
		{
			leftTimeLabel.gameObject.SetActive(false);
			progressGroup.gameObject.SetActive(false);
			ChangeBtnState();
		}
	}

	/// <summary>
	/// At max level, the time label and button are both hidden; below max, the button shows only
	/// when no upgrade is running.
	/// </summary>
	private void ChangeBtnState()
	{
		if(talentInfo.maxLevel == talentInfo.level)
		{
			timeLabel.gameObject.SetActive(false);
			btnEvent.gameObject.SetActive(false);					
		}
		else
		{
			timeLabel.gameObject.SetActive(true);
			if (talentInfo.leftTime > 0)
			{
				btnEvent.gameObject.SetActive(false);
			}else
			{
				btnEvent.gameObject.SetActive(true);	
			}
		}
	}

	/// <summary>
	/// Searches classVO.classes linearly for a matching classId; returns null when classVO is unset
	/// or nothing matches.
	/// </summary>
	private ClassVO GetClassVO(int classid)
	{
		if (classVO != null)
		{
			foreach (ClassVO cvo in classVO.classes.Values)
			{
				if (cvo.classId == classid)
				{
					return cvo;
				}
			}
		}
		return null;
	}
}
