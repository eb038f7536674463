/*
 * Drives the guild crest editor. It fills a style grid and three emblem grids from GuildProxy's
 * catalog and keeps the OTA_Crest preview in step with each pick. Save, close and cheer taps go to
 * actionHandler as string actions. SetContent is the entry point: it stores the guild, rebuilds
 * the lists through SetGDSControlsContent, then either rolls a random crest (first time) or shows
 * the guild's saved crest. CrestType picks basic (0) or premium (1) mode, which filters catalog
 * entries and gates dragging. Every pick path ends in UpdateSaveButtonState, which enables saving
 * only when the preview's setting differs from preCS.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildEditCrestView : MonoBehaviour 
{
	/*
	 * action ALIAS const string
	 * */
	public const string AC_SAVE_BTN_CLICKED 		= "action_save_btn_clicked";
	public const string AC_CLOSE_BTN_CLICKED 		= "action_close_btn_clicked";
	
	public const string AC_CHEER_BG_CLICKED			= "action_cheer_bg_clicked";

	/// <summary>
	/// Receives every button action raised here as (action name, null, this); the save, close and
	/// cheer handlers call it without a null check, so it must be assigned before those buttons are
	/// tapped.
	/// </summary>
	public PrivetorLab.Core.IActionHandler actionHandler;
	/*
	 * sub obj
	 * */
	public GameObject closeBtn;
	/// <summary>
	/// Live preview whose Setting is the CrestSetting being edited; the BaseColorID,
	/// PrimaryColorID, StyleID and EmblemID setters mutate that object in place on each pick.
	/// </summary>
	public OTA_Crest crestItem;
	
	public UIImageButton saveBtn;
	
	public GameObject randomBtn;
	
	public CrestColorButton baseColBtn;
	public CrestColorButton primaryColBtn;
	
	/// <summary>
	/// Color pickers for the base slot (type 0) and the primary slot (type 1); their visibility
	/// follows bBaseColBtnChoosed and bPrimaryColBtnChoosed.
	/// </summary>
	public CrestColorPopupWnd baseColPopupWnd;
	public CrestColorPopupWnd primaryColPopupWnd;
	
	/*
	 * style list 
	 * */
	public CrestStyleItem styleItemPrefab; 
	public UIDraggablePanel styleDragPanel;
	public UIGrid styleGrid;
	/// <summary>
	/// Instantiated style items, rebuilt by SetGDSControlsContent and walked by
	/// CrestStyleItemClicked to broadcast the current choice.
	/// </summary>
	public List<CrestStyleItem> styleList;
	
	private GDS_CrestStyle choosedStyleVO;
	
	public GameObject styleAnim;
	/*
	 * emblem list
	 * */
	public CrestEmblemItem emblemPrefab;
	public UIDraggablePanel camelotEmblemDragPanel;
	public UIGrid camelotEmblemGrid;
	/// <summary>
	/// Emblems whose CrestType is 1 go to this list, type 2 to the durid list, and any other type
	/// to the boss list.
	/// </summary>
	public List<CrestEmblemItem> camelotEmblemList;
	
	public UIDraggablePanel duridEmblemDragPanel;
	public UIGrid duridEmblemGrid;
	public List<CrestEmblemItem> duridEmblemList;
	
	public UIDraggablePanel bossEmblemDragPanel;
	public UIGrid bossEmblemGrid;
	public List<CrestEmblemItem> bossEmblemList;
	
	private GDS_CrestEmblem choosedEmblemVO;
	/*
	 * color
	 * */
	private bool bBaseColBtnChoosed;
	/// <summary>
	/// These two flags mirror the popups' visibility; the color button handlers keep at most one of
	/// them true.
	/// </summary>
	private bool bPrimaryColBtnChoosed;
	/*
	 * UI other
	 * 
	 * */
	public GameObject bgCollider;
	public GameObject moneyItem;
	public UILabel moneyCount;
	
	/// <summary>
	/// Setting handed to crestItem; since OTA_Crest keeps the reference, later ID changes made
	/// through the preview are written into this same object.
	/// </summary>
	private CrestSetting cs = new CrestSetting();
	
	/// <summary>
	/// Baseline for the save button: saving is enabled only while the preview's setting differs
	/// from this one in any field.
	/// </summary>
	public CrestSetting preCS = new CrestSetting();
	/*
	 * basic crest setting 
	 * */
	public CrestSetting basicCS;
	
	/// <summary>
	/// 0 lists only non-premium catalog entries and locks dragging; 1 lists every entry and enables
	/// dragging.
	/// </summary>
	private int CrestType = 0;
	
	private GuildVO guildVO;
	
	public GameObject premiumCrest;
	public GameObject basicCrest;
	
	public GameObject cheeckBG;
	
	public GuildCrestCheer cheer;
	
	public EXT_UITexture editCrestItem;
	public EXT_UITexture crestDummy;
	
	public UILabel premiumTipLabel;

	/// <summary>
	/// Wires NGUI click callbacks for every control; the cost indicator starts hidden until
	/// UpdateSaveButtonState finds a premium crest.
	/// </summary>
	void Start()
	{
		UIEventListener.Get(saveBtn.gameObject).onClick = OnSaveBtnClicked;
		UIEventListener.Get(closeBtn).onClick = OnCloseClicked;
		UIEventListener.Get(randomBtn).onClick = OnRndBtnClicked;
		UIEventListener.Get(baseColBtn.gameObject).onClick = OnBaseColBtnClicked;
		UIEventListener.Get(primaryColBtn.gameObject).onClick = OnPrimayBtnClicked;
		UIEventListener.Get(bgCollider).onClick = OnBGColliderClicked;
		UIEventListener.Get(cheeckBG).onClick = OnCheerBGColliderClicked;
		moneyItem.SetActive(false);
	}
	
	void Update()
	{
	}
	
	void OnEnable()
	{
		editCrestItem.setTexturePath("Item/14");
		crestDummy.setTexturePath("Texture/Guild/CrestBase");
	}
	
	void OnDisable()
	{
		// Closes both color popups whenever the view is hidden.
		baseColPopupWnd.gameObject.SetActive(false);
		primaryColPopupWnd.gameObject.SetActive(false);
	}
	
	public void OnTapColorPopup()
	{
		baseColPopupWnd.gameObject.SetActive(false);
		primaryColPopupWnd.gameObject.SetActive(false);
	}
	
	/*
	 * ClearAllList  
	 * 
	 * 
	 */
	public void ClearAllList()
	{
		/*
		 * style list 
		 * */
		styleDragPanel.ResetPosition();
		// Every list is reset the same way: scroll back to the start, flag the grid for re-layout,
		// destroy each item object, then empty the list. DestroyImmediate removes the old children
		// before SetGDSControlsContent adds new ones in the same call, so old and new items never
		// share a grid.
		styleGrid.repositionNow = true;
		foreach (CrestStyleItem vo in styleList)
		{
			// Items whose objects were already destroyed compare equal to null and are skipped.
			if (vo != null)
			{
				DestroyImmediate(vo.gameObject);
			}
		}
		styleList.Clear();
		/*
		 * emblem list
		 * */
		camelotEmblemDragPanel.ResetPosition();
		camelotEmblemGrid.repositionNow = true;
		foreach (CrestEmblemItem vo in camelotEmblemList)
		{
			if (vo != null)
			{
				DestroyImmediate(vo.gameObject);
			}
		}
		camelotEmblemList.Clear();
		
		
		duridEmblemDragPanel.ResetPosition();
		duridEmblemGrid.repositionNow = true;
		foreach (CrestEmblemItem vo in duridEmblemList)
		{
			if (vo != null)
			{
				DestroyImmediate(vo.gameObject);
			}
		}
		duridEmblemList.Clear();
		
		bossEmblemDragPanel.ResetPosition();
		bossEmblemGrid.repositionNow = true;
		foreach (CrestEmblemItem vo in bossEmblemList)
		{
			if (vo != null)
			{
				DestroyImmediate(vo.gameObject);
			}
		}
		bossEmblemList.Clear();
		
		// The tint items are cleared as well; SetGDSControlsContent refills the popups through
		// their own SetContent calls.
		if (baseColPopupWnd != null)
		{
			baseColPopupWnd.ClearColorTints();
		}
		
		if (primaryColPopupWnd != null)
		{
			primaryColPopupWnd.ClearColorTints();
		}
	}
	
	/// <summary>
	/// Rebuilds every list for the current CrestType and marks as focused each entry that matches
	/// the guild's saved crest. bFirstTime forces basic mode before anything is built.
	/// </summary>
	public void SetGDSControlsContent(GuildVO vo, bool bFirstTime = false)
	{
		ClearAllList();
		if (bFirstTime)
		{
			CrestType = 0;
		}
		
		foreach(GDS_CrestStyle CrestStyleItemVO in GuildProxy.CrestStyle)
		{
			// && binds tighter than ||, so this reads (basic mode and entry not premium) or
			// premium mode. In basic mode premium entries are skipped, in premium mode every entry
			// is shown, and any other CrestType would show none.
			if (CrestType == 0 && !CrestStyleItemVO.IsPremium || CrestType == 1)
			{
				CrestStyleItem CrestStyleItemObj = Instantiate(this.styleItemPrefab) as CrestStyleItem;
				CrestStyleItemObj.gameObject.transform.parent = styleGrid.gameObject.transform;
				CrestStyleItemObj.gameObject.transform.localPosition = new Vector3(0, 0, -1);
				CrestStyleItemObj.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				bool bfocused = (CrestStyleItemVO.CrestStyleID == vo.guildInfo.crestStyleId);
				CrestStyleItemObj.SetContent(CrestStyleItemVO, bfocused);
				CrestStyleItemObj.StyleViewManager = gameObject;
					
				styleList.Add(CrestStyleItemObj);
				styleGrid.repositionNow = true;
				styleDragPanel.ResetPosition();
			}
	    }
		
		foreach(GDS_CrestEmblem CrestEmblemItemVO in GuildProxy.CrestEmblem)
		{
			if (CrestType == 0 && !CrestEmblemItemVO.IsPremium || CrestType == 1)
			{
				CrestEmblemItem CrestEmblemItemObj = Instantiate(this.emblemPrefab) as CrestEmblemItem;
				// Routing example: an emblem with CrestType 2 lands in the durid grid, while a
				// type 0 or 3 entry falls through to the boss grid.
				if (CrestEmblemItemVO.CrestType == 1)
				{
					CrestEmblemItemObj.gameObject.transform.parent = camelotEmblemGrid.gameObject.transform;
					CrestEmblemItemObj.gameObject.transform.localPosition = new Vector3(0, 0, -1);
					CrestEmblemItemObj.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					bool bfocused = (CrestEmblemItemVO.CrestEmblemID == vo.guildInfo.crestEmblem);
					CrestEmblemItemObj.SetContent(CrestEmblemItemVO, bfocused);
					CrestEmblemItemObj.EmblemViewManager = gameObject;
					camelotEmblemList.Add(CrestEmblemItemObj);
					camelotEmblemGrid.repositionNow = true;
				}
				else if (CrestEmblemItemVO.CrestType == 2)
				{
					CrestEmblemItemObj.gameObject.transform.parent = duridEmblemGrid.gameObject.transform;
					CrestEmblemItemObj.gameObject.transform.localPosition = new Vector3(0, 0, -1);
					CrestEmblemItemObj.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					bool bfocused = (CrestEmblemItemVO.CrestEmblemID == vo.guildInfo.crestEmblem);
					CrestEmblemItemObj.EmblemViewManager = gameObject;
					CrestEmblemItemObj.SetContent(CrestEmblemItemVO, bfocused);
					duridEmblemList.Add(CrestEmblemItemObj);
					duridEmblemGrid.repositionNow = true;
				}
				else
				{
					CrestEmblemItemObj.gameObject.transform.parent = bossEmblemGrid.gameObject.transform;
					CrestEmblemItemObj.gameObject.transform.localPosition = new Vector3(0, 0, -1);
					CrestEmblemItemObj.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					bool bfocused = (CrestEmblemItemVO.CrestEmblemID == vo.guildInfo.crestEmblem);
					CrestEmblemItemObj.EmblemViewManager = gameObject;
					CrestEmblemItemObj.SetContent(CrestEmblemItemVO, bfocused);
					bossEmblemList.Add(CrestEmblemItemObj);
					bossEmblemGrid.repositionNow = true;
				}
			}
	    }
		baseColBtn.SetContent(vo.guildInfo.crestBaseColor);
		primaryColBtn.SetContent(vo.guildInfo.crestPrimaryColor);
		// Each popup receives its slot (0 base, 1 primary), the saved color id and whether basic
		// mode is active.
		baseColPopupWnd.SetContent(0, vo.guildInfo.crestBaseColor, CrestType == 0);
		primaryColPopupWnd.SetContent(1, vo.guildInfo.crestPrimaryColor, CrestType == 0);
		
		SetEnableDraggableMove(CrestType == 1);
		
		if (crestItem != null)
		{
			// cs is rebuilt from the guild's saved values, so any unsaved edits made through the
			// preview are discarded.
			cs = new CrestSetting(vo.guildInfo.crestBaseColor, vo.guildInfo.crestPrimaryColor, vo.guildInfo.crestEmblem, vo.guildInfo.crestStyleId);			
			crestItem.SetContent(cs);
		}
	}
	
	/// <summary>
	/// Dragging is switched for all four scroll panels and both color popups at once; only premium
	/// mode turns it on.
	/// </summary>
	private void SetEnableDraggableMove(bool enable)
	{
		styleDragPanel.enableDrag = enable;
		camelotEmblemDragPanel.enableDrag = enable;
		duridEmblemDragPanel.enableDrag = enable;
		bossEmblemDragPanel.enableDrag = enable;
		baseColPopupWnd.SetEnableDraggableMove(enable);
		primaryColPopupWnd.SetEnableDraggableMove(enable);
	}
	
	/// <summary>
	/// A null guild is logged and ignored. With bFirstTime the mode panels are hidden, the premium
	/// tip is shown and a random basic crest is rolled; otherwise the saved crest is shown and
	/// copied into basicCS.
	/// </summary>
	public void SetContent(GuildVO vo, bool bFirstTime = false)
	{
		if (vo == null)
		{
			Debug.LogError("vo is null!");
			return;
		}
		
		this.guildVO = vo;
		
		if (premiumCrest != null)
		{
			premiumCrest.SetActive(!bFirstTime);
		}
		
		if (basicCrest != null)
		{
			basicCrest.SetActive(!bFirstTime);
			// The tip label is toggled inside the basicCrest check, so it is left as is when
			// basicCrest is unassigned.
			premiumTipLabel.gameObject.SetActive(bFirstTime);
		}
		SetGDSControlsContent(vo, bFirstTime);
		
		if (bFirstTime)
		{
			OnRndBtnClicked(null);
		}
		else if (crestItem != null)
		{
			
			cs = new CrestSetting(vo.guildInfo.crestBaseColor, vo.guildInfo.crestPrimaryColor, vo.guildInfo.crestEmblem, vo.guildInfo.crestStyleId);
			
			crestItem.SetContent(cs);
			// basicCS is a separate copy, so edits that mutate cs through crestItem leave it
			// holding the saved values.
			basicCS = new CrestSetting(cs.crestBaseColor, cs.crestPrimaryColor, cs.crestEmblem, cs.crestStyleId);
		}
	}
	
	/// <summary>
	/// Reapplies the preview's current setting, which reloads its textures and recolors it, then
	/// hides the cost indicator.
	/// </summary>
	public void ResetCrest()
	{
		if (crestItem != null && crestItem.Setting != null)
		{
			crestItem.SetContent(crestItem.Setting);
		}
		moneyItem.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// When checked, switches to premium mode and rebuilds the lists with every entry. When
	/// unchecked, only plays the panel's scale tween backwards and leaves CrestType unchanged.
	/// </summary>
	public void OnPremiumCrestActivate(bool mChecked)
	{
		premiumTipLabel.gameObject.SetActive(!mChecked);
		if (mChecked)
		{
			CrestType = 1;
			SetGDSControlsContent(guildVO);
			if (premiumCrest != null)
			{
				premiumCrest.GetComponent<TweenScale>().Play(true);
			}
		}
		else
		{
			if (premiumCrest != null)
			{
				premiumCrest.GetComponent<TweenScale>().Play(false);
			}
		}
	}
	
	public void OnBaseCrestActivate(bool mChecked)
	{
		premiumTipLabel.gameObject.SetActive(mChecked);
		
		if (mChecked)
		{
			CrestType = 0;
			
			// Passing true sets CrestType to 0 again inside SetGDSControlsContent; no random roll
			// happens here, since only SetContent rolls.
			SetGDSControlsContent(guildVO, true);
			if (basicCrest != null)
			{
				basicCrest.GetComponent<TweenScale>().Play(true);
			}
		}
		else
		{
			if (basicCrest != null)
			{
				basicCrest.GetComponent<TweenScale>().Play(false);
			}
		}
	}
	
	/// <summary>
	/// For a premium crest the cost indicator is shown, and its count turns red when ItemProxy
	/// reports fewer than one of item id 14; a missing proxy leaves it white. Saving is then
	/// allowed only if the preview differs from preCS.
	/// </summary>
	public void UpdateSaveButtonState()
	{
		if (crestItem.IsPremium())
		{
			moneyItem.SetActive(true);
			ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			if(proxy!=null && proxy.GetItemCount(14) < 1)
			{
				moneyCount.color = Color.red;
			}
			else
			{
				moneyCount.color = Color.white;
			}
		}
		else
		{
			moneyItem.SetActive(false);
		}
		saveBtn.isEnabled = !crestItem.Setting.IsEqual(preCS);
	}
	
	/*
	 * control action
	 * 
	 * 
	 * */
	public void OnSaveBtnClicked(GameObject go)
	{
		actionHandler.handleAction(AC_SAVE_BTN_CLICKED, null, this);
	}
	
	public void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}
	
	public void OnRndBtnClicked(GameObject go)
	{
		// Each part is rolled independently from what is currently listed, and any empty list is
		// skipped. A new System.Random is seeded from the clock on each tap.
		System.Random rnd = new System.Random();
		int i = 0;
		int max = baseColPopupWnd.colorList.Count;
		
		if (max > 0)
		{
			i = rnd.Next(0, max);
			crestItem.BaseColorID = baseColPopupWnd.colorList[i].vo.CrestColorID;
			baseColPopupWnd.ColorTintItemClick(baseColPopupWnd.colorList[i].vo);
		}
		
		max = primaryColPopupWnd.colorList.Count;
		if (max > 0)
		{
			i = rnd.Next(0, max);
			crestItem.PrimaryColorID = primaryColPopupWnd.colorList[i].vo.CrestColorID;
			primaryColPopupWnd.ColorTintItemClick(primaryColPopupWnd.colorList[i].vo);
		}
		
		max = styleList.Count;
		if (max > 0)
		{
			i = rnd.Next(0, max);
			crestItem.StyleID = styleList[i].vo.CrestStyleID;
			CrestStyleItemClicked(styleList[i].vo);
		}
		
		// Next's upper bound is exclusive, so basic mode draws 0 or 1 and never reaches the boss
		// list, while premium mode draws 0 to 2. Example: CrestType 0 with a draw of 1 picks from
		// duridEmblemList.
		int emblemType = rnd.Next(0, CrestType == 0 ? 2 : 3);
		
		if (emblemType == 0)
		{
			max = camelotEmblemList.Count;
			if (max > 0)
			{
				i = rnd.Next(0, max);
				crestItem.EmblemID = camelotEmblemList[i].vo.CrestEmblemID;
				EmblemItemClick(camelotEmblemList[i].vo);
			}
		}
		else if (emblemType == 1)
		{
			max = duridEmblemList.Count;
			if (max > 0)
			{
				i = rnd.Next(0, max);
				crestItem.EmblemID = duridEmblemList[i].vo.CrestEmblemID;
				EmblemItemClick(duridEmblemList[i].vo);
			}
		}
		else
		{
			max = bossEmblemList.Count;
			if (max > 0)
			{
				i = rnd.Next(0, max);
				crestItem.EmblemID = bossEmblemList[i].vo.CrestEmblemID;
				EmblemItemClick(bossEmblemList[i].vo);
			}
		}
		// Final refresh once every part is set; the style and emblem handlers above have each
		// refreshed once already, with only part of the crest updated.
		UpdateSaveButtonState();
	}
	
	/// <summary>
	/// Toggles the base popup and closes the primary one, so at most one is open; tapping the same
	/// button again closes it.
	/// </summary>
	public void OnBaseColBtnClicked(GameObject go)
	{
		bBaseColBtnChoosed = !bBaseColBtnChoosed;
		bPrimaryColBtnChoosed = false;
		UpdateColorPopupWnd();
	}

	public void OnPrimayBtnClicked(GameObject go)
	{
		bPrimaryColBtnChoosed = !bPrimaryColBtnChoosed;
		bBaseColBtnChoosed = false;
		UpdateColorPopupWnd();
	}
	
	private void UpdateColorPopupWnd()
	{
		baseColPopupWnd.gameObject.SetActive(bBaseColBtnChoosed);
		primaryColPopupWnd.gameObject.SetActive(bPrimaryColBtnChoosed);
	}
	
	/// <summary>
	/// A tap outside the popups closes whichever one is open.
	/// </summary>
	public void OnBGColliderClicked(GameObject go)
	{
		bPrimaryColBtnChoosed = false;
		bBaseColBtnChoosed  = false;
		UpdateColorPopupWnd();
	}
	
	public void OnCheerBGColliderClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CHEER_BG_CLICKED, null, this);
	}
	
	/// <summary>
	/// Broadcasts the chosen style to every item through SendMessage so each can update its own
	/// highlight, then applies it to the preview, which starts loading the style texture.
	/// </summary>
	public void CrestStyleItemClicked(GDS_CrestStyle _vo)
	{
		foreach (CrestStyleItem vo in styleList)
		{
			if (vo != null && vo.gameObject != null)
			{
				vo.gameObject.SendMessage("CrestStyleItemClicked", _vo);
			}
		}
		choosedStyleVO = _vo;
		crestItem.StyleID = choosedStyleVO.CrestStyleID;
		UpdateSaveButtonState();
	}
	
	/// <summary>
	/// Broadcasts the chosen emblem across all three lists, so items in every group receive the
	/// choice, then applies it to the preview.
	/// </summary>
	public void EmblemItemClick(GDS_CrestEmblem _vo)
	{
		foreach (CrestEmblemItem vo in camelotEmblemList)
		{
			if (vo != null && vo.gameObject != null)
			{
				vo.gameObject.SendMessage("EmblemItemClick", _vo);
			}
		}
		foreach (CrestEmblemItem vo in duridEmblemList)
		{
			if (vo != null && vo.gameObject != null)
			{
				vo.gameObject.SendMessage("EmblemItemClick", _vo);
			}
		}
		foreach (CrestEmblemItem vo in bossEmblemList)
		{
			if (vo != null && vo.gameObject != null)
			{
				vo.gameObject.SendMessage("EmblemItemClick", _vo);
			}
		}
		choosedEmblemVO = _vo;
		crestItem.EmblemID = choosedEmblemVO.CrestEmblemID;
		UpdateSaveButtonState();
	}
	
	/// <summary>
	/// CrestColorType 0 sets the base color and any other value sets the primary color. The preview
	/// recolors its material at once, and the matching button shows the new id.
	/// </summary>
	public void ColorChoosed(GDS_CrestColor _vo)
	{
		if (_vo.CrestColorType == 0)
		{
			crestItem.BaseColorID = _vo.CrestColorID;
			baseColBtn.SetContent(_vo.CrestColorID);
		}
		else
		{
			crestItem.PrimaryColorID = _vo.CrestColorID;
			primaryColBtn.SetContent(_vo.CrestColorID);
		}
		UpdateSaveButtonState();
	}
	
	/// <summary>
	/// Shows the cheer panel with the preview's current setting; nothing happens when the panel or
	/// its crest is unassigned.
	/// </summary>
	public void ActiveCheers()
	{
		if (cheer != null && cheer.mCrest!=null)
		{
			cheer.mCrest.SetContent(crestItem.Setting);
			
			cheer.gameObject.SetActive(true);
		}
	}
	
	public void ResetCheers()
	{
		if (cheer != null)
		{
			cheer.gameObject.SetActive(false);
		}
	}
}
