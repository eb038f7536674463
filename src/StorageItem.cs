/*
 * One slot in a StorageTable grid, holding a StorageItemVO; subclasses draw it through SetContent
 * and SetIcon. DragIn, DragOut, ReplaceData and SwitchStorageItem change the slot's data and
 * report to the owning table through OnDragIn, OnDragOut or OnSwitched, so storage must be set
 * before they run. Dragging is driven by UIClicker callbacks. OnDragging builds a physics copy of
 * the slot and puts it on the cursor. OnTriggerEnter and OnTriggerExit mark this slot as an add or
 * replace target with the winker highlight. OnDragOver then swaps with the marked replace slot or
 * removes the item.
 */
using UnityEngine;
using System;

public class StorageItem : UIClicker {

    public UISlicedSprite winker;
    public StorageItemVO data;
    public UISlicedSprite border;
    public StorageTable storage;
    public bool enableDrag = true;
    public bool isAddSelected = false;
    public bool isReplaceSelected = false;
    public bool enableScroll = false;
    /// <summary>
    /// Set by DragIn. When present, DragOut reports it to the table instead of the current data,
    /// then clears it.
    /// </summary>
    private StorageItemVO backupData = null;
    public System.Action<GameObject> onStartDragEventHandler = null;
    public System.Action<GameObject> onFinishDragEventHandler = null;

    /// <summary>
    /// Consulted at drag start, and only while bCheckCanDrag is true.
    /// </summary>
    public delegate bool CheckCanDragHandler(StorageItem item);
    public CheckCanDragHandler checkCanDragHandler = null;
    public bool bCheckCanDrag = false;

    /// <summary>
    /// bDragging makes the drag setup run once per drag. bDragStarted records whether the drag
    /// really began, so OnDragOver skips swapping or removing after a vetoed drag.
    /// </summary>
    private bool bDragging = false;
    private bool bDragStarted = false;
    void OnEnable()
    {
        TurnOffHighLight();
    }

    public virtual void SetIcon(StorageItemVO data) 
    {
        border.spriteName = BorderSpriteName.normal1;
        if (border != null && data!=null)
        {
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(data.borderType); 
        }
    }

    /// <summary>
    /// Sets each item's icon from the other's data. SwitchStorageItem runs this before SwitchData,
    /// which then makes the data match the icons.
    /// </summary>
    private void SwitchIcon(StorageItem other)//switch card border with other item
	{
		border.spriteName = BorderSpriteName.normal1;
		if (border != null && other != null && other.data != null)
		{
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(other.data.borderType);				
		}
		SetIcon(other.data);
		other.SetIcon(this.data);
    }

    private void SwitchData(StorageItem other) {//switch card with other item 
		StorageItemVO tempData = other.data;
		other.data = data;
		data = tempData;
	}

    protected virtual void OnClick()
    {
        base.OnSingleClick();
    }

    /// <summary>
    /// True when this item, moved by mOffset, is under 64 local units from other on both axes. For
    /// example, a horizontal gap of 70 returns false.
    /// </summary>
    private bool IsOverlap(StorageItem other) 
    {
        float x = transform.localPosition.x + this.mOffset.x - other.transform.localPosition.x;
        float y = transform.localPosition.y + this.mOffset.y - other.transform.localPosition.y;
        return (Mathf.Abs(x)<64&&Mathf.Abs(y)<64);
    }

    /// <summary>
    /// A gid of -1 lights the slot unconditionally. Otherwise the slot lights only if its data has
    /// that gid; a mismatch leaves the current state alone.
    /// </summary>
    public void HighLight(int gid= -1)
    {
        if (winker != null)
        {
            if (gid == -1)
            {
                winker.gameObject.SetActive(true);
                winker.enabled = true;
            }
            else if (data != null && data.gid == gid)
            {
                winker.gameObject.SetActive(true);
                winker.enabled = true;
            }
        }
    }

    public void TurnOffHighLight()
    {
        if (winker != null)
        {
            winker.enabled = false;
            winker.gameObject.SetActive(false);
        }
    }

    public virtual void SetContent(StorageItemVO vo, StorageItemVO oldVO = null) 
    {
    }

    /// <summary>
    /// When the player removes an item, the table's DragOutDetectHandler can veto it. Otherwise the
    /// slot is emptied and the table is told which record left.
    /// </summary>
    public void DragOut(bool bByPlayerAction=false) 
    {        
        // Captured before SetContent(null), which in StorageItem_Card sets data to null.
        StorageItemVO desVO = data;
        if (bByPlayerAction && storage.DragOutDetectHandler != null && !storage.DragOutDetectHandler(this))
        {
            return; //don't remove this card if it's not allowed to remove from deck
        }
        SoundHelper.PlaySFX("UI/Card/Place",1);
        SetContent(null);
        if (backupData != null)
        {
            desVO = backupData;
        }
        storage.OnDragOut(this, desVO);
        backupData = null;
    }

    //put old slot item to slot with backup slot data
    public void DragIn(StorageItemVO vo, StorageItemVO backupItem = null) 
    {
        // Emptying an occupied slot first lets the table get the removal before the addition.
        if (data != null)//will happened due to click speed
        {
            DragOut();
        }
        // Assigned after DragOut, because DragOut clears backupData.
        backupData = backupItem;
        this.gameObject.SetActive(true);
        SetContent(vo);
        storage.OnDragIn(this, vo);
        SoundHelper.PlaySFX("UI/Card/Place",1);
    }


    /// <summary>
    /// Like DragIn, but it neither empties the slot first nor keeps a backup record.
    /// </summary>
    public void ReplaceData(StorageItemVO vo)
    {
        this.gameObject.SetActive(true);
        SetContent(vo);
        storage.OnDragIn(this, vo);
        SoundHelper.PlaySFX("UI/Card/Place",1);
    }
	
	/// <summary>
	/// The table is not notified here; StorageTable.ClearSlots resets its own content and fires the
	/// change afterwards.
	/// </summary>
	public void Clear()
    {
		if (border!=null) 
        {
			border.spriteName = BorderSpriteName.normal1;
		}
        SetContent(null);
        backupData = null;
	}

	/// <summary>
	/// The order matters: icons are updated from the pre-swap data, the data is swapped, then the
	/// table is notified once.
	/// </summary>
	public void SwitchStorageItem(StorageItem other) 
    {
		SoundHelper.PlaySFX("UI/Card/Place",1);
		SwitchIcon(other);
		SwitchData(other);
		storage.OnSwitched(this, other);
	}

    private void OnChanged()
    {
        if (storage != null)
        {
            storage.OnItemChanged();
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // The table can switch off trigger-based target marking through checkItemCollider.
        if (!storage.checkItemCollider)
        {
            return;
        }
        // A collider carrying UICardPageItem marks this slot as an add target; any other collider
        // marks it as a replace target.
        if (collision.GetComponent<UICardPageItem>() != null)
        {
            SetAddSelectedState(true);
        }
        else
        {
            SetReplaceSelectedState(true);
        }
    }

    void OnTriggerExit(Collider collision)
    {
        if (!storage.checkItemCollider)
        {
            return;
        }
        if (collision.GetComponent<UICardPageItem>() != null)
        {
            SetAddSelectedState(false);
        }
        else
        {
            SetReplaceSelectedState(false);
        }
    }

    /// <summary>
    /// The replace flag changes only when a winker exists, so a slot without one is never picked by
    /// GetReplaceSlot.
    /// </summary>
    public void SetReplaceSelectedState(bool Selected)
    {
        if (winker != null)
        {
            winker.gameObject.SetActive(Selected);
            winker.enabled = Selected;
            this.isReplaceSelected = Selected;
        }
    }

    public void SetAddSelectedState(bool Selected)
    {
        if (Selected)
        {
            if (winker != null)
            {
                if (FTEMediator.bIsInFTEScreen)//should check if the card is null. As the FTE, it only allows to add a new to a empty slot and disallow to replace.
                {
                    if (this.data == null)
                    {
                        this.isAddSelected = Selected;                        
                        winker.enabled = true;
                        winker.gameObject.SetActive(true);
                    }
                    else
                    {
                        // In that mode an occupied slot is explicitly unmarked and its highlight
                        // is turned off.
                        this.isAddSelected = false;
                        TurnOffHighLight();
                    }
                }
                else
                {
                    this.isAddSelected = Selected;                    
                    winker.enabled = true;
                    winker.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            TurnOffHighLight();
            this.isAddSelected = Selected;            
        }
    }


    protected virtual void SetDraggingIcons(StorageItem cloneItem)
    {

    }

    /// <summary>
    /// Called on every drag update; the setup block runs only on the first update while enableDrag
    /// is true.
    /// </summary>
    public override void OnDragging()
    {
        base.OnDragging();
        if (bDragging == false && enableDrag == true)
        {
            bDragging = true;
            bDragStarted = false;
            // A vetoed drag leaves bDragging true and bDragStarted false until OnDragOver resets
            // them.
            if (bCheckCanDrag && checkCanDragHandler != null && !checkCanDragHandler(this))
            {
                return;
            }
            // With enableScroll, a drag that is mostly vertical is left to scrolling. For example,
            // an offset of (5, 20) returns here.
            if (enableScroll && Mathf.Abs(mOffset.x) <= Mathf.Abs(mOffset.y))
            {
                return;
            }
            bDragStarted = true;
            if (data != null)
            {
                //build the ghost image 
                StorageItem storage = Instantiate(this) as StorageItem;
                // The copy gets a solid 1x1x5 box pushed to z 176 and a gravity rigidbody with
                // huge drag. Unity reports trigger contacts only when a rigidbody is involved, so
                // this lets slot triggers detect the copy as it follows the cursor.
                storage.enabled = false;
                storage.collider.isTrigger = false;
                Vector3 center = (storage.collider as BoxCollider).center;
                center.z = 176f;
                (storage.collider as BoxCollider).center = center;
                Vector3 size = (storage.collider as BoxCollider).size;
                size.x = 1f;
                size.y = 1f;
                size.z = 5f;
                (storage.collider as BoxCollider).size = size;
                Rigidbody rigid = storage.gameObject.AddComponent<Rigidbody>();
                rigid.drag = 1000000;
                rigid.isKinematic = false;
                rigid.useGravity = true;
                KbUICursor.SetCursor(storage.gameObject);
                if (this.storage != null && this.storage.DraggingHandler != null)
                {
                    this.storage.DraggingHandler(this);
                }
                storage.checkCanDragHandler = checkCanDragHandler;
                SetDraggingIcons(storage);

                // This destroys only the copied StorageItem component; its GameObject stays on the
                // cursor until KbUICursor.ClearCursor.
                DestroyImmediate(storage);
            }
            if (onStartDragEventHandler != null)
            {
                onStartDragEventHandler(this.gameObject);
            }
        }
    }

    protected virtual void SetDragOverIcon()
    {
    }

    public override void OnDragOver()
    {
        base.OnDragOver();
        if (enableDrag == false)
        { 
            return;
        }
        // These are reset, and the cursor cleared, even for a vetoed drag, so the next drag can
        // start.
        bDragging = false;
        KbUICursor.ClearCursor();
        if (!bDragStarted)
        {
            return;
        }
        bDragStarted = false;
        if (border != null)
        {
            border.spriteName = BorderSpriteName.normal1;
        }
        //check if any slot is selected
        StorageItem selectedSlot = this.storage.GetReplaceSlot();
        // The replace slot comes from trigger marks. With none marked, the item is removed as a
        // player action, which DragOutDetectHandler may veto.
        if (selectedSlot!=null)  
        {
            SwitchStorageItem(selectedSlot);
        }
        else
        {
            DragOut(true);
        }
        SetDragOverIcon();
        // Replace marks are cleared on all slots after every drop.
        this.storage.ResetReplaceSlotState();
        if (onFinishDragEventHandler != null)
        {
            onFinishDragEventHandler(this.gameObject);
        }
    }

}
