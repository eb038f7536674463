/*
 * Builds and drives the scrolling side tool bar: a pool of ToolBarTemplate buttons inside a
 * draggable panel, laid out by each item's position value. SetContent reuses or creates pooled
 * buttons, fills them and places them by spacing; MoveUp and MoveDown animate the bar and toggle
 * the button colliders. A dictionary of slot keys, derived from position times ten, records which
 * tag currently occupies each slot, so showing a tag hides another tag in the same slot. Animation
 * end is reported either by OnAniEnd or by a 1.5 second fallback coroutine, and Update then sends
 * a notification two frames later. Button clicks pass through OnItemClick to the clickHandler
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class ToolBarPanelView : MonoBehaviour
{
	public event EventHandler<SimpleEventArgs> clickHandler;
	/// <summary>
	/// Tracks buttons whose click handler RegistItemClick replaced, so the next SetContent can
	/// restore them; the getter creates the list on demand.
	/// </summary>
	private List<ToolBarTemplate> ChangedItemClickHanderToolList {
		get {
			if (changedItemClickHanderToolList == null) {
				changedItemClickHanderToolList = new List<ToolBarTemplate>();
			}
			return changedItemClickHanderToolList;
		}
		set {
			changedItemClickHanderToolList = value;
		}
	}
	/// <summary>
	/// Upper bound (exclusive) of the slot keys pre-filled in currentButtonsTag; together with the
	/// lower bound of -20 it limits item positions to -2.0 through 5.9.
	/// </summary>
	private const int MAX_BUTTONS_NUM = 60;
	public ToolBarTemplate template;
	public UIDraggablePanel train;
	
	public UILabel userGems;
	public UILabel worldGems;
	
	public GameObject btnBuyMore;
	public GameObject btnSodaIcon;
	public GameObject railWayObj;
	
	public GameObject headStore;
	
	[SerializeField]
	private TopStatusBar m_topBar;
	
	private List<ToolBarTemplate> toolList = new List<ToolBarTemplate>();
	private List<ToolBarTemplate> changedItemClickHanderToolList;
	
	private float spacing = 160.0f;
	public float distFromTopScreen = 180.0f;
	
	public BoxCollider dragCollider;
	
	void Start()
	{		
		int maxHeight = 640;
		// Spacing divides the height below the top offset and the header by 4.1. For example, with
		// distFromTopScreen 180 and a header scale of 100: (640 - 180 - 100) / 4.1 ≈ 87.8, minus 6
		// gives about 81.8 per position step.
		spacing = ((float)maxHeight - distFromTopScreen - headStore.transform.localScale.y) / 4.1f;
		spacing += -6.0f;
		
		userGems.alpha = 0f;
		worldGems.alpha = 0f;
		
		CalcClipRange();
		
		SetTopBar();
	}
	
	private void CalcClipRange()
	{
		// Keeps the clip x and width, sets the height to the screen height plus the old y, and
		// centres it at minus half that height. For example, screen height 640 and old y 0 give
		// height 640 and centre y -320, so the clip region extends downward from the panel origin.
		float move_distance = train.panel.clipRange.x;
		
		float new_my = train.panel.clipRange.y;
		float height = UIRoot.screenHeight + new_my;
		new_my = -(height / 2.0f);
		float new_w = train.panel.clipRange.z;
		 train.panel.clipRange = new Vector4(move_distance, new_my, new_w, height);
	}
	
	public Animation aniBar;
	
	private bool bShown = false;
	
	private int nCount = 0;
	private string aniEndCommand = null;
	private float pingPosition;
	
	/// <summary>
	/// Maps slot key (position * 10) to the tag shown there; an empty string means the slot is
	/// free.
	/// </summary>
	private Dictionary<int,String> currentButtonsTag;
	
	private UIEventListener.VoidDelegate AnimEndCallback;
	
	private void Update()
	{
		if(!string.IsNullOrEmpty(aniEndCommand))
		{
			 // The notification is sent on the second Update after aniEndCommand is set, not in
			 // the same frame as the animation end.
			 if((++nCount) == 2)
			 {
			 	nCount = 0;
				ApplicationFacade.Instance.SendNotification(aniEndCommand);
			 	aniEndCommand = null;
			 }
		}
	}
	
	public void UpdateGems(int gems,int worldGems_)
	{
		userGems.text = gems.ToString();
		worldGems.text = worldGems_.ToString();
	}
	
	public void SetContent(ToolBarItemVO[] data)
	{
		if(currentButtonsTag == null)
		{
			currentButtonsTag = new Dictionary<int,string>();
		}
		
		// Every slot is cleared on each call, so tag occupancy from a previous menu never carries
		// over.
		for(int i = -20; i < MAX_BUTTONS_NUM; ++i)
		{
			currentButtonsTag[i] = string.Empty;
		}
		
		if (data == null)
		{
			CreateTools(0);
			return;
		}
		
		// Restores the default click routing before reuse, because pooled buttons may still carry
		// a handler from RegistItemClick.
		ResetButtonClickHandler();
		
		CreateTools(data.Length);
		PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
		for(int i = 0; i < data.Length; ++i)
		{
			ToolBarTemplate t = toolList[i];
			
			// Below level 15 the two foil entries, matched by module name and tag together, stay
			// hidden.
			bool hide = (playerInfoProxy.data.level < 15 && ((data[i].moduleName == "module_evolve_foil" && data[i].tag == "foil")
			             || (data[i].moduleName == "card_browser_switch_foil" && data[i].tag == "card_browser_foil")));

			if (hide)
			{
			    t.gameObject.SetActive(false);
			}
			else
			{
			    t.gameObject.SetActive(true);
			}
			t.ShowCircleLight(false);
			t.SetEnabled(true);
			t.SetContent(data[i]);
		}
		
		// Clears any pending ping scroll so the new content starts at the top.
		pingPosition = 0;
		
		Reposition();
		
	}
	
	public void SetTopBar(TopStatutsBarVO _topBarVO = null)
	{
		// A null VO hides the top bar; otherwise the bar shows the localised title.
		m_topBar.gameObject.SetActive(_topBarVO == null ? false : true);
		if (_topBarVO != null)
		{
			m_topBar.ShowTitle(true, DataStr.getString(_topBarVO.titleKey));
			
		}
		
	}
	

	
	public void EnableMenuByTag(string tag,bool on)
	{		
		for (int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if (item.data != null && item.data.tag == tag)
			{
				item.SetEnabled(on);
			}
		}
	}
	
	private ToolBarTemplate FindToolBarItemByTag(string tag)
	{
		if(toolList == null || toolList.Count == 0 || string.IsNullOrEmpty(tag))
		{
			return null;
		}
		ToolBarTemplate item = toolList.Find((_item) =>{
			return _item != null && _item.data != null && _item.data.tag == tag;
		});
		return item;
	}
	
	public void ShowMenuByTag(string tag,bool on,int pos = -1)
	{		
		for (int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if(item.data != null && item.data.tag == tag)
			{
				// The slot key is the position times ten, truncated; position 1.5 gives key 15.
				// Keys outside -20 through 59 are not in the dictionary, so the indexer throws.
				int offset = (int)(item.data.position * 10);
				
				if(on)
				{
					// If another tag holds this slot, it is hidden first through the recursive
					// call with pos set to this slot, so only one tag stays visible per slot.
					if(currentButtonsTag[offset] != string.Empty && tag != currentButtonsTag[offset])
					{
						ShowMenuByTag(currentButtonsTag[offset],false,offset);
					}
					item.gameObject.SetActive(true);
					currentButtonsTag[offset] = tag;
				}
				else
				{
					// With a specific pos, only the item at that slot is hidden; items with the
					// same tag at other slots are skipped.
					if(pos == -1 || pos == offset)
					{
						item.gameObject.SetActive(false);
					}
					else
					{
						continue;
					}
					currentButtonsTag[offset] = string.Empty;
					if(pos >= 0)
					{
						// When hiding at one slot, stops after the first match, so the recursive
						// call from the show branch hides a single item.
						break;
					}
				}
			}
		}
	}
	
	public void ShowMenuByTag(string[] tags,bool on, int pos = -1)
	{
		if(tags!= null && tags.Length > 0)
		{
			foreach(string tag in tags)
			{
				ShowMenuByTag(tag, on, pos);
			}
		}
	}
	
	public void UpdateMenu(SideButtonDataVO sdvo)
	{
		for ( int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if (item.data != null && item.data.tag == sdvo.tag)
			{
				item.UpdateData(sdvo);
			}
		}
	}
	
	public void UpdateIconByTag(string tag,string spName)
	{
		for ( int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if (item.data != null && item.data.tag == tag)
			{
				item.icon.spriteName = spName;
			}
		}
	}
	
	public void SetIconGrayByTag(SideButtonGrayVO sdvo)
	{
		for ( int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if (item.data != null && item.data.tag == sdvo.tag)
			{
				item.SetIconGray(sdvo);
			}
		}
	}

	public void ShowTip(bool bshow)
	{
		for (int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if (item != null)
			{
				item.ShowTip(bshow);
			}
		}
	}

	public void SetTipByTag(SideButtonTipVO tvo)
	{
		for (int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if (item.data != null && item.data.tag == tvo.tag)
			{
				item.SetTipContent(tvo);
			}
		}
	}

	public void SetCountdownByTag(SideButtonCountdownVO vo)
	{
		for (int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if (item.data != null && item.data.tag == vo.tag)
			{
				item.SetCountDown(vo);
			}
		}
	}
	
	public void SetShowRingEffectByTag(SideButtonCountdownVO vo)
	{
		for (int i = 0; i < toolList.Count; i++)
		{
			ToolBarTemplate item = toolList[i];
			if (item.data != null && item.data.tag == vo.tag)
			{
				item.SetShowRingEffect(vo);
			}
		}
	}
	
	public GameObject PingMenuByName(string name)
	{
		for(int i = 0; i < toolList.Count; ++i)
		{
			ToolBarTemplate item = toolList[i];          
			// Unlike the tag lookups, this reads item.data without a null check, so it relies on
			// every pooled button having been filled.
			if(item.data.moduleName == name)
			{
				// Stores the position so MoveUpButton, called now and again on animation end, can
				// scroll the button into view.
				pingPosition = item.data.position;
				MoveUpButton();
				return item.button.gameObject;	
			}
		}
		return null;
	}

    private void ShowEffect()
    {
		PlayerInfoProxy pip = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        ToolBarTemplate item;
        for (int i = 0; i < toolList.Count; i++)
        {
            item = toolList[i];
			// The normal quest button glows only while the current region is below 1; any button
			// tagged "next" always glows.
			if (item.data != null && item.data.moduleName == "module_enter_quest" && item.data.tag == "questModeNormal" && pip != null && pip.GetCurRegion() < 1)
			{
				item.ShowCircleLight(true);
			}
            else if (item.data != null && item.data.tag == "next")
            {
				item.ShowCircleLight(true);
            }
            else
            {
                item.ShowCircleLight(false);
            }
        }
    }
	
	public void MoveUp(ToolBarItemVO[] data)
	{
		userGems.alpha = 1;
		worldGems.alpha = 1;
		
		// Restores full scale in case an immediate MoveDown had collapsed the bar to zero.
		aniBar.transform.localScale = Vector3.one;
		
		SetContent(data);
		ShowEffect();
		train.ResetPosition();
		
		// Blocks input during the animation and starts the 1.5 second fallback that calls
		// OnAniEnd.
		SetProtectionCollider(true);
		aniBar.Play("aniSidebarUp");
		EnableColliders(true);
	}
	
	public void MoveDown(bool bNow,UIEventListener.VoidDelegate cb = null)
	{
		if(bNow)
		{
			// Collapsing to zero scale hides the bar at once; ToolBarTemplate.Update sees the zero
			// lossy scale and hides its ring and countdown.
			aniBar.transform.localScale  = Vector3.zero;
			for (int i = 0; i < toolList.Count; i++)
			{
				ToolBarTemplate item = toolList[i];
				if (item.data != null)
				{
					item.circle_light_ps.enableEmission = false;
				}
			}
		}
		else
		{
			// Stored for OnAniEnd, which calls it once and clears it; the immediate branch never
			// calls it.
			AnimEndCallback = cb;
			SetProtectionCollider(true);
			aniBar.Play("aniSidebarDown");
			
			for (int i = 0; i < toolList.Count; i++)
			{
				ToolBarTemplate item = toolList[i];
				if (item.data != null)
				{
					item.circle_light_ps.enableEmission = true;
				}
			}
		}
		
		for (int i = 0; i < toolList.Count; i++)
		{
			// Turns off escape-key response on every button while the bar is hidden or leaving.
			toolList[i].SetResponseButton(false);
		}
		
		EnableColliders(false);
	}
	
	public void SetBuyMore(bool flag = true)
	{
		btnBuyMore.SetActive(flag);
	}
	
	public void SetSodaIconVisibility(bool flag = true)
	{
	}
	
	
	public void ShowPanel(bool flag,bool bNow = false)
	{
		bShown = flag;
	}
	public void RegistItemClick(SideButtonClickHandlerVO clickHandlerVO) {
		// Does nothing when no button carries the tag; otherwise the button's existing click
		// subscribers, including OnItemClick, are replaced by the given handler.
		ToolBarTemplate item = FindToolBarItemByTag(clickHandlerVO.tag);
		if (item == null) {
			return;
		}

		item.ResetClickHandler();
		item.clickHandler += clickHandlerVO.clickHandler;
		ChangedItemClickHanderToolList.Add(item);
	}
	private void ResetButtonClickHandler() {
		if (ChangedItemClickHanderToolList != null) {
			for (int i = 0; i < ChangedItemClickHanderToolList.Count; ++i) {
				ChangedItemClickHanderToolList[i].ResetClickHandler();
				ChangedItemClickHanderToolList[i].clickHandler += this.OnItemClick;
			}
			ChangedItemClickHanderToolList.Clear();
			ChangedItemClickHanderToolList = null;
		}
	}
	private void EnableColliders(bool flag = true)
	{
        BoxCollider[] colliders = train.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i <  colliders.Length; ++i)
        {
            colliders[i].enabled = flag;
        }
	}
	

	
	private void CreateTools(int max)
	{
		// With no items the drag collider is off, so an empty bar cannot be dragged.
		dragCollider.enabled = max > 0;
		
		// Grows the pool only; buttons beyond max are kept and just deactivated below.
		for(int i = toolList.Count; i < max; ++i)
		{
			ToolBarTemplate go = UnityEngine.Object.Instantiate(template) as ToolBarTemplate;
			go.transform.parent = train.transform;
			go.transform.localScale = new Vector3(1,1,1);
			go.transform.localPosition = new Vector3(0,-1000,-1);
			
			go.clickHandler += this.OnItemClick;
			toolList.Add(go);
		}
		
		for(int i = 0; i < toolList.Count; ++i)
		{
			// Every pooled button is reset to the origin and hidden; SetContent reactivates the
			// used ones and Reposition places them.
			toolList[i].transform.localPosition = new Vector3(0,0,0);
			toolList[i].gameObject.SetActive(false);
		}
	}
	
	private void OnItemClick(object sender, System.EventArgs args)
	{
		ToolBarTemplate tbt = sender as ToolBarTemplate;
		if (tbt != null && tbt.data != null && this.clickHandler != null)
		{
			this.clickHandler(this, new SimpleEventArgs(tbt.data));
		}
	}
	
	private void Reposition()
	{
		for(int i = 0; i < toolList.Count; ++i)
		{
            ToolBarTemplate t = toolList[i];

            ToolBarItemVO item = t.data;
			// Items with a negative position are not placed and keep the origin set by
			// CreateTools.
			if(item != null && item.position >= 0)
			{				
				// Each position step moves the button down by spacing, below the header height;
				// for example, position 2 with spacing 80 and header 100 gives y = -260.
				t.transform.localPosition = new Vector3(0,-item.position * spacing  - headStore.transform.localScale.y ,-1);
			}
        }
	}
	
	public void OnAniEnd()
	{
		// bShown only changes through ShowPanel, so it decides which of the two notifications goes
		// out.
		if(bShown)
		{
			aniEndCommand = "sideBarShown";
		}
		else
		{
			aniEndCommand = "sideBarHidden";
		}
		SetProtectionCollider(false);
		
		// Cancels the fallback coroutine so OnAniEnd does not run a second time for the same
		// animation.
		StopCoroutine("ManualEndAnim");
		MoveUpButton();
		if (AnimEndCallback != null)
		{
			AnimEndCallback(this.gameObject);
			AnimEndCallback = null;
		}
	}
	
	public void MoveUpButton()
	{
		// Positions up to 2.5 stay put; above that the panel scrolls by the excess, e.g. position
		// 4 with spacing 80 moves 120 units.
		if(pingPosition > 2.5f)
		{
			train.MoveRelative(new Vector3(0,(pingPosition - 2.5f) * spacing,0));
            pingPosition = 0;
		}
	}
	
	private void SetProtectionCollider(bool bSet){
		BoxCollider coll = gameObject.GetComponent<BoxCollider>();
		// Without a BoxCollider on this object the fallback coroutine is not started, so OnAniEnd
		// then depends on the animation calling it.
		if (coll != null)
		{
			coll.enabled = bSet;
			if (bSet)
			{
				StartCoroutine("ManualEndAnim");
			}
		}
	}
	
	private IEnumerator ManualEndAnim()
	{
		// Fallback for an animation end that never arrives; after 1.5 seconds it stops the down
		// animation and ends it by hand.
		yield return new WaitForSeconds(1.5f);
		aniBar.Stop("aniSidebarDown");
		OnAniEnd();
		yield return null;
	}
}
