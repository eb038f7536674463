/*
 * Builds the box gacha screen: a card page of the final deck with collected cards marked, a summon
 * button, a remaining-card label and a pop-up of final rewards. Awake creates the card page, top
 * bar and reward pop-up once. SetContent must run before the reward button or GachaId is used,
 * because both read rewardVO. Summoning pops the module stack and asks the gacha proxy to draw.
 * When the gacha can no longer be drawn, the side-bar ring for the reset is cleared each time
 * content is set or the view is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRo;

public class BoxGachaCardPage : UICardPage
{
	public BoxGachaCardPage()
	{
		CanDragX = false;
	}

	/// <summary>
	/// Every card click yields a SHOWINFO result, whichever card was clicked.
	/// </summary>
	public PageEventHandlerResult OnCardClicked(UICardPageItem card)
	{
		PageEventHandlerResult ret = new PageEventHandlerResult();
		ret.errorId = PageEventHandlerResultId.SHOWINFO;
		return ret;
	}
}

public class BoxGachaDialog : MonoBehaviour
{
	public BoxGachaCardPage boxGachaCardPagePrefab;
	
	private BoxGachaCardPage boxGachaCardPage;

	public GameObject btnReward;

	public GachaSummonButton btnSummon;

	public Transform cardPageTransform;

	public UILabel allCollectLabel;

	public UILabel leftCardLabel;

	public TopStatusBar TopBarPrefab;
	
	private TopStatusBar TopBar;

	private BoxGachaFinalRewardDialog finalReward;

	public BoxGachaFinalRewardDialog finalRewardPrefab;

	//===========Data==========//
	public BoxGachaRewardVO rewardVO;

	public BoxGachaDialog()
	{
	}

	void Awake()
	{
		if (boxGachaCardPage == null && boxGachaCardPagePrefab != null)
		{
			boxGachaCardPage = Utils.AddChild<BoxGachaCardPage>(cardPageTransform, boxGachaCardPagePrefab);
			boxGachaCardPage.clickHandler = boxGachaCardPage.OnCardClicked;
		}

		if (TopBarPrefab != null && TopBar == null)
		{
			TopBar = Utils.AddChild<TopStatusBar>(transform, TopBarPrefab);
			TopBar.HideAll();
		}

		if (finalReward == null && finalRewardPrefab != null)
		{
			// The pop-up becomes a child of this dialog at scale one and stays hidden until the
			// reward button is pressed.
			GameObject AddgameObj = GameObject.Instantiate(finalRewardPrefab.gameObject) as GameObject;
			finalReward = AddgameObj.GetComponent<BoxGachaFinalRewardDialog>();
			finalReward.transform.parent = transform;
			finalReward.transform.localScale = Vector3.one;
			
			finalReward.gameObject.SetActive(false);
		}


		UIEventListener.Get(btnReward).onClick = OnShowFinalReward;
	}

	public string GachaId
	{
		get
		{
			return rewardVO.gachaItem.gachaId;
		}
	}

	void OnEnable()
	{
		if ( TopBar != null)
		{
			TopBar.SetStatusValue(EStatusComponentID.ESC_CardNum, null);
			TopBar.SetClickResponse(EStatusComponentID.ESC_CardNum, OnClickTopCardNum);
		}
		UpdateGachaRingEffect();
	}

	private void UpdateGachaRingEffect()
	{
		// A notification is sent only in the exhausted state; a drawable gacha leaves the ring as
		// it is.
		if (rewardVO != null && rewardVO.gachaItem != null && !rewardVO.gachaItem.canDoGacha)
		{
			//remove ringeffect;
			SideButtonCountdownVO ringData = new SideButtonCountdownVO("resetBoxGacha", 0, true, false);
			ApplicationFacade.Instance.SendNotification(Notifications.NOTIFY_SET_SIDE_BAR_RING, ringData);		
		}
	}

	private void OnClickTopCardNum(EStatusComponentID id)
	{
		ConfirmationVO confirmVo = new ConfirmationVO(DataStr.getString("chrome.card.confirmation"), string.Empty, ConfirmationVO.CONFIRM_TYPE_OK_ONLY);
		ApplicationFacade.Instance.SendNotification(Notifications.NOTIFY_SHOW_CONFIRMATION, confirmVo);
	}


	void OnShowFinalReward(GameObject go)
	{
		if (finalReward != null)
		{
			finalReward.gameObject.SetActive(true);
			finalReward.SetContent(rewardVO.gachaItem.finalReward);
		}
	}

	public void SetContent(BoxGachaRewardVO vo)
	{
		rewardVO = vo;

		List<UICardPageItemVO> lst = new List<UICardPageItemVO>();
		foreach (var card in vo.finalDeck)
		{
			UICardPageItemVO itemvo = new UICardPageItemVO(card);
			lst.Add(itemvo);
			// A card counts as collected only when its collected field is exactly 1.
			itemvo.isMarked = (card.collected == 1) ? true : false;
		}
		boxGachaCardPage.SetPageContents(lst);

		btnSummon.SetContent(vo.gachaItem);
		btnSummon.clickHandler = OnDoGacha;
		// The summon button and the all-collected label always show in opposite states, both
		// driven by canDoGacha.
		btnSummon.gameObject.SetActive(vo.gachaItem.canDoGacha);

		allCollectLabel.gameObject.SetActive(!vo.gachaItem.canDoGacha);
		leftCardLabel.text = DataStr.getString("boxGacha.gacha.remaining", vo.gachaItem.leftCardCount);
		UpdateGachaRingEffect();	
    }

	void OnDoGacha(GachaItemVO vo)
	{
		GachaProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GachaProxy.NAME) as GachaProxy;
		// The module stack is popped before the draw request is sent.
		ApplicationFacade.Instance.SendNotification(Notifications.NOTIFY_POP_MODULE_STACK, true);
		proxy.DoBoxGacha(vo.gachaId);
	}

	public void onCloseClick()
	{
		this.gameObject.SetActive(false);
	}
}


public class BoxGachaRewardVO
{
	public DeckItemVO[] finalDeck;
	public GachaItemVO gachaItem;
}

public class BoxGachaCardPageItem : UICardPageItem
{
	public UILabel cardName;

	public UISprite markSprite;

	public BoxGachaCardPageItem()
	{
	}

	public override void SetContent(UICardPageItemVO dataVo, bool needSetCard)
	{
		base.SetContent(dataVo, needSetCard);

		if(dataVo != null && dataVo.data != null)
		{
			cardName.text = dataVo.data.Name;
		}
		else
		{
			cardName.text = null;
			SetMarkSprite(false);
		}
		OnMarked += Marked;
	}

	void Awake()
	{
		OnMarked = Marked;
	}

	private void Marked(bool mark)
	{
		SetMarkSprite(mark);
	}

	private void SetMarkSprite(bool mark)
	{
		markSprite.enabled = mark;
	}
}
