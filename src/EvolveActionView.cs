/*
 * Drives the evolve screen, where two card slots (ec_far, ec_mom) are filled from a card picker.
 * Awake creates the picker and the deck status from prefabs, and Start hooks the picker's drag
 * events and empties both slots. A drop is passed to actionHandler as ACTION_CARD_CLICK_TO_EVOLVE;
 * the other methods update gold, cost, tips and the highlight frames.
 */
using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;
using PrideRo;

[AddComponentMenu("CardGame/Evolve/EvolveActionView")]
public class EvolveActionView : MonoBehaviour
{
	//mediator
	public IActionHandler actionHandler;
	

	private CardPicker cardPicker;
	public CardPicker cardPickerPrefab;
	
	public GameObject go_deckStatusRoot;
	public DeckStatus deckStatusPrefab;
	private DeckStatus deckStatus;
	
	//data
	public UILabel l_gold;
	public UILabel l_cost;
	
	public EvolveCardItem ec_far;
	public EvolveCardItem ec_mom;

	public EXT_UITexture previewCard;

	public UILabel centerTip;
	
	public int curCost;
	

	public TweenColor aniLeft;//高亮控件
	public TweenColor aniRight;//高亮控件

	public UITexture ut_midBg;
	/// <summary>
	/// DoEnable loads the middle background texture and DoDisable unloads it, so calls are expected
	/// in pairs.
	/// </summary>
	public void DoEnable()
	{
		TextureHelper.SetTexture(ut_midBg, TextureManager.Instance.GetTexture("UI/upgrade_bg_"), false);
	}
	public void DoDisable()
	{
		TextureHelper.UnloadTexture(ut_midBg);
	}

	public CardPicker picker
	{
		get{ return cardPicker;} 
	}
	// Unity *****************************************
	
	void Awake()
	{
		cardPicker = Instantiate(cardPickerPrefab) as CardPicker;
		cardPicker.transform.parent = this.transform;
		cardPicker.transform.localScale = new Vector3(1f, 1f, 1f);

		deckStatus = Instantiate(deckStatusPrefab) as DeckStatus;
		deckStatus.transform.parent = go_deckStatusRoot.transform;
		deckStatus.transform.localScale = Vector3.one;
		deckStatus.transform.localPosition = Vector3.zero;
	}
	
	
	// Use this for initialization
	void Start ()
	{
		cardPicker.dragDropHandler += OnCardDragDrop;
		cardPicker.dragStartHandler += OnCardDragStart;
		ec_far.content = null;
		ec_mom.content = null;
		updateCost(0);
	}
	
	void OnEnable()
	{
	}

	public void autoCardTips()
	{
		// Points at the first empty slot, left before right; with both filled, neither is marked.
		if(ec_far.content == null)
		{
			ec_far.showSelect(true);
			ec_mom.showSelect(false);
		}else
		{
			ec_far.showSelect(false);
			ec_mom.showSelect(ec_mom.content == null);
		}
	}
	//共用方法***********************************
	public void setData(PlayerInfo info)
	{
		l_gold.text = "" + info.gold;
	}
	
	public void setCardList(List<DeckItemVO> cardList)
	{
		cardPicker.UpdateCardList(cardList);
		// After each update the list is re-sorted by level and by get, both with the flag true.
		cardPicker.ReSort("level", true, "get", true);
	}
	
	public void updateCost(int cost)
	{
		if(PlayerInfoProxy.Instance() == null)
		{
			return;
		}

		PlayerInfo info = PlayerInfoProxy.Instance().data;
		// Without a player proxy or data the method returns before storing curCost, so an earlier
		// cost stays in effect.
		if(info==null)
			return;
		curCost = cost;

        Utils.SetLabel(l_cost, cost);
		// The cost turns red when it exceeds the player's gold and green otherwise, equal
		// included.
		l_cost.color = cost > info.gold? Color.red : Color.green;
		
		deckStatus.UpdateCardNum();
	}

	public void showGoldTip(bool b)
	{
	}

	public void showPreviewCardId(string id)
	{
		if(id == null)
		{
			centerTip.text = DataStr.getString("upgrade.Evolve.BonusTip");
		}else
		{
			centerTip.text = DataStr.getString("upgrade.Evolve.EvolveTip");
		}
	}
	
	//事件****************************
	public void OnCardDragDrop(object sender, SimpleEventArgs args)
	{
		SoundHelper.PlaySFX("UI/Card/Place", 1);
		TurnOffHighLightFrame();
		// The drag arguments must be a List<object> whose first element is the dropped
		// CardListItem.
		List<object> data = args.data as List<object>; 
		CardListItem clip = data[0] as CardListItem;
		actionHandler.handleAction(EvolveConstants.ACTION_CARD_CLICK_TO_EVOLVE, clip.data, clip);
	}
	public void OnCardDragStart(object sender, SimpleEventArgs args)
	{
		// With both slots filled no frame is shown; otherwise the left one is lit if it is empty,
		// else the right one.
		if(ec_far.content == null || ec_mom.content == null)
		{
			ShowHighLightFrame(ec_far.content == null);
		}
	}

	public void ShowHighLightFrame(bool isLeft)
	{
		aniLeft.gameObject.SetActive(isLeft);
		aniRight.gameObject.SetActive(!isLeft);
	}

	public void TurnOffHighLightFrame()
	{
		aniLeft.gameObject.SetActive(false);
		aniRight.gameObject.SetActive(false);
	}
}
