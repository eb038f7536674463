/*
 * Equipment fitting screen: unfitted items sit in a paged list (data) and fitted ones in a
 * four-slot table indexed by equipment part. Dragging from the pages onto the table detector calls
 * ItemFitHandler, and dragging a fitted item off calls ItemUnFitHandler. Each handler moves the
 * item between data and the table, updates the proxy's fitted state, and calls RefreshData, which
 * redraws the pages, restores empty-slot icons and sums the suppress and resist totals. SetContent
 * rebuilds all of this from a PlayersEquipmentsVO and wires the buttons, so it relies on Awake
 * having created the pages and the top bar.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using PrivetorLab.Core;
using PrideRo;

public class EquipmentFitView : MonoBehaviour
{
    public EquipmentPage pagePrefab;
    public EquipmentPage pages;
    public GameObject pageNode;               // where the page should be put at

    public StorageTable fitTable;
    public Collider fitTableDetector;

    /// <summary>
    /// Holds the items that are not in the fit table; this is the list the pages display.
    /// </summary>
    public List<EquipmentData> data;
    /// <summary>
    /// Holds fitted items by part index, sized four in Awake to match the four table slots.
    /// </summary>
    public EquipmentData[] fitData;

    public GameObject previewNode;
    public JumpingNumber previewRestriction;
    public JumpingNumber previewResistance;

    public JumpingNumber torchRestriction;
    public JumpingNumber torchResistance;

    // common
    public EXT_UITexture setBG;
    public OTA_UITexture classIcon;
    public TopStatusBar topBarPrefab;
    public GameObject mSacrifyBtn;
    public GameObject mCleanUpBtn;
    public EquipmentTorches mEquipmentTorches;

    public GameObject mEquipAttrIcon;
    public GameObject mSacrifyAttrIcon;

    private TopStatusBar topBar;

    /// <summary>
    /// Gives the empty-slot placeholder icons in slot order: index 0 is drawn on slot 0, and so on.
    /// </summary>
    private string[] texturePath = new string[]
    {
        "Equipment/equipment_icon_helmet",
        "Equipment/equipment_icon_weapon",
        "Equipment/equipment_icon_boot",
        "Equipment/equipment_icon_ring"
    };

    void Awake()
    {
        previewRestriction.HasPlusSymbol = true;
        previewResistance.HasPlusSymbol = true;

        torchResistance.HasPlusSymbol = true;
        torchRestriction.HasPlusSymbol = true;

        // Creates the pages once. Drop detection asks IsItemFit, a drop calls ItemFitHandler, and
        // IsItemCanDrag filters which items may be dragged.
        pages = Utils.AddChild<EquipmentPage>(pageNode.transform, pagePrefab, false);
        pages.DragOutDetectHandler += IsItemFit;
        pages.DragOutHandler += ItemFitHandler;
        pages.CheckCanDragHandler += this.IsItemCanDrag;

        // Covers the reverse direction: a fitted item counts as removed when IsItemUnFit holds,
        // and ItemUnFitHandler puts it back into data.
        fitTable.DragOutDetectHandler += IsItemUnFit;
        fitTable.DragOutHandler += ItemUnFitHandler;

        fitData = new EquipmentData[4];

        data = new List<EquipmentData>();

        pages.SetSortParam(false, 
            new PlayersEquipmentsVO.EquipmentSortKey[] { 
                PlayersEquipmentsVO.EquipmentSortKey.ESK_Star, 
                PlayersEquipmentsVO.EquipmentSortKey.ESK_Level});

        topBar = Utils.AddChild<TopStatusBar>(transform, topBarPrefab, false);

        topBar.HideAll();
    }

    void OnDisable()
    {

    }

    void ClearData()
    {
        // Empties both model lists and the table before SetContent refills them, so repeated calls
        // do not duplicate items.
        for (int i = 0; i < fitData.Length; ++i)
        {
            fitData[i] = null;
        }

        data.Clear();

        fitTable.ClearSlots();

        previewRestriction.SetInstantly("+0", 0);
        previewResistance.SetInstantly("+0", 0);
    }

    public void SetContent(PlayersEquipmentsVO vo)
    {
        ClearData();

        topBar.ShowTitle(true, DataStr.getString("eq.main.title.equipment"));

        foreach (EquipmentData equip in vo.equips)
        {
            // Fitted items go straight into their slot. FitItem also writes them to the proxy and
            // sends FTE_FINISH_DRAGING, just as a drag would.
            if (equip.IsFitted(vo.PlayerClass))
            {
                FitItem(equip);
            }
            else
            {
                data.Add(equip);
            }
        }

        // Rebuilds the pages at page 0; refreshes after a drag use the default of -1.
        RefreshData(0);

        for (int i = 0; i < 4; ++i)
        {
            StorageItem_Equipment slot = fitTable.GetSlot(i) as StorageItem_Equipment;

            if (slot == null) continue;

            UIClicker[] clickers = slot.gameObject.GetComponents<UIClicker>();

            if (clickers != null)
            {
                foreach (var clicker in clickers)
                {
                    // Removing the handler before adding it keeps exactly one subscription per
                    // clicker, even when SetContent is called repeatedly.
                    clicker.singleClickHandler -= OnSingleClicked;
                    clicker.singleClickHandler += OnSingleClicked;
                }
            }
        }

        topBar.GoHomeTrigger.onClick = OnGoHome;


        mEquipmentTorches.SetTorches(vo.classAttr.torch);
        // Resets the displays before number is set, so the shown values start from zero rather
        // than from the previous content.
        torchResistance.SetInstantly("+0", 0);
        torchRestriction.SetInstantly("+0", 0);
        torchResistance.number = vo.classAttr.resist;
        torchRestriction.number = vo.classAttr.suppress;

        UIEventListener.Get(mSacrifyBtn).onClick = OnClickSacrifyBtn;
        UIEventListener.Get(mCleanUpBtn).onClick = OnClickCleanUpBtn;
        UIEventListener.Get(mEquipAttrIcon).onClick = OnClickEquipAttriIcon;
        UIEventListener.Get(mSacrifyAttrIcon).onClick = OnClickSacrifyIcon;
    }

    private void OnClickSacrifyBtn(GameObject sender)
    {
        ApplicationFacade.Instance.SendNotification(NotiConst.MODULE_EQUIPMENT_SACRIFY);
    }

    private void OnClickCleanUpBtn(GameObject sender)
    {
        ApplicationFacade.Instance.SendNotification(NotiConst.MODULE_EQUPMENT_CLEANUP_SHOW);
    }

    private void OnClickEquipAttriIcon(GameObject sender)
    {
        Bounds ttsBounds = NGUIMath.CalculateRelativeWidgetBounds(sender.transform);
        // Anchors the tip at the icon's local position, with half of its widget bounds as the
        // extent; the close callback does nothing.
        EquipmentSacrifyTips.ShowPreview(sender, DataStr.getString("eq.notice.equipAttribute"), sender.transform.localPosition, ttsBounds.size / 2, sender.transform, (go) =>
        {
            return;
        });
    }

    private void OnClickSacrifyIcon(GameObject sender)
    {
        Bounds ttsBounds = NGUIMath.CalculateRelativeWidgetBounds(sender.transform);
        EquipmentSacrifyTips.ShowPreview(sender, DataStr.getString("eq.notice.sacrificeAttribute"), sender.transform.localPosition, ttsBounds.size / 2, sender.transform, (go) =>
        {
            return;
        });
    }

    private void OnGoHome(GameObject go)
    {
        ApplicationFacade.Instance.SendNotification(GameModule.NOTI_SIDEBAR_CLICK, ModuleID.HOME_FROM_EQUIPMENT_FIT);
    }

    private void OnSingleClicked(object sender, EventArgs args)
    {
        // Clicks on empty slots are ignored. A filled slot stays highlighted until the preview's
        // close callback turns the highlight off.
        var slot = (sender as UIClicker).gameObject.GetComponent<StorageItem_Equipment>();

        if (slot == null || slot.data == null) return;

        slot.HighLight();

        Bounds ttsBounds = NGUIMath.CalculateRelativeWidgetBounds(slot.transform);

        EquipmentPreview.ShowPreview(slot.gameObject, slot.data as EquipmentData, true, slot.gameObject.transform.localPosition, ttsBounds.size / 2, slot.transform,
            (go) =>
            {
                slot.TurnOffHighLight();
            });
    }

    public bool FitItem(EquipmentData item)
    {
        // Chooses the slot by the item's part, so each part has one slot; for example, an item
        // with part 2 goes to slot 2 and to fitData[2].
        StorageItem equipment = fitTable.GetSlot((int)item.part);

        if (equipment != null)
        {
            // An item already in that slot is swapped out: it returns to data and is marked
            // unfitted before the new item takes its place.
            if (equipment.data != null)
            {
                data.Add(equipment.data as EquipmentData);
                (equipment.data as EquipmentData).SetFit(false);
            }

            equipment.SetContent(item, null);

            EquipmentProxy eP = ApplicationFacade.Instance.RetrieveProxy(EquipmentProxy.NAME) as EquipmentProxy;
            eP.PlayersEquipments.SetFittedEquipment(item);

            item.SetFit(true);

            fitData[(int)item.part] = item;

            // Tells the tutorial flow that a fit finished; this is sent for fits made in
            // SetContent too, not only for drags.
            ApplicationFacade.Instance.SendNotification(NotiConst.FTE_FINISH_DRAGING);

            return true;
        }

        // When there is no slot for that part, nothing changes and the caller keeps the item in
        // data.
        return false;
    }
    private void RefreshData(int currentPage = -1)
    {
        pages.SetContent(data, currentPage);

        for (int i = 0; i < 4; ++i)
        {
            StorageItem_Equipment slot = fitTable.GetSlot(i) as StorageItem_Equipment;

            if ((slot != null) && (slot.equipment != null))
            {
                // Only empty slots get the part placeholder icon; filled slots are left to show
                // their own content.
                if (slot.data == null)
                {
                    slot.equipment.icon.gameObject.SetActive(true);
                    slot.equipment.icon.setTexturePath(texturePath[i]);
                }
            }
        }

        UpdateFitData();

    }

    bool IsItemCanDrag(StorageItem item)
    {
        StorageItem_Equipment eq_item = item as StorageItem_Equipment;

        if (eq_item == null) return false;

        EquipmentData data = eq_item.data as EquipmentData;

        return IsItemCanDrag(data);
    }

    bool IsItemCanDrag(EquipmentData equipVO)
    {
        return equipVO != null && equipVO.belongsToCurrentClass;
    }

    bool IsItemFit(UIClicker item)
    {
        return item.IsIntersects(fitTableDetector.bounds);
    }

    bool IsItemUnFit(UIClicker item)
    {
        // Counts as unfit only for a filled slot that was either fast-dragged by the pages or
        // dropped outside the fit-table detector.
        return item != null
            && ((item as StorageItem).data != null)
            && (pages.IsFastDragging(item) || !IsItemFit(item));
    }

    void ItemUnFitHandler(object sender, SimpleEventArgs args)
    {
        List<object> items = args.data as List<object>;
        // Takes the dragged item from the second element of the event's list; the handler depends
        // on that layout.
        EquipmentData data = items[1] as EquipmentData;

        this.data.Add(data);

        data.SetFit(false);

        EquipmentProxy eP = ApplicationFacade.Instance.RetrieveProxy(EquipmentProxy.NAME) as EquipmentProxy;
        // Passing false marks the item as unfitted in the player's equipment record held by the
        // proxy.
        eP.PlayersEquipments.SetFittedEquipment(data, false);

        RefreshData();
    }

    void UpdateFitData()
    {
        int totalSupress = 0;
        int totalResist = 0;

        for (int i = 0; i < 4; ++i)
        {
            StorageItem_Equipment slot = fitTable.GetSlot(i) as StorageItem_Equipment;

            if (slot == null || slot.data == null) continue;

            EquipmentData sData = slot.data as EquipmentData;

            // Takes the totals from the level table by subtype and level; for example, two fitted
            // items with suppress 5 and 8 give previewRestriction 13. Items without a level entry
            // add nothing.
            var levelInfo = GDSProxy.Instance.GetEquipmentLevelInfo(sData.subtype, sData.level);

            if (levelInfo != null)
            {
                totalSupress += levelInfo.suppress;
                totalResist += levelInfo.resist;
            }

        }

        previewRestriction.number = totalSupress;
        previewResistance.number = totalResist;
    }

    void ItemFitHandler(object sender, SimpleEventArgs args)
    {
        List<object> items = args.data as List<object>;
        EquipmentData data = items[1] as EquipmentData;

        // Items of another class are refused with a confirm-only notice and stay in data. The
        // refresh still runs, so the dragged item is redrawn in the pages.
        if (!IsItemCanDrag(data))
        {

            ConfirmationVO vo = new ConfirmationVO(DataStr.getString("eq.notice.classError"), null, ConfirmationVO.BTN_LAYOUT.CONFIRM_ONLY);
            

            ApplicationFacade.Instance.SendNotification(NotiConst.SHOW_CONFIRMATION, vo);
        }
        else if (FitItem(data))
        {
            // Removes the item from data only when a slot accepted it; FitItem has already put any
            // displaced item into data.
            this.data.Remove(data);
        }

        RefreshData();
    }
}
