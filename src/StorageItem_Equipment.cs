/*
 * A storage slot for one reward, with extra widgets for equipment. CommonReward draws the icon.
 * EquipmentData also gets a class icon and a class-colored background, and the icon is grayed when
 * checkCanDragHandler rejects the item. Drags that are mostly vertical, with enableScroll set,
 * scroll the parent pages container instead of moving the item.
 */
using UnityEngine;

public class StorageItem_Equipment : StorageItem {
	

    public CommonReward equipment;
    /// <summary>
    /// 是否显示设置信息
    /// </summary>
    public bool bShowSetInfo;
    public UIDraggablePages DraggablePagesContainer;

    public OTA_UITexture otaBG;
    public OTA_UITexture classIcon;
    public UISprite classBG;
    public bool hasNumber = true;

    void Start() {
        if (DraggablePagesContainer == null) {
            // Falls back to the nearest UIDraggablePages ancestor when none was assigned.
            DraggablePagesContainer = NGUITools.FindInParents<UIDraggablePages>(gameObject);
        }
    }

    public override void OnDragging() {
        // An offset of (3, 10) scrolls the pages; (10, 3) drags the item.
        if (enableScroll && Mathf.Abs(mOffset.x) <= Mathf.Abs(mOffset.y)) {
            if (DraggablePagesContainer != null) {
                DraggablePagesContainer.OnDragging(mOffset);
            }
        } else {
            base.OnDragging();
        }
    }

    public override void OnDragOver() {
        // The container gets the drag end first, then the base class finishes the item drag.
        if (DraggablePagesContainer != null) {
            DraggablePagesContainer.OnDraggOver(mOffset);
        }
        base.OnDragOver();
    }

    void Awake() {
        equipment.SetContent(null);
        // CommonReward invokes this with a texture; it reapplies the gray state while data is set.
        equipment.SetTextureCallback = SetTextureCallback;
    }
    public override void SetIcon(StorageItemVO data) {
        this.data = data;

        // Clearing first keeps nothing from the previous reward on the icon.
        equipment.SetContent(null);
        equipment.SetContentCustomly(data, hasNumber, false,true);


        // Null or non-equipment data hides the class widgets.
        if ( data == null || !( data is EquipmentData) )
        {
            if ( classBG != null )
            {
                classBG.gameObject.SetActive(false);
            }
            if ( classIcon != null )
            {
                classIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            if ( classIcon != null )
            {
                classIcon.gameObject.SetActive(true);
                classIcon.SetMiscRes(ClassesMediator.GetBigClassSpriteName((data as EquipmentData).equipClass));
            }
            if ( classBG != null )
            {
                classBG.gameObject.SetActive(true);
                classBG.color = ClassesMediator.GetClassBGColor((data as EquipmentData).equipClass);
            }
        }

        if ( otaBG != null )
        {
            otaBG.SetMiscRes("equipment_bg");
        }
        // Gray only when a drag check exists and returns false; without one the icon is never
        // gray.
        equipment.ota_icon.SetGray(checkCanDragHandler != null && !checkCanDragHandler(this));
    }

    public void SetTextureCallback(Texture tex)
    {
        if (data != null)
        {
            equipment.ota_icon.SetGray(checkCanDragHandler != null && !checkCanDragHandler(this));
        }
    }

    protected override void SetDraggingIcons(StorageItem clone) {

        // The dragged clone shows the same icon while the original dims to 0.4 alpha;
        // SetDragOverIcon restores it to 1.
        clone.SetIcon((data as RewardBaseVO));
        equipment.icon.alpha = 0.4f;
    }

    protected override void SetDragOverIcon() {

        equipment.icon.alpha = 1f;
    }

    public override void SetContent(StorageItemVO vo, StorageItemVO oldVO = null) {
        if (vo != null) {
            // fixData runs before the data is stored and drawn.
            vo.fixData();
        }
        this.data = vo;
        SetIcon(vo);
        bSingleClick = true;
        bDoubleClick = true;
    }
}
