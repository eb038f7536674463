/*
 * Drives the event center screen. SetContent builds one EventItem row per unexpired event under
 * the table, and OnItemClick selects a row by assigning ActiveItem. That setter dims the other
 * rows and fills the right side. Events carrying consumptionInfo go to EventConsumptionView. The
 * rest go through UpdateRightPanel, which sets the banner, stacks requirement labels above the
 * description via SetText, and rebuilds reward cells via UpdateRewards. OnGoNowClick turns the
 * selected event's direct and posID fields into facade notifications that open the target module.
 * Refresh reloads row icons and re-runs the ActiveItem setter so the right side reflects current
 * data.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrivetorLab.Core;
using PrideRo;

public class EventCenterPanel : MonoBehaviour, IRefreshView
{
	public IActionHandler actionHandler;
	public UIImageButton goNow;
	public UILabel desText;
	public UIDraggablePanel dragPanel;
	public UITable table;
	public UITable grid;
	public UILabel eventName;
	public OTA_UITexture banner;
	public GameObject desTextPanel;
	public UIDraggablePanel textPanel;
	public GameObject scrollBar;
	public UIPanel textScrollPanel;
	public UISprite scrollSp;

	public EventItem eventItemPrefab;
	public EventRewardItem eventRewardItemPrefab;
    public UILabel arenaReqLabelPrefab;

	private EventItem mActiveItem;

    /// <summary>
    /// Assigning this property is the one path that updates the right side. It never lights the new
    /// item's own highlights; OnItemClick does that after assigning. Assigning null hides both
    /// content panes.
    /// </summary>
    public EventItem ActiveItem {
        get {
            return mActiveItem;
        }
        set {
            mActiveItem = value;
            SetPlayerChooseItemID();

            // Only rows other than the new active one are dimmed, so the active row's highlight
            // state is left as it was.
            if(eventList != null) {
                for(int i = 0; i < eventList.Count; i++) {
				    if(mActiveItem != eventList[i]) {
					    eventList[i].light1.gameObject.SetActive(false);
					    eventList[i].light2.gameObject.SetActive(false);
				    }
                }
            }

            if(value != null && value.data != null) {
                // Exactly one pane is shown: the consumption view when the event carries
                // consumptionInfo, and the normal description pane otherwise.
                objNormalContent.SetActive(value.data.consumptionInfo == null);
                consumptionContent.gameObject.SetActive(value.data.consumptionInfo != null);
                if(value.data.consumptionInfo != null) {
                    consumptionContent.SetContent(value.data.consumptionInfo);
                } else {
                    UpdateRightPanel(value);
                }
            } else {
                objNormalContent.SetActive(false);
                consumptionContent.gameObject.SetActive(false);
            }
		}
	}

	private EventItemInfo itemInfo;

	[Header("Content Category")]
	public GameObject objNormalContent;
	public EventConsumptionView consumptionContent;

	public int playerExitChooseID { get; private set; }
	public bool showPlayerExitChooseItem { get; set; }

	public List<EventItem> eventList = new List<EventItem>();
	public List<EventRewardItem> eventRewardItemList = new List<EventRewardItem>();

	private float up = -380f;
	private float down = -310f;
	private float upS = -250f;
	private float downS = -180f;

	private float upP1 = 12f;
	private float downP1 = -20f;

	private float upP2 = 240f;
	private float downP2 = 310f;

	private float upSB = 230f;
	private float downSB = 310f;

	private float[] rewardCenter = {360,595,560,540,510,480};

	private Vector3 contentStartPos = new Vector3(-252f, 135f, 0);

	void Start()
	{
		Utils.BindButtonClickEvent(goNow.gameObject, "OnGoNowClick", this.gameObject);
	}

	/// <summary>
	/// Set while SetContent runs when an event's posID matches EventCenterProxy.focusPosId. It
	/// blocks the default first-row selection and enables the scroll adjustment at the end of
	/// SetContent.
	/// </summary>
	bool useEventPosID = false;
	/// <summary>
	/// Rebuilds the event list. A nonzero eventId selects the event with that id, and a focusPosId
	/// match also selects. Both call OnItemClick in list order, so the last match wins.
	/// </summary>
	public void SetContent(EventCenterVO vo, int eventId = 0)
	{
		ClearEventsList();

		// An empty or missing list leaves no rows and hides both panes through the ActiveItem
		// setter.
		if(vo == null || vo.EventItems == null || vo.EventItems.Count == 0) {
			ActiveItem = null;
			return;
		}
		useEventPosID = false;
		foreach(EventItemInfo item in vo.EventItems) {
			if(item != null) {
				// Events whose endTime is before the current UTC Unix time are skipped unless they
				// are marked isAlways.
				long rt = PrideRo.Utils.getUnixTime_UTC_NOW();
				if(!item.isAlways && item.endTime < rt) {
					continue;
				}

				EventItem eventItem = GameObject.Instantiate(eventItemPrefab) as EventItem;
				eventItem.gameObject.transform.parent = table.gameObject.transform;
				eventItem.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				eventItem.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				eventItem.SetContent(item);
				eventItem.onEventItemClick = OnItemClick;

				eventList.Add(eventItem);

				if(eventId != 0 && item.id == eventId) {
					OnItemClick(eventItem);
				}

				if(!string.IsNullOrEmpty(EventCenterProxy.focusPosId) && EventCenterProxy.focusPosId == item.posID) {
					useEventPosID = true;
					OnItemClick(eventItem);
				}
			}
		}

		// With no requested id and no focus match, the first row is selected. The eventId < Count
		// check keeps this off an empty list, as when every event has expired.
		if(eventId == 0 && eventId < eventList.Count && !useEventPosID) {
			OnItemClick(eventList[eventId]);
		}

		// Layout runs after all rows are parented, so the table positions them together.
		table.Reposition();
		dragPanel.ResetPosition();

		// When the focused row sits beyond the first six, the table moves up by 492 units per full
		// group of six rows in the whole list. For example, 13 rows give FloorToInt(13/6f) = 2, a
		// shift of 984.
		if(useEventPosID && eventList.IndexOf(ActiveItem) > 5) {
			table.gameObject.transform.localPosition = new Vector3(
				table.gameObject.transform.localPosition.x,
				table.gameObject.transform.localPosition.y + 492 * Mathf.FloorToInt(eventList.Count / 6f),
				table.gameObject.transform.localPosition.z
			);
		}
	}

	/// <summary>
	/// Rows are destroyed immediately rather than with Destroy. Destroy waits until the end of the
	/// frame, which would leave old rows under the table while new ones are added and repositioned.
	/// </summary>
	public void ClearEventsList()
	{
		table.Reposition();
		dragPanel.ResetPosition();

        foreach(EventItem eventItem in eventList) {
            if(eventItem.gameObject != null) {
                DestroyImmediate(eventItem.gameObject);
            }
        }

		eventList.Clear();

		dragPanel.ResetPosition();
	}

	IEnumerator ResetPosition()
	{
		yield return 2;

		table.Reposition();
		dragPanel.ResetPosition();

		grid.Reposition();
	}

	/// <summary>
	/// Stores the selected event's id in playerExitChooseID. It stores 0 when clean is passed or
	/// nothing is selected. The ActiveItem setter calls this on every assignment.
	/// </summary>
	public void SetPlayerChooseItemID(bool clean = false)
	{
		if(clean || ActiveItem == null) {
			playerExitChooseID = 0;
			return;
		}
		playerExitChooseID = ActiveItem.data.id;
	}

	/// <summary>
	/// Fills the normal content pane. SetText places the description below the requirement labels
	/// before the event's content text is assigned, so the description's position depends only on
	/// the labels above it. The text panel is reset again once the final text is in.
	/// </summary>
	public void UpdateRightPanel(EventItem item)
	{
		if(item == null || item.data == null) {
			return;
		}
		banner.SetEventCenterIcon(item.data.img3);

		Utils.SetLabel(desText,string.Empty);
		textPanel.ResetPosition();

		SetText(item.data.limit, desText);

		string reward = item.data.content;
		Utils.SetLabel(desText, reward);

		textPanel.ResetPosition();

		string eventNameStr = item.data.name;
		Utils.SetLabel(eventName, eventNameStr);

		UpdateRewards(item.data);
	}

	/// <summary>
	/// Row click handler wired in SetContent. After the setter dims the other rows, this lights the
	/// clicked row's two highlight sprites.
	/// </summary>
	public void OnItemClick(EventItem item)
	{
		ActiveItem = item;

		item.light1.gameObject.SetActive(true);
		item.light2.gameObject.SetActive(true);

	}

	/// <summary>
	/// Rebuilds reward cells under grid; a reward with neither card nor extra gets no cell. Setting
	/// repositionNow lets the grid lay out its children on its next update instead of now.
	/// </summary>
	public void UpdateRewards(EventItemInfo info)
	{
		ClearRewards();
		if(info != null) {
			if(info.rewards != null && info.rewards.Length > 0) {
				foreach(RewardVO rewardVo in info.rewards) {
					if(rewardVo != null) {
						if(rewardVo.card != null || rewardVo.extra != null) {
							EventRewardItem rewardItem = GameObject.Instantiate(eventRewardItemPrefab) as EventRewardItem;
							rewardItem.gameObject.transform.parent = grid.gameObject.transform;
							rewardItem.gameObject.transform.localPosition = Vector3.zero;
							rewardItem.gameObject.transform.localScale = Vector3.one;
							rewardItem.SetContent(rewardVo);
							eventRewardItemList.Add(rewardItem);
						}
					}
				}
			}
		}
		grid.repositionNow = true;
	}

	/// <summary>
	/// Immediate destruction keeps removed cells out of the grid's following Reposition call.
	/// </summary>
	public void ClearRewards()
	{
		grid.Reposition();
		foreach(EventRewardItem eventReward in eventRewardItemList) {
			if(eventReward != null && eventReward.gameObject != null) {
				DestroyImmediate(eventReward.gameObject);
			}
		}
		eventRewardItemList.Clear();
		grid.Reposition();
	}

	public void OnCloseClick()
	{
		ApplicationFacade.Instance.SendNotification("close_event_center");
	}

	/// <summary>
	/// Needs a selected event with a non-empty direct target. A pending popUpParentModule is passed
	/// once in the set of module names to hide, then cleared so a later click does not reuse it.
	/// </summary>
	public void OnGoNowClick()
	{
		if(this.ActiveItem == null || this.ActiveItem.data == null) {
			return;
		}

		string direct = this.ActiveItem.data.direct;
	    string posid = this.ActiveItem.data.posID;

		if(string.IsNullOrEmpty(direct)) return;

		HashSet<string> hiddenModuleNames = new HashSet<string>();
		EventCenterProxy eventProxy = ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
		if (eventProxy.popUpParentModule != null)
		{
			hiddenModuleNames.Add(eventProxy.popUpParentModule);
			eventProxy.popUpParentModule = null;
		}
		ApplicationFacade.Instance.SendNotification("notification_update_seed_useroffer", 0);
		ApplicationFacade.Instance.SendNotification("go_now_event_center", hiddenModuleNames);

		ApplicationFacade.Instance.SendNotification("notification_apply_offertool", false);

	    // Without a posID, the target opens like a sidebar entry. With one, the module opens with
	    // the posID as its parameter.
	    if(string.IsNullOrEmpty(posid)) {
	        ApplicationFacade.Instance.SendNotification("sideBarClick", direct);
	    } else {
	        ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO(direct, posid));
	    }

		if (direct == "GoogleQuest")
		{
			this.OnGoogleQuestClick();
		}

	}

	/// <summary>
	/// Calls StartGPGS only when the player is already authenticated; otherwise it calls
	/// ManualAuthenticate instead.
	/// </summary>
	public void OnGoogleQuestClick()
	{
		if (GoogleGameCenter.Instance.IsAuthenticated())
		{
			GoogleGameCenter.Instance.StartGPGS();
		}
		else
		{
			GoogleGameCenter.Instance.ManualAuthenticate();
		}
	}

	/// <summary>
	/// Makes a label blink when bEnable is true. A TweenAlpha is added once per object and then
	/// reused, fading alpha between 0 and 1 over half a second in ping-pong. Disabling stops the
	/// tween and restores a label to full alpha, since the tween may have stopped midway.
	/// </summary>
	private void DoTwinking(GameObject go, bool bEnable)
	{
       
		TweenAlpha tw = go.GetComponent<TweenAlpha>();
		if(tw == null)
		{
			tw = go.AddComponent<TweenAlpha>();
			tw.from = 0f;
			tw.to = 1f;
			tw.style = UITweener.Style.PingPong;
			tw.duration = 0.5f;
		}
        
		tw.enabled = bEnable;
		if (bEnable)
		{
			tw.ResetToBegin();
			tw.Play(true);
		}
		else
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
			{
				label.alpha = 1f;
			}
		}
	}

	private void SetText(ArenaReqVO[] limit, UILabel content)
    {
        // 删除老的
        for (int i = 0; i < textScrollPanel.transform.childCount; i++)
        {
            // Old requirement labels are found by name prefix, because instantiated copies carry
            // the prefab's name plus a clone suffix. Destroy is deferred to the end of the frame,
            // so children do not shift while this index loop runs.
            Transform t = textScrollPanel.transform.GetChild(i);
            if (t.name.StartsWith(arenaReqLabelPrefab.name))
            {
                Destroy(t.gameObject);
            }
        }


        // The most recently placed label. Each new label goes below it, and the description goes
        // below the last one.
        UILabel topLabel = null;

        if (limit != null)
        {
            for (int i = 0; i < limit.Length; i++)
            {
                ArenaReqVO vo = limit[i];
                string langItemName = null;
                int min = vo.min;
                int max = vo.max;

                // 阵营,性别，等级，价格限制的文档键名，需要什么可以往里加
                if (vo.type == "Clan")
                {
                    // Clan and Gender keys take their suffix from the first parameter; without
                    // parameters, no label is made for them.
                    if (vo.parameters != null && vo.parameters.Length > 0)
                    {
                        langItemName = "ga.restriction.card." + vo.parameters[0];
                    }
                }
                else if (vo.type == "Gender")
                {
                    if (vo.parameters != null && vo.parameters.Length > 0)
                    {
                        langItemName = "ga.restriction.gender." + vo.parameters[0];
                    }
                }
                else if (vo.type == "Level")
                {
                    langItemName = "Arena.req.level";
                }
                else if (vo.type == "Cost")
                {
                    langItemName = "Arena.req.cost";
                }
                else if (vo.type == "Star")
                {
                    langItemName = "Arena.req.star";
                }
                else if (vo.type == "CardRarity")
                {
                    // Equal min and max use the single-rarity key; otherwise the range key is
                    // used.
                    if(vo.max == vo.min) {
                        langItemName = "Arena.req.rarity";
                        min = vo.min;
                    } else {
                        langItemName = "Arena.req.rarityrange";
                    }
                }
                else if (vo.type == "Deck")
                {
                    langItemName = "arena.req.deckstrength";
                }
                else if(vo.type == "CustomBossAllowed")
                {                    
                    langItemName = "arena.req.cards";
                }
                else if(vo.type == "CustomBossNotAllowed")
                {
                    langItemName = "arena.req.exclude.card";
                }

                if (!string.IsNullOrEmpty(langItemName))
                {
                    UILabel l = GameObject.Instantiate(arenaReqLabelPrefab) as UILabel;
                    // These types format their key with min and max. Deck and the custom boss
                    // types format theirs with a comma-separated list built from parameters.
                    if (vo.type == "Clan" || vo.type == "Level" || vo.type == "Cost" || vo.type == "Star" || vo.type == "CardRarity" || vo.type == "Gender")
                    {
                        Utils.SetLabel(l, DataStr.getString(langItemName, min, max));
                    }
                    else
                    {
                        string cardNames = string.Empty;
                        if (vo.parameters != null)
                        {
                            foreach(string item in vo.parameters) {
                                if(vo.type == "CustomBossAllowed" || vo.type == "CustomBossNotAllowed") {
                                    cardNames += DataStr.getString("card.name." + item) + ",";
                                } else {
                                    cardNames += item + ",";
                                }
                            }
                            if(!string.IsNullOrEmpty(cardNames)) {
                                cardNames = cardNames.Remove(cardNames.Length - 1);
                            }
                        }
                        Utils.SetLabel(l, DataStr.getString(langItemName, cardNames));
                    }
                    l.alpha = 1f;
                    l.transform.parent = textScrollPanel.transform;
                    l.transform.localScale = new Vector3(26f, 26f, 1f);
                    if (topLabel == null)
                    {
                        l.transform.localPosition = contentStartPos;
                    }
                    else
                    {
                        // The next y is the previous label's y minus its widget height scaled by
                        // its localScale.y. For example, a label at y 135 with bounds height 1 and
                        // scale 26 puts the next label at 109.
                        float pos_y = topLabel.gameObject.transform.localPosition.y - NGUIMath.CalculateRelativeWidgetBounds(topLabel.gameObject.transform).size.y *
                                        topLabel.gameObject.transform.localScale.y;
                        Vector3 pos = topLabel.gameObject.transform.localPosition;
                        pos.y = pos_y;
                        l.gameObject.transform.localPosition = pos;
                    }
                    // Requirements flagged locked blink; the others are set steady.
                    DoTwinking(l.gameObject, vo.locked);
                    topLabel = l;
                }
            }
        }

        {
            // The description label always moves into the scroll panel. It goes to the start
            // position when there are no requirement labels, otherwise 30 units further below the
            // last one.
            UILabel l = content;

            l.alpha = 1f;
            l.transform.parent = textScrollPanel.transform;
            l.transform.localScale = new Vector3(26f, 26f, 1f);
            if (topLabel == null)
            {
                l.transform.localPosition = contentStartPos;
            }
            else
            {
                float pos_y = topLabel.gameObject.transform.localPosition.y - NGUIMath.CalculateRelativeWidgetBounds(topLabel.gameObject.transform).size.y *
                                topLabel.gameObject.transform.localScale.y;
                Vector3 pos = topLabel.gameObject.transform.localPosition;
                pos.y = pos_y - 30;
                l.gameObject.transform.localPosition = pos;
            }
        }
    }

	/// <summary>
	/// Reassigning ActiveItem to itself re-runs the setter, so the selected event's content is
	/// redrawn after the row icons refresh.
	/// </summary>
	public void Refresh()
	{
		foreach(EventItem item in eventList) {
			item.RefreshEventCenterIcon();
		}

		ActiveItem = ActiveItem;
	}
}
