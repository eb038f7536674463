/*
 * Runs the deck-editing screen, where cards move between a card picker and a storage deck. Awake
 * creates the top info, the combo dialog and the picker under this object, then reuses the
 * picker's deck tip. Dropping a picker card into storage removes it from the picker, but only when
 * it is not a duplicate and a slot is free. Dragging a card out of storage adds it back to the
 * picker. A single TweenPosition plays forward to open and backward to close. OnAniEnd reads
 * bClosing to either raise editEndHandler or load the proxy's cards into the picker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeckEditPanelView : MonoBehaviour
{   
    TweenPosition aniPos;
    public DeckTopInfo topInfoPrefab;
    DeckTopInfo topInfo;

    public SkillDialog squadComboDlgPrefab;
    SkillDialog squadComboDlg;

    public SquadEditor editor;

    public CardPicker picker;
    public CardPicker cardPickerPrefab;

    public StorageDeck storage;
    
    public DeckTip deckTip;

    public GameObject go_shine;
    
    public event EventHandler<SimpleEventArgs> editEndHandler;

    bool bClosing = false;

    void Awake()
    {
        aniPos = GetComponent<TweenPosition>();

        topInfo = Instantiate(topInfoPrefab) as DeckTopInfo;
        topInfo.transform.parent = transform;
        topInfo.transform.localPosition = new Vector3(0, 0, -1);
        topInfo.transform.localScale = new Vector3(1, 1, 1);

        squadComboDlg = Instantiate(squadComboDlgPrefab) as SkillDialog;
        squadComboDlg.transform.parent = transform;

        picker = Instantiate(cardPickerPrefab) as CardPicker;
        picker.transform.parent = transform;
        picker.transform.localScale = new Vector3(1, 1, 1);
        picker.GetComponent<ScreenAdapter>().isOffsetRelative = false;
        picker.GetComponent<ScreenAdapter>().ReAdjust();

        // This replaces any deckTip assigned in the inspector with the picker's own tip.
        this.deckTip = this.picker.deckTip;
    }

	void Start () 
    {
        BindEvents();
        topInfo.SetContent();
	}

    void OnEnable()
    {
        // The combo dialog is hidden each time the panel is enabled, and only ShowCombo makes it
        // visible again.
        squadComboDlg.gameObject.SetActive(false);
    }

    void OnDisable()
    {
    }

    public void GetOut()
    {
        aniPos.ResetToBegin();
        aniPos.Play(true);
        // Clearing bClosing here means the OnAniEnd that follows opening loads cards instead of
        // ending the edit.
        bClosing = false;
    }

    void BindEvents()
    {
        picker.singleClickHandler += ClickToShowCard;
        picker.dragDropHandler += OnCardListItemDragDrop;
        picker.dragStartHandler += OnCardListItemDragStart;
        storage.DragOutHandler += DelCardFromStorage;
    }

    public void OnAniEnd()
    {
        if (bClosing)
        {
            if (editEndHandler != null)
                editEndHandler(this, null);
            return;
        }

        picker.UpdateCardList(GetProxy().GetCardInList());
        // The cards are sorted by star and then by level, with the flag true for both keys.
        picker.ReSort("star", true, "level", true);
    }   
    
    public void OnClickGoBack()
    {
        // The picker is emptied before the closing animation, and bClosing makes the next OnAniEnd
        // raise editEndHandler.
        picker.Clear();
        bClosing = true;
        aniPos.Play(false);
    }

    public void SwitchSquad()
    {
        editor.SwitchSquad();
    }

    public void ShowCombo(ComboItemVO vo)
    {
        squadComboDlg.gameObject.SetActive(true);
        squadComboDlg.SetContent(vo);
    }

    public void SetEditor(int index)
    {
        editor.SetContent(index);
    }

    public void UpdateTop()
    {
        topInfo.SetContent();

        // The check runs after the top info is refreshed, and nightmare quests use their own tip
        // key.
        if (topInfo.IsCostExceed())
        {
            ApplicationFacade.Instance.SendNotification("fte_command_msg", "deckCostExceed");
            string tipKey = PlayerPrefsProxy.IsNightmareQuest ? "deck.editTip.nbpexceed" : "deck.editTip.exceed";
            deckTip.ShowTip(DataStr.getString(tipKey));
        }
    }

    public void OnCardListItemDragStart(object sender, SimpleEventArgs args)
    {
        // The shine appears only when storage has an empty slot; every drop hides it again.
        if (storage.GetEmptySlot() != null)
        {
            go_shine.gameObject.SetActive(true);
        }
    }

    public void OnCardListItemDragDrop(object sender, SimpleEventArgs args)
    {
        go_shine.gameObject.SetActive(false);

        // The drop data is a list with the dragged CardListItem at index 0.
        List<object> passingObjs = args.data as List<object>;

        CardListItem cardItem = passingObjs[0] as CardListItem;

        // Duplicates are rejected before any slot is tried, so the "full" tip appears only for new
        // cards.
        if (storage.IsDuplicated(cardItem.data))
        {
            this.deckTip.ShowTip(DataStr.getString("deck.editTip.duplicated"));
            return;
        }
        
        if (storage.PutIntoEmptySlot(cardItem.data) != null)
        {
            picker.DelCard(cardItem);
            ApplicationFacade.Instance.SendNotification("fte_finish_draging");
        }
        else
        {
            this.deckTip.ShowTip(DataStr.getString("deck.editTip.full"));
        }
    }

    public void ClickToShowCard(object sender, SimpleEventArgs args)
    {
        CardListItem itemView = args.data as CardListItem;
        ApplicationFacade.Instance.SendNotification("showCardBrowser", itemView.data);
    }

    public void DelCardFromStorage(object sender, SimpleEventArgs args)
    {
        List<object> passingObjs = args.data as List<object>;

        // Storage drag-outs carry the DeckItemVO at index 1 of the list.
        DeckItemVO cardVO = passingObjs[1] as DeckItemVO;

        picker.AddCard(cardVO);
        ApplicationFacade.Instance.SendNotification("fte_finish_draging");
    }

    DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }
}
