/*
 * Sell screen built from a card picker and a storage area. Dragging a list card onto an empty slot
 * moves it into storage and reports it, and dragging a card out of storage returns it to the
 * picker. Every storage change recomputes the gold total and the deck count, then asks the handler
 * to refresh. The picker and deck status are created in Awake and wired up in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using CardDictItemVO = DeckItemVO;
using PrivetorLab.Core;

[AddComponentMenu("CardGame/Evolve/EvolveSellView")]
public class EvolveSellView : MonoBehaviour {
	public IActionHandler actionHandler;
	
	public CardPicker cardPicker;
	public CardPicker cardPickerPrefab;
	
	public GameObject go_deckStatusRoot;
	public DeckStatus deckStatusPrefab;
	
	private DeckStatus deckStatus;
	
	public StorageTable storage;
	
	public UILabel lb_cost;
	public UILabel l_gold;

	public GameObject go_highlight_frame;
	
	
	void Awake(){
		// Parented to this view with unit scale; the position is left as instantiated.
		cardPicker = UnityEngine.Object.Instantiate(cardPickerPrefab) as CardPicker;
		cardPicker.transform.parent = this.transform;
		cardPicker.transform.localScale = new Vector3(1, 1, 1);
		
		deckStatus = UnityEngine.Object.Instantiate(deckStatusPrefab) as DeckStatus;
		deckStatus.transform.parent = go_deckStatusRoot.transform;
		deckStatus.transform.localScale = Vector3.one;
		deckStatus.transform.localPosition = Vector3.zero;
	}
	
	void Start () {
		// Handlers are attached in Start, after Awake has created the picker.
		cardPicker.dragStartHandler += new System.EventHandler<SimpleEventArgs>(OnCardListItemDragStart);
		cardPicker.dragDropHandler += new System.EventHandler<SimpleEventArgs>(OnCardListItemDragOut);
		
		storage.DragOutHandler += new System.EventHandler<SimpleEventArgs>(OnStorageItemDragout);		
		storage.StorageUpdateHandler += new System.EventHandler<SimpleEventArgs>(OnStorageUpdate);
	}

	public void ResetData()
	{
		storage.ClearSlots();
	}
	
	public void setData(PlayerInfo info)
	{
		l_gold.text = info.gold.ToString();
		deckStatus.UpdateCardNum();
	}
	
	public void setCardList(List<CardDictItemVO> cardList)
	{
		cardPicker.UpdateCardList(cardList);
		// The list is re-sorted right after each update.
		cardPicker.ReSort("star", false, "get", true);
	}
	
	// storage itemt dragout back 
	public void OnStorageItemDragout(object sender, SimpleEventArgs args) {
		List<object> dataArr = args.data as List<object>;
		// The payload's second element is the card, and anything else is ignored.
		var deckitem = dataArr[1] as DeckItemVO;
		if (deckitem != null) {
			cardPicker.AddCard(deckitem, true);
		}
	}
	
	// listitem dragout start
	public void OnCardListItemDragStart(object sender, SimpleEventArgs args) {
		// The highlight appears only when a free slot exists to drop into.
		if (storage.GetEmptySlot() != null) {
			go_highlight_frame.gameObject.SetActive(true);
		}
	}

	// listitem dragout end. 
	public void OnCardListItemDragOut(object sender, SimpleEventArgs args) {
		// The highlight is hidden on every drop, whether or not a slot was free.
		go_highlight_frame.gameObject.SetActive(false);
		
		StorageItem slot = storage.GetEmptySlot();
		if (slot != null) {
			List<object> dataArr = args.data as List<object>;
			// The first payload element is the list item. Its data goes into the first empty slot,
			// is removed from the picker, and is then reported. If no slot is free, the card stays
			// in the picker and nothing is sent.
			var cardItem = dataArr[0] as CardListItem;
			slot.DragIn(cardItem.data, null);
			cardPicker.DelCard(cardItem);
			
			actionHandler.handleAction("action_card_click_to_sell", cardItem.data, cardItem);
		}
	}
		
	public void OnStorageUpdate(object sender, SimpleEventArgs args) {
		// Cards worth 100, 250 and 50 gold give a cost of 400, and an empty storage gives 0.
		var sellingCardList = storage.GetStorageItems<DeckItemVO>();
		int cost = 0;
		
		foreach (DeckItemVO vo in sellingCardList) {
			cost += vo.gold;
		}
		
		lb_cost.text = cost.ToString();
		
		deckStatus.UpdateCardNum();

		// Sent after the labels are updated, so the handler sees the current totals.
		actionHandler.handleAction("action_update_sell_storage", null, this);
	}
}
