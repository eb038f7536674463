/*
 * A storage slot that shows its record as a Card. Awake reuses or creates the Card child, and
 * SetContent stores the record as data, renders it as a DeckItemVO and sets the border from
 * borderType. While dragging, the slot's own card fades to 0.4 alpha and the cursor copy shows the
 * same card; SetDragOverIcon restores full alpha. Both single and double clicks on a filled slot
 * send the card-browser notification.
 */
using UnityEngine;

public class StorageItem_Card : StorageItem {

    private Card card = null;
    public Card cardPrefab;
    private UILabel label;

    public Card Card
    {
        get { return card; }
    }

	void Awake ()
    {
        // A Card already under the slot is reused. Otherwise one is created from cardPrefab at z
        // -1 with unit scale.
        card = GetComponentInChildren<Card>();
        if (card == null)
        {
            card = Instantiate(cardPrefab) as Card;
            card.transform.parent = transform;
            card.transform.localPosition = new Vector3(0, 0, -1);
            card.transform.localScale = new Vector3(1, 1, 1);
        }
        
        // Any size other than 105x157 loads from the SWAP asset pool.
        if (card.mSize != Card.CardSizeT.SIZE_105_157)
        {
            card.AssetPoolId = AssetPoolId.SWAP;
        }
	}

    public override void SetIcon(StorageItemVO data)
    {
        border.spriteName = BorderSpriteName.normal1;
        if (border != null && data != null)
        {
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(data.borderType);
        }

        card.gameObject.SetActive(data!=null);
        card.SetAlpha(1f);
        // This reads storage.showItemSellPrice, so storage must already be set.
        card.SetContent(data as DeckItemVO, null, false,storage.showItemSellPrice);
    }

    public override void OnDbClick()
    {
        if (data != null && bDoubleClick)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
        }
    }

    protected override void OnClick()
    {
        // Both click kinds depend on bDoubleClick, which SetContent turns on.
        if (data != null && bDoubleClick)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
        }
    }

    #region DragHandler

    protected override void SetDraggingIcons(StorageItem clone)
    {
        if (card == null)
        {
            return;
        }
        card.SetAlpha(0.4f);
        (clone as StorageItem_Card).card.SetContent(this.data as DeckItemVO, null, false, false);						
    }

    protected override void SetDragOverIcon()
    {
        if (card != null)
        {
            card.SetAlpha(1f);
        }
    }
    #endregion

    public override void SetContent(StorageItemVO vo, StorageItemVO oldVO = null)
    {
        data = vo;
        if (card != null)
        {
            if (vo != null)
            {
                card.gameObject.SetActive(true);
            }
            // When no table is set, the sell price is off. The card is activated before drawing
            // and hidden afterwards when vo is null.
            card.SetContent(vo as DeckItemVO, oldVO as DeckItemVO,true,storage!=null?storage.showItemSellPrice:false);
            card.SetAlpha(1f);
            card.gameObject.SetActive(vo != null);
            if (vo != null)
            {
                if (border != null)
                {
                    border.spriteName = BorderSpriteName.getSpriteByBorderType1(vo.borderType);
                }
            }
            else
            {
                if (border != null)
                {
                    border.spriteName = BorderSpriteName.normal1;
                }
            }
        }
        // Both click flags are turned back on by every content change, including clearing.
        bSingleClick = true;
        bDoubleClick = true;
    }

    public bool IsEmpty() 
    { 
        return data == null;
    }
}
