/*
 * Fills a VIP exchange panel from a VIPGachaPackVO: one reward card, up to six cost items, a reset
 * countdown and an exchange button. SetContent reuses objects made on earlier calls and
 * instantiates the reward card and item slots only while the lists are short. ClearContent
 * destroys them, so the next SetContent builds them again. When the pack has no items, or any item
 * reports its amount as not enough, the button is disabled and a dark mask and label are shown
 * over the card. Clicking exchange sends the last stored exchange id to the VIP proxy.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPExchange : MonoBehaviour 
{
	private const int MAX_ITEMS = 6;
	public Transform			CardItemRoot;
	public GameObject			ItemPrefab;
	public UILabel				EndTime;
	public UITexture			CardMask;
	public UILabel				CollectLabel;
	public UIImageButton 		ExchangeBtn;
	public UIImageButton		ExchangeHelpBtn;
	public UITable				ItemsRoot;
	public GameObject			ItemsPrefab;
	private List<GameObject>	ExchangeItemList;
	private List<GameObject>	ExchangeCardList;
	private bool				CanExchange = true;
	/// <summary>
	/// Set from the last non-null pack. A null pack leaves the previous id in place for OnExchange.
	/// </summary>
	private int ExchangeIndex;

	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(ExchangeBtn.gameObject).onClick = OnExchange;
		UIEventListener.Get(ExchangeHelpBtn.gameObject).onClick = OnExchangeHelp;
	}

	public void SetContent(VIPGachaPackVO exchangeVO)
	{
		ExchangeBtn.isEnabled = true;
		if(ExchangeItemList == null) ExchangeItemList = new List<GameObject>();
		if(ExchangeCardList == null) ExchangeCardList = new List<GameObject>();
		CollectLabel.gameObject.SetActive(false);
		CardMask.gameObject.SetActive(false);
		if (exchangeVO != null) 
		{
			ExchangeIndex = exchangeVO.exchangeId;
		}
		// Only the first call, or the first after ClearContent, instantiates the reward card.
		// Later calls reuse ExchangeCardList[0].
		if(ExchangeCardList.Count == 0)
		{
			GameObject go = Instantiate(ItemPrefab) as GameObject;
			go.transform.parent = CardItemRoot;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			ExchangeCardList.Add(go);
		}
		if(exchangeVO != null && exchangeVO.reward != null)
		{
			GameObject go = ExchangeCardList[0];
			Card card = go.GetComponent<Card>();
			// Only the first reward entry is displayed.
			card.SetContent(exchangeVO.reward[0].card,null,false);
			card.TouchToOpenCardProfile = true;
		}
		int count = 0;
		CanExchange = false;
		if(exchangeVO != null && exchangeVO.items != null)
		{
			count = exchangeVO.items.Length;
			CanExchange = true;
		}
		// Each pass first makes sure slot i exists, so after the loop the list holds MAX_ITEMS
		// slots. Only the first count slots get new content, and items past MAX_ITEMS are ignored.
		// Example: a pack with 3 items leaves 6 slots, with indices 0 to 2 refreshed.
		for(int i = 0; i < MAX_ITEMS; i++)
		{
			if(ExchangeItemList.Count < MAX_ITEMS)
			{
				GameObject itemPrefabs = Instantiate(ItemsPrefab) as GameObject;
				itemPrefabs.transform.parent = ItemsRoot.gameObject.transform;
				itemPrefabs.transform.localPosition = Vector3.zero;
				itemPrefabs.transform.localScale = Vector3.one;
				ExchangeItemList.Add(itemPrefabs);
			}
			if(i < count)
			{
				GameObject go = ExchangeItemList[i];
				VipGachaItem item = go.GetComponent<VipGachaItem>();
				item.SetContent(exchangeVO.items[i],false);
				if(!item.getIsAmountEnough()){
					CanExchange = false;	
				}
			}
		}
		if(!CanExchange) 
		{
			SetCardMask();
			ExchangeBtn.isEnabled = false;
		}
		ItemsRoot.repositionNow = true;
		if(exchangeVO!=null)updateLeftTime(exchangeVO.timeLeft);
	}

	public void updateLeftTime(int timeLeft)
	{
		string time = PrideRo.Utils.ts2DHM(timeLeft);
		string[] strs = new string[1];
		// A timeLeft at or below 86400 gets the FF0000 color tag and anything larger gets the
		// 4C2916 tag, before the text is placed into the localized reset string.
		if(timeLeft <= 86400)
			strs[0] = "[FF0000]" + time;
		else
			strs[0] = "[4C2916]" + time;
		string timeStr = DataStr.getString("vip.summon.text.reset",strs);
		PrideRo.Utils.SetLabel(EndTime,timeStr);
	}

	private void SetCardMask()
	{
		Shader shader = Shader.Find("Unlit/Transparent Colored");
		CardMask.material = new Material(shader);
		CardMask.color = new Color(0.1f,0.1f,0.1f,0.7058824f);
		CardMask.gameObject.SetActive(true);
		CollectLabel.gameObject.SetActive(true);
	}

	private void OnExchange(GameObject obj)
	{
		VIPProxy vProxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
		vProxy.VipExchange(ExchangeIndex);
	}

	private void OnExchangeHelp(GameObject obj)
	{
		ApplicationFacade.Instance.SendNotification ("fte_command_replay_msg", "fte_command_vip_gacha_exchange_help");
	}

	public void ClearContent()
	{
		if(ExchangeItemList != null)
		{
			for(int i=0; i<ExchangeItemList.Count; i++)
			{
				DestroyObject(ExchangeItemList[i]);
				ExchangeItemList[i] = null;
			}
			ExchangeItemList.Clear();
		}
		if(ExchangeCardList != null)
		{
			for(int i=0; i<ExchangeCardList.Count; i++)
			{
				DestroyObject(ExchangeCardList[i]);
				ExchangeCardList[i] = null;
			}
			ExchangeCardList.Clear();
		}
	}
}
