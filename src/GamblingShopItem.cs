using System;
using UnityEngine;

/** One lot of the pirate boat shop: its price, and a buy button until it is bought. */
public class GamblingShopItem : MonoBehaviour
{
	public UILabel priceLabel;
	public GameObject buyButton;
	public GameObject soldMark;

	public Action<GamblingShopItemVO> buyHandler;

	private GamblingShopItemVO data;

	void Awake()
	{
		UIEventListener.Get(buyButton).onClick = OnBuyClick;
	}

	public void SetContent(GamblingShopItemVO vo)
	{
		data = vo;
		priceLabel.text = vo.price + " " + vo.costType;
		buyButton.SetActive(vo.bought == 0);
		soldMark.SetActive(vo.bought != 0);
	}

	void OnBuyClick(GameObject go)
	{
		if (buyHandler != null)
		{
			buyHandler(data);
		}
	}
}
