/*
 * Lets the player drag equipment from a scrolling candidate list into a fixed sacrifice table,
 * shows how much material A those sacrifices would yield, and turns the chosen items into a
 * resolve request. Init creates the candidate pages and wires both drag directions. SetContent
 * fills the candidates and resets the table. Each drag moves one EquipmentData between
 * CandidatesData and SacrificesData, redraws the candidate page and refreshes both material
 * labels. OnResolved shows the result page. OnResultPageClicked empties the table and reloads the
 * owned amounts from EquipmentProxy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;

public class EquipmentResolveView : MonoBehaviour {
	/// <summary>
	/// Prefab that is instantiated under CandidatesPagesRoot when CandidatesPages has not been
	/// assigned.
	/// </summary>
	public EquipmentPage EquipmentsPoolPrefab;

	public EquipmentPage CandidatesPages;
	public Transform CandidatesPagesRoot;
	public StorageTable SacrificesTable;
	public List<EquipmentData> CandidatesData;
	public GameObject RawMaterialA;
	public GameObject RawMaterialB;
	public UILabel lb_RawMaterialA;
	public UILabel lb_RawMaterialB;
	public UIImageButton bt_resolve;

	/// <summary>
	/// Equipment now placed in the sacrifice table, kept in step with its filled slots. It is
	/// created in Init, so ResetData and the drag handlers can count on it being non-null.
	/// </summary>
	private List<EquipmentData> SacrificesData;
	public BoxCollider SacrificesAreaDetectionCollider;

	/// <summary>
	/// Running shard total that the current sacrifices would yield. It is shown as the green "+n"
	/// suffix on lb_RawMaterialA and updated by adding or subtracting one item's shardGet per drag.
	/// </summary>
	private int SacrificesMaterialA = 0;
	private int OwnMaterialA = 0;
	private int OwnMaterialB = 0;

	public GameObject go_highlight_frame;
	public TopStatusBar topStatusBarPrefab;
	private TopStatusBar topStatusBar;

	/// <summary>
	/// Records whether the back-button response was registered, so that OnDisable only unregisters
	/// what OnEnable registered.
	/// </summary>
	private bool bBackForAndroid = false;

	public OTA_UITexture IconMaterialA;
	public OTA_UITexture IconMaterialB;

	public GameObject ResultPage;
	public UILabel ResultPageContent;
	public OTA_UITexture IconMaterialAOfResultPage;
	public OTA_UITexture IconMaterialBOfResultPage;
	public UILabel MaterialAValueOfResultPage;
	public UILabel MaterialBValueOfResultPage;
	
	void Awake() {
	}

	void Start () {
		Init ();
	}

	public void ToggleSort() {
		CandidatesPages.sortSelector.Toggle();
	}

	void Init() {
		// Handlers are subscribed only inside this branch, so Init running from both Start and
		// OnEnable does not subscribe them twice.
		if (CandidatesPages == null) {
			CandidatesPages = Instantiate(EquipmentsPoolPrefab) as EquipmentPage;
			CandidatesPages.transform.parent = CandidatesPagesRoot;
			CandidatesPages.transform.localScale = new Vector3(1f,1f,1f);
			CandidatesPages.DragOutDetectHandler += WillCandidateDragOut;
			CandidatesPages.DragOutHandler += OnCandidateDragOut;
			SacrificesTable.DragOutDetectHandler += WillSacrificeDragOut;
			SacrificesTable.DragOutHandler += OnSacrificeDragout;
		}
		//up painting...down data

		if (SacrificesData == null) {
			SacrificesData = new List<EquipmentData>();
		}
		SacrificesMaterialA = 0;
	}

	void OnEnable() {
		// On first activation OnEnable runs before Start, so calling Init here makes
		// CandidatesPages and SacrificesData exist before any SetContent call.
		Init ();
		
		if (false == bBackForAndroid)
		{
			if(topStatusBar != null)
			{
				EscapeResponseManager.RegisterResponse(topStatusBar.GoHomeTrigger.gameObject, "OnClick");
				bBackForAndroid = true;
			}
		}

		string iconPath = ResourcePathConfig.GetItemIcon(10080);
		IconMaterialA.SetMiscRes(iconPath, false, AssetPoolId.DEFAULT, true);
	}

	void OnDisable() {
		if (bBackForAndroid)
		{
			EscapeResponseManager.UnRegisterResponse(topStatusBar.GoHomeTrigger.gameObject);
			bBackForAndroid = false;
		}
	}

	public void ResetData() {
		SacrificesTable.ClearSlots();
		SacrificesData.Clear();
		bt_resolve.isEnabled = false;
	}

	/// <summary>
	/// Fills the candidates with vo.equips filtered on the fitted key compared Equal to null, then
	/// clears the table. A rebuilt candidate list replaces the old one, so items that were dragged
	/// earlier return only through this refresh.
	/// </summary>
	public void SetContent(PlayersEquipmentsVO vo) {
		CandidatesData = PlayersEquipmentsVO.Filter (
			vo.equips,
			new PlayersEquipmentsVO.EquipmentFilterStruct {
				Key = PlayersEquipmentsVO.EquipmentFilterKey.EFK_Fitted,
				CompareTarget = null,
				Relation = PlayersEquipmentsVO.RelationalOperation.Equal,
			}
		);
		CandidatesPages.SetContent(CandidatesData, 0);
		ResetData ();
		int cnt = SacrificesTable.GetSlotCount();
		// Removing the handler before adding it leaves exactly one subscription per clicker, even
		// though SetContent runs each time the view is refreshed.
		for (int i = 0; i < cnt; i++) {
			StorageItem_Equipment slot = SacrificesTable.GetSlot(i) as StorageItem_Equipment;
			if (slot != null) {
				UIClicker[] cls = slot.gameObject.GetComponents<UIClicker>();
				if (cls != null) {
					foreach (UIClicker cl in cls) {
						cl.singleClickHandler -= 
							new EventHandler<SimpleEventArgs>(OnSacrificeSlotSingleClicked);
						cl.singleClickHandler += 
							new EventHandler<SimpleEventArgs>(OnSacrificeSlotSingleClicked);
					}
				}
			}
		}
		SacrificesMaterialA = 0;
		// A sacrifice part of 0 drops the "+n" suffix because the table has just been emptied.
		OnMaterialAValueChanged (vo.RawMaterialA, 0);
		OnMaterialBValueChanged (vo.RawMaterialB, false);
	}

	/// <summary>
	/// A negative ownPart keeps the stored owned amount; the drag handlers pass -1 to change only
	/// the sacrifice part. Example: own 50 and sacrifice 12 give "50[00FF00] +12", where the
	/// bracket is an NGUI colour tag. A sacrifice part of 0 shows just "50".
	/// </summary>
	void OnMaterialAValueChanged(int ownPart, int sacrificePart) {
		SacrificesMaterialA = sacrificePart;
		if (ownPart >= 0)
			OwnMaterialA = ownPart;

		if (SacrificesMaterialA > 0) {
			lb_RawMaterialA.text = OwnMaterialA+"[00FF00] +"+SacrificesMaterialA;
		} else {
			lb_RawMaterialA.text = OwnMaterialA.ToString();
		}
	}

	/// <summary>
	/// The B yield is not computed here, so "+?" is appended whenever any sacrifice is present.
	/// </summary>
	void OnMaterialBValueChanged(int ownPart, bool hasSacrificePart) {
		if (ownPart >= 0)
			OwnMaterialB = ownPart;

		lb_RawMaterialB.text = OwnMaterialB.ToString();
		if (hasSacrificePart) {
			lb_RawMaterialB.text += "[00FF00] +?";
		}
	}

	/// <summary>
	/// For a fast drag, the item leaves the table only with horizontal momentum above 1000, which
	/// means a rightward flick. For a slow drag, it leaves once it no longer overlaps the sacrifice
	/// area.
	/// </summary>
	protected bool WillSacrificeDragOut(UIClicker slot) {
		bool isFastDrag = slot.IsFastDraggingMomentum ();
		if (isFastDrag) {
			if (slot.GetDraggingMomentum().x > 1000f) {
				return true;
			}
			return false;
		}
		
		return !slot.IsIntersects (SacrificesAreaDetectionCollider.bounds);
	}
	/// <summary>
	/// param[1] carries the dragged EquipmentData. Its shard value is looked up by subtype at index
	/// level-1, so level 1 reads entry 0. That value is subtracted from the running total, and the
	/// item goes back to the candidates before the B label is recomputed from the remaining count.
	/// </summary>
	protected void OnSacrificeDragout(object sender, SimpleEventArgs args) {
		List<object> param = args.data as List<object>;
		EquipmentData ed = param[1] as EquipmentData;
		if (ed != null) {
			int i = 0;
			GDS_EquipmentLevelsInfo egLevelInfo = GDSProxy.Instance.gdsVO.GetEquipmentLevelsInfo(ed.subtype) as GDS_EquipmentLevelsInfo;
			if (egLevelInfo != null) {
				i = egLevelInfo.levelInfo[ed.level-1].shardGet;
			}
			OnMaterialAValueChanged(-1, SacrificesMaterialA-i);
			CandidatesData.Add (ed);
			RemoveSacrificeData (ed.gid);
			CandidatesPages.SetContent (CandidatesData, -1);
			OnMaterialBValueChanged(-1, SacrificesData.Count > 0 );
		}
	}

	/// <summary>
	/// Removes only the first item with a matching gid. The break is required because removing from
	/// a list during foreach would throw InvalidOperationException on the next step. Emptying the
	/// table disables the resolve button.
	/// </summary>
	void RemoveSacrificeData(int gid) {
		foreach (EquipmentData data in SacrificesData) {
			if (data.gid == gid) {
				SacrificesData.Remove(data);
				break;
			}
		}
		if (SacrificesData.Count == 0) {
			bt_resolve.isEnabled = false;
		}
	}

	/// <summary>
	/// The drag is refused outright when the table has no empty slot. A fast drag is accepted only
	/// with momentum x below -1000, a leftward flick that mirrors WillSacrificeDragOut. A slow drag
	/// is accepted when the item overlaps the sacrifice area.
	/// </summary>
	protected bool WillCandidateDragOut(UIClicker clicker) {
		StorageItem slot = SacrificesTable.GetEmptySlot();
		if (slot == null) {
			return false;
		}

		bool isFastDrag = clicker.IsFastDraggingMomentum ();
		if (isFastDrag) {
			if (clicker.GetDraggingMomentum().x >= -1000f) {
				return false;
			}
			return true;
		}

		return  clicker.IsIntersects(SacrificesAreaDetectionCollider.bounds);
	}
	
	/// <summary>
	/// Example: with a running total of 12 and an item whose shardGet is 5, the label becomes
	/// "+17". The empty slot is fetched again, and nothing changes if none is left.
	/// </summary>
	protected void OnCandidateDragOut(object sender, SimpleEventArgs args) {
		List<object> param = args.data as List<object>;
		EquipmentData ed = param[1] as EquipmentData;
		StorageItem slot = SacrificesTable.GetEmptySlot();
		if (slot != null) {
			bt_resolve.isEnabled = true;
			SacrificesData.Add(ed);
			slot.DragIn(ed, null);
			int i = 0;
			GDS_EquipmentLevelsInfo egLevelInfo = GDSProxy.Instance.gdsVO.GetEquipmentLevelsInfo(ed.subtype) as GDS_EquipmentLevelsInfo;
			if (egLevelInfo != null) {
				i = egLevelInfo.levelInfo[ed.level-1].shardGet;
			}
			OnMaterialAValueChanged(-1, SacrificesMaterialA+i);

			CandidatesData.Remove(ed);
			CandidatesPages.SetContent(CandidatesData, -1);
			OnMaterialBValueChanged(-1, SacrificesData.Count > 0 );
			ApplicationFacade.Instance.SendNotification("fte_finish_draging");
		}
	}

	/// <summary>
	/// Dims the screen, fills the result page from the resolve amounts in vo, and keeps the resolve
	/// button disabled until OnResultPageClicked clears the table.
	/// </summary>
	public void OnResolved(PlayersEquipmentsVO vo) {
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
		
		//show itemIcon A
		string iconPath = ResourcePathConfig.GetItemIcon(10080);
		IconMaterialAOfResultPage.SetMiscRes(iconPath, false, AssetPoolId.DEFAULT, true);
		MaterialAValueOfResultPage.text = vo.ResolveGotMaterialA.ToString();
		MaterialBValueOfResultPage.text = vo.ResolveGotMaterialB.ToString();
		ResultPageContent.text = DataStr.getString("eq.disenchant.result.text", new object[] { vo.ResolveGotMaterialA, vo.ResolveGotMaterialB });
		ResultPage.SetActive(true);
		bt_resolve.isEnabled = false;
	}

	public PageEventHandlerResult OnCardListItemClick(UICardPageItem item)
	{
		return new PageEventHandlerResult{ errorId = PageEventHandlerResultId.SHOWINFO};
	}

	/// <summary>
	/// Collects every sacrificed gid. If any item has star above 4 or level 2 or more, a
	/// confirmation dialog is shown first. Example: star 5 at level 1 asks first, while star 3 at
	/// level 1 sends at once.
	/// </summary>
	private void HandleResolve()
	{
		if (SacrificesData == null || SacrificesData.Count == 0)
			return;
		bool showTip = false;
		List<int> IDs = new List<int>();
		foreach (EquipmentData ed in SacrificesData)
		{
			IDs.Add(ed.gid);
			if (ed.star > 4 || ed.level >= 2)
			{
				showTip = true;
			}
		}

		if (showTip)
		{
			string tip = DataStr.getString("eq.disenchant.ensure");
			// The lambda captures IDs, so confirming sends the ids gathered at this moment.
			ConfirmationVO cvo = new ConfirmationVO(tip, string.Empty, ConfirmationButton.CBL_TWO, (bool ok) =>
			{
				if (ok)
				{
					ApplicationFacade.Instance.SendNotification("notification_equipment_resolve", IDs.ToArray());
				}
			}, false);

			ApplicationFacade.Instance.SendNotification("showConfirmation", cvo);
		}
		else
		{
			ApplicationFacade.Instance.SendNotification("notification_equipment_resolve", IDs.ToArray());
		}
	}

	public void OnResultPageClicked()
	{
		SacrificesData.Clear();
		SacrificesTable.ClearSlots();

		EquipmentProxy proxy = (EquipmentProxy)ApplicationFacade.Instance.
			RetrieveProxy("EquipmentProxy") as EquipmentProxy;
		// The owned amounts are read again from EquipmentProxy.PlayersEquipments rather than from
		// the stored fields.
		OnMaterialAValueChanged(proxy.PlayersEquipments.RawMaterialA, 0);
		OnMaterialBValueChanged(proxy.PlayersEquipments.RawMaterialB, false);

		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
		ResultPage.SetActive(false);
	}

	/// <summary>
	/// Highlights the clicked filled slot and opens an equipment preview anchored at its local
	/// position, offset by half its widget size. The preview's close callback removes the
	/// highlight.
	/// </summary>
	private void OnSacrificeSlotSingleClicked(object sender, System.EventArgs args)
	{
		StorageItem_Equipment slot = (sender as UIClicker).gameObject.GetComponent<StorageItem_Equipment>();
		if (slot == null || slot.data == null)
			return;
		
		slot.HighLight();
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(slot.transform);
		
		EquipmentPreview.ShowPreview(
			slot.gameObject,
			slot.data as EquipmentData,
			false,
			slot.gameObject.transform.localPosition,
			bounds.size / 2,
			slot.transform,
			(go) => {
				slot.TurnOffHighLight();
			}
        );
	}
}
