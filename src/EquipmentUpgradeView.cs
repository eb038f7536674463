/*
 * Drives the refining screen: a paged equipment list plus a one-slot fit table. Dragging an item
 * onto the slot selects it, and dragging it back returns it to the list. Awake builds the pages,
 * progress bars and top bar and wires the drag and progress events.
 * SetContent(PlayersEquipmentsVO) must run before the drag handlers, since it sets data and
 * equipmentList. Selecting an item fills both material progress bars and the preview. The upgrade
 * button is enabled only while some material is used. Results are applied through
 * SetContent(EquipmentUpgradeVO) and shown by ShowResult.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PrideRo;

public class EquipmentUpgradeView : MonoBehaviour {

    public EquipmentPage pagePrefab;
    public EquipmentPage pages;
    public GameObject pageNode;
	
    public StorageTable fitTable;
    public Collider fitTableDetector;
    /// <summary>
    /// The player's equipment minus whatever sits in the fit slot; each drag moves an item between
    /// this list and the slot.
    /// </summary>
    public List<EquipmentData> equipmentList;

    /// <summary>
    /// 普通精炼材料提升进度条
    /// </summary>
    public ProgressItem progressItemPrefab;
    public GameObject commonProgressNode;
    public GameObject rareProgressNode;

    /// <summary>
    /// Both come from the same prefab in Awake; their ItemUsed values decide whether the upgrade
    /// button is enabled.
    /// </summary>
    ProgressItem commonProgress;
    ProgressItem rareProgress;

    /// <summary>
    /// 精炼后装备属性
    /// </summary>
    public EquipmentUpgradePreview previewNode;
    /// <summary>
    /// 精炼按钮
    /// </summary>
    public UIImageButton upgradeBtn;

    public TopStatusBar topBarPrefab;
    TopStatusBar topBar;

    public GameObject upgradeNode;
    /// <summary>
    /// 提示文字
    /// </summary>
    public GameObject labelHint;
    /// <summary>
    /// 材料UI
    /// </summary>
    public GameObject marksNode;
    /// <summary>
    /// 材料1
    /// </summary>
    public CommonReward commonMark;
    /// <summary>
    /// 材料2
    /// </summary>
    public CommonReward rareMark;

    /// <summary>
    /// Holds the material counts read by RefreshData and UpdateItemInfoUI, so
    /// SetContent(PlayersEquipmentsVO) has to set it before those run.
    /// </summary>
    PlayersEquipmentsVO data;

    public EquipmentUpgradePreview upgradeResultDialog;

    void Awake()
    {
        pages = Utils.AddChild<EquipmentPage>(pageNode.transform, pagePrefab);

        // A drag from the pages is accepted onto the slot when IsItemFit holds, and a drag from
        // the slot goes back to the pages when IsItemUnFit holds.
        pages.DragOutDetectHandler += IsItemFit;
        pages.DragOutHandler += ItemFitHandler;

        fitTable.DragOutDetectHandler += IsItemUnFit;
        fitTable.DragOutHandler += ItemUnFitHandler;

        commonProgress = Utils.AddChild<ProgressItem>(commonProgressNode.transform, progressItemPrefab);
        rareProgress = Utils.AddChild<ProgressItem>(rareProgressNode.transform, progressItemPrefab);

        commonProgress.onUpdateHandler += OnProgressUpdate;
        rareProgress.onUpdateHandler += OnProgressUpdate;
        commonMark.forceShowNumber = true;
        rareMark.forceShowNumber = true;

        pages.SetSortParam(false, PlayersEquipmentsVO.EquipmentSortKey.ESK_Star, PlayersEquipmentsVO.EquipmentSortKey.ESK_Level);

        topBar = Utils.AddChild<TopStatusBar>(this.transform, topBarPrefab);
        topBar.HideAll();

        // The result dialog stays hidden until ShowResult opens it.
        upgradeResultDialog.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Closes the result dialog and its screen mask, so leaving the screen does not leave the
        // mask up.
        upgradeResultDialog.gameObject.SetActive(false);
        MainContainer.ShowScreenMask(false);
    }

    public void SetContent(PlayersEquipmentsVO vo)
	{
        // Copying keeps the adds and removes done while dragging out of vo.equips.
        equipmentList = new List<EquipmentData>(vo.equips);
        topBar.ShowTitle(true, DataStr.getString("eq.main.title.enchant"));
        data = vo;
        fitTable.ClearSlots();
        StorageItem_Equipment item = fitTable.GetSlot(0) as StorageItem_Equipment;
        if ( item != null )
        {
            UIClicker[] clickers = item.gameObject.GetComponents<UIClicker>();
            if ( clickers != null )
            {
                foreach ( var i in clickers )
                {
                    // Removing before adding keeps one subscription per clicker when SetContent
                    // runs more than once.
                    i.singleClickHandler -= OnFitSlotSingleClicked;
                    i.singleClickHandler += OnFitSlotSingleClicked;
                }
            }
        }
        // Opens page 0; later refreshes pass the default -1.
        RefreshData(0);
    }

    void OnProgressUpdate(int value)
    {
        // Enabled if either bar uses at least one item: common 0 and rare 2 enables it, 0 and 0
        // disables it.
        upgradeBtn.isEnabled = (commonProgress.ItemUsed != 0 || rareProgress.ItemUsed != 0);
    }

    public void SetContent(EquipmentUpgradeVO vo)
    {
        // Overwrites the material counts with those in vo and reinitialises the bars and the
        // preview for the returned item.
        data.RawMaterialA = vo.commonMaterial;
        data.RawMaterialB = vo.rareMaterial;
        fitTable.GetSlot(0).SetContent(vo.equ);
        UpdateItemInfoUI(vo.equ);
    }

    /// <summary>
    /// 显示精炼结果
    /// </summary>
    /// <param name="vo">Vo.</param>
    public void ShowResult(EquipmentUpgradeVO vo)
    {
        upgradeResultDialog.gameObject.SetActive(true);
        upgradeResultDialog.SetContent(vo);
        MainContainer.ShowScreenMask(true);
    }

	/// <summary>
	/// An empty slot shows the material marks and hint, hides the upgrade panel and disables the
	/// button. A filled slot shows the upgrade panel instead.
	/// </summary>
	void RefreshData(int currentPage = -1)
	{
        pages.SetContent(equipmentList, currentPage);

        StorageItemVO fitItem = fitTable.GetSlot(0).data;

        upgradeNode.SetActive(fitItem != null);
        marksNode.SetActive(fitItem == null);
        labelHint.SetActive(fitItem == null);

        if ( fitItem == null )
        {
            upgradeBtn.isEnabled = false;
        }

        if ( fitItem == null )
        {
            // The marks show the player's current material counts; the numeric ids are passed to
            // the icons as they stand.
            commonMark.SetContentCustomly(1, 10080, data.RawMaterialA, true, true);
            rareMark.SetContentCustomly(1, 10081, data.RawMaterialB, true, true);
        }

        commonProgress.SetItemIcon(10080);

        rareProgress.SetItemIcon(10081);
    }

    bool IsItemFit(UIClicker item)
    {
        // An item fits while its bounds overlap the detector collider's bounds.
        return item.IsIntersects(fitTableDetector.bounds);
    }

    bool IsItemUnFit(UIClicker item)
    {
        // A fast drag counts as unfit even over the slot, so a quick flick returns the item to the
        // list.
        return pages.IsFastDragging(item) || !IsItemFit(item);
    }

	void ItemUnFitHandler(object sender, SimpleEventArgs args)
	{
        // The dragged item is the second element of args.data; it goes back into the list before
        // the pages refresh.
        List<object> list = args.data as List<object>;
        
		EquipmentData item = list[1] as EquipmentData;
        equipmentList.Add(item);
        RefreshData();
    }

    void UpdateItemInfoUI(EquipmentData item)
    {
        GDS_EquipmentLevelInfo info = GDSProxy.Instance.GetEquipmentLevelInfo(item.subtype, item.level);
        // Required amounts come from the item's current level record, and are 0 when no record
        // exists.
        commonProgress.InitContent(item.CommonProgress, info == null ? 0 : info.shardRequire, 0, data.RawMaterialA);
        rareProgress.InitContent(item.RareProgress, info == null ? 0 : info.gemRequire, 1, data.RawMaterialB);
        previewNode.SetContent(item);
    }

    void ItemFitHandler(object sender, SimpleEventArgs args)
	{
        List<object> list = args.data as List<object>;

        EquipmentData item = list[1] as EquipmentData;
        StorageItem slot = fitTable.GetSlot(0);
        if ( slot != null )
        {
            // A swap: the dragged item leaves the list and the previous occupant returns to it, so
            // each item is in one place only.
            equipmentList.Remove(item);
            if ( slot.data != null )
            {
                equipmentList.Add(slot.data as EquipmentData);
            }
            slot.SetContent(item);

            ApplicationFacade.Instance.SendNotification("fte_finish_draging");

        }
        // The bars and preview are filled even when no slot was found.
        UpdateItemInfoUI(item);

        RefreshData();
	}

    void OnUpgradeClicked()
    {
        // Nothing is sent when the slot is empty.
        EquipmentData item = fitTable.GetSlot(0).data as EquipmentData;
        if ( item != null )
        {
            EquipmentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("EquipmentProxy") as EquipmentProxy;
            // Sends the item's gid with the amounts chosen on the two bars.
            proxy.RequestUpgradeEquipment(item.gid, commonProgress.ItemUsed, rareProgress.ItemUsed);
        }
    }

    void OnFitSlotSingleClicked(object sender, EventArgs args)
    {
        StorageItem_Equipment item = (sender as UIClicker).gameObject.GetComponent<StorageItem_Equipment>();
        if ( item == null || item.data == null )
        {
            return;
        }
        // The highlight stays on while the preview is open; the callback passed to ShowPreview
        // turns it off.
        item.HighLight(-1);

        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(item.transform);
        // The preview is placed at the item's local position, offset by half its widget bounds.
        EquipmentPreview.ShowPreview(item.gameObject, item.data as EquipmentData, false, item.gameObject.transform.localPosition, bounds.size / 2, item.transform,
            delegate (GameObject go) {
                item.TurnOffHighLight();
            });
    }
}
