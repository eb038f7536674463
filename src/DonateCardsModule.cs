/*
 * Runs the card donation screen. Awake numbers each slot and wires slot taps and album-card taps
 * to this module's two events. SetContent fills the slots from the server's list and starts a
 * countdown, which Update runs down on real time until it calls TimeUp on every slot. The slot
 * tapped last (selectedPosition, 0 until a tap) is shared state: an album card tap starts a
 * donation in that slot. Later answers update single slots, found by card id. Release stops the
 * countdown and hides both sub-views.
 */
using System;
using UnityEngine;

/**
 * The card donation event: the donation slots, the album info and the refund / repair view.
 */
public class DonateCardsModule : MonoBehaviour
{
	/** card id and slot of a card put into a donation slot */
	public event Action<int, int> OnBeginDonateCard;
	/** card id of the card donated to */
	public event Action<int> OnDonateCard;

	[SerializeField]
	private DonateCardItem[] cardItems;
	[SerializeField]
	private GameObject go_cardsInfo;
	[SerializeField]
	private GameObject go_repair;
	[SerializeField]
	private UILabel lab_countDown;
	/** the album's cards in the info view: a tap starts the chosen slot with one */
	[SerializeField]
	private Card[] infoCards;

	private float endTime;
	private int selectedPosition;
	private bool isEnded = true;

	void Awake()
	{
		for (int i = 0; i < cardItems.Length; i++)
		{
			cardItems[i].ItemPosition = i;
			cardItems[i].OnDonate += OnItemDonate;
			// Only records the tapped slot; OnInfoCardClick reads it later.
			cardItems[i].OnCardSelected += position => selectedPosition = position;
		}
		foreach (Card card in infoCards)
		{
			UIEventListener.Get(card.gameObject).onClick = OnInfoCardClick;
		}
	}

	void Update()
	{
		if (isEnded)
		{
			return;
		}
		// realtimeSinceStartup ignores Time.timeScale, so the countdown keeps going while the game
		// is paused or slowed.
		float left = endTime - Time.realtimeSinceStartup;
		if (lab_countDown != null)
		{
			// Clamped at zero so the last frame shows 0 and never a negative time, e.g. a left of
			// -0.3 shows 0.
			lab_countDown.text = PrideRo.Utils.FormatDowncountByHour((int)Mathf.Max(0f, left));
		}
		if (left <= 0f)
		{
			// Set before TimeUp so the slots are told only once; Update returns early afterwards.
			isEnded = true;
			foreach (DonateCardItem item in cardItems)
			{
				item.TimeUp();
			}
		}
	}

	public void SetContent(DonateCardsVO vo)
	{
		int count = vo.donateCards != null ? vo.donateCards.Length : 0;
		for (int i = 0; i < cardItems.Length; i++)
		{
			cardItems[i].FinishTimes = vo.finishTimes;
			// Slots past the server's list get null, e.g. 3 slots and 2 cards leave slot 2 empty.
			cardItems[i].SetContent(i < count ? vo.donateCards[i] : null);
		}
		endTime = Time.realtimeSinceStartup + vo.endCountDown;
		isEnded = false;
		go_cardsInfo.SetActive(false);
		go_repair.SetActive(false);
	}

	public void ShowCardsInfo(DonateCardsInfo info)
	{
		go_cardsInfo.SetActive(true);
		int count = info.cards != null ? info.cards.Length : 0;
		for (int i = 0; i < infoCards.Length; i++)
		{
			infoCards[i].gameObject.SetActive(i < count);
			if (i < count)
			{
				infoCards[i].SetContent(GDSProxy.Instance.gds_GetDeckItemVO(info.cards[i]));
			}
		}
	}

	public void RefreshSingleCard(DonateCardItemVO donateCard)
	{
		// The first slot holding that card id is updated. An id that no slot holds is ignored.
		DonateCardItem item = FindItem(donateCard.cardId);
		if (item != null)
		{
			item.SetContent(donateCard);
		}
	}

	public void BeginDonateCard(DonateCardBeginVO beginVO)
	{
		// A position outside the slots changes no slot, but the info view still closes.
		if (beginVO.position >= 0 && beginVO.position < cardItems.Length)
		{
			cardItems[beginVO.position].SetContent(beginVO.donateCard);
		}
		go_cardsInfo.SetActive(false);
	}

	public void ShowRepairView(DonateRepairVO repairVO)
	{
		go_repair.SetActive(true);
	}

	public void RefreshRepairCard(DonateSingleRepairItemVO repairVO)
	{
		if (repairVO != null && repairVO.donateCard != null)
		{
			RefreshSingleCard(repairVO.donateCard);
		}
	}

	public void ClaimCardSuccess(DonateCardItemVO donateCard)
	{
		RefreshSingleCard(donateCard);
	}

	public void Release()
	{
		isEnded = true;
		go_cardsInfo.SetActive(false);
		go_repair.SetActive(false);
	}

	private DonateCardItem FindItem(int cardId)
	{
		foreach (DonateCardItem item in cardItems)
		{
			if (item.CardId == cardId)
			{
				return item;
			}
		}
		return null;
	}

	private void OnInfoCardClick(GameObject sender)
	{
		Card card = sender.GetComponent<Card>();
		if (OnBeginDonateCard != null && card.mData != null)
		{
			OnBeginDonateCard(card.mData.id, selectedPosition);
		}
	}

	private void OnItemDonate(int position)
	{
		if (OnDonateCard != null)
		{
			OnDonateCard(cardItems[position].CardId);
		}
	}
}
