/*
 * Tab container for the VIP window that maps the four tab enum values to tab indices and runs a
 * pulsing highlight on the Gift tab, which is cleared when that tab is opened.
 */
using UnityEngine;
using PrideRo;

public class VIPSwitchTabsContainer : SwitchTabsContainer
{
	public enum EVIPTab
	{
		Buy,
		Intro,
		Gift,
		Gacha
	}
	
	public TweenAlpha GiftTabHighlight;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void SetContent(EVIPTab idx, object obj)
	{
		SetContent((int)idx, obj);
	}

	public SwitchTabItem GetTab(EVIPTab idx)
	{
		return GetTab((int)idx);
	}

	public override void OnSelected(SwitchTabItem tab)
	{
		
		base.OnSelected(tab);
		
		SwitchTabItem giftTab = GetTab((int)EVIPTab.Gift);
		if (tab == giftTab)
		{
			HighlightGift(false);
		}
	}
	
	public void HighlightGift(bool bHighlight)
	{
		// The highlight is suppressed during the tutorial stage whatever the caller asks for.
		bHighlight = bHighlight && !FTEProxy.IsInFTEStage();
		GiftTabHighlight.gameObject.SetActive(bHighlight);
		if (bHighlight)
		{
			GiftTabHighlight.Play(true);
		}
	}
}
