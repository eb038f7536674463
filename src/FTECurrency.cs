/*
 * Builds a panel listing currency entries, one FTECurrencyItem per string. A click on any item, or
 * on the panel itself, calls clickHandler once with the panel and then destroys the panel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class FTECurrency : MonoBehaviour {

	public UILabel titleLabel;
	
	public Transform bg1;
	
	public Transform bg2;
	
	public UITable itemTable;
	
	public FTECurrencyItem currencyItemPrefab;
	
	List<FTECurrencyItem> currencyItemList = new List<FTECurrencyItem>();
	
	Vector3 bg1Small = new Vector3(630,274,1);
	
	Vector3 bg1Big = new Vector3(630,417,1);
	
	Vector3 bg2Small = new Vector3(638,280,1);
	
	Vector3 bg2Big = new Vector3(638,424,1);
	
	public UIEventListener.VoidDelegate clickHandler;
	
	/// <summary>
	/// Null or empty input builds nothing and leaves the backgrounds unchanged. One entry uses the
	/// short backgrounds, 630 by 274 and 638 by 280; two or more use the tall ones.
	/// </summary>
	public void ShowCurrencyIntro(string[] currencys)
	{
		if (currencys != null && currencys.Length > 0)
		{
			for (int i = 0; i < currencys.Length; i++)
			{
				FTECurrencyItem item = UnityEngine.Object.Instantiate(currencyItemPrefab) as FTECurrencyItem;
				item.transform.parent = itemTable.transform;
				item.transform.localScale = Vector3.one;
				item.ShowItem(currencys[i]);
				item.clickHandler = OnItemClick;
				currencyItemList.Add(item);
			}
			
			if (currencys.Length == 1)
			{
				bg1.localScale = bg1Small;
				
				bg2.localScale = bg2Small;
			}
			else
			{
				bg1.localScale = bg1Big;
				
				bg2.localScale = bg2Big;
			}
			
			// Has the table lay out the new items on its next update.
			itemTable.repositionNow = true;
		}
	}
	
	void OnItemClick(GameObject obj = null)
	{
		OnClick();
	}
	
	void OnClick()
	{
		currencyItemList.Clear();
		
		if (clickHandler != null)
			clickHandler.Invoke(gameObject);
		
		gameObject.SetActive(false);
		UnityEngine.Object.Destroy(gameObject);
	}
}
