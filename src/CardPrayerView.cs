using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * The card prayer panel: the card prayed for with its candles and days, the buttons to choose a
 * card, invite guild mates, claim the card or stop, and the invitations to pray for guild mates.
 */
public class CardPrayerView : MonoBehaviour
{
	/** sub views still building their items; each one counts itself down when done */
	public static int s_initViewCount;

	public PrayerCardsView prayerCardsView;
	public PrayerInviteView inviteView;

	public Card prayCard;
	public UILabel lab_candle;
	public UILabel lab_days;
	public UILabel lab_inviteTimes;
	public UILabel lab_prayTimes;

	public GameObject btn_choose;
	public GameObject btn_invite;
	public GameObject btn_claim;
	public GameObject btn_stop;

	/** an invitation of the list (PrayerInviteListItemView), copied for each one under inviteGrid */
	public GameObject inviteItemPrefab;
	public UIGrid inviteGrid;

	public event Action onChooseClick;
	public event Action onInviteClick;
	public event Action onClaimClick;
	public event Action onStopClick;
	/** pray for a guild mate: the invitation's id */
	public event Action<int> onPrayForOther;

	private List<PrayerInviteListItemView> inviteItems = new List<PrayerInviteListItemView>();

	void Awake()
	{
		UIEventListener.Get(btn_choose).onClick = (go) => Raise(onChooseClick);
		UIEventListener.Get(btn_invite).onClick = (go) => Raise(onInviteClick);
		UIEventListener.Get(btn_claim).onClick = (go) => Raise(onClaimClick);
		UIEventListener.Get(btn_stop).onClick = (go) => Raise(onStopClick);
	}

	void Start()
	{
		s_initViewCount = 2;
		prayerCardsView.InitView();
		prayerCardsView.gameObject.SetActive(false);
		inviteView.InitView();
	}

	public void SetContent(PrayerDataVo data)
	{
		bool praying = data.IsPraying();
		prayCard.gameObject.SetActive(praying);
		if (praying)
		{
			prayCard.SetContent(GDSProxy.Instance.gds_GetCard(data.prayCardId).ToDeckItemVO());
		}
		lab_candle.text = data.candleCur + "/" + data.candleMax;
		lab_days.text = data.prayDays.ToString();
		lab_inviteTimes.text = data.inviteTimes.ToString();
		lab_prayTimes.text = data.prayTimes.ToString();

		btn_choose.SetActive(!praying);
		btn_invite.SetActive(praying);
		btn_stop.SetActive(praying);
		btn_claim.SetActive(praying && data.candleCur >= data.candleMax);

		inviteView.InviteTimes = data.inviteTimes;
		SetInvites(data.inviteInfo, data.prayTimes > 0);
	}

	private void SetInvites(InviteInfoVo[] invites, bool canPray)
	{
		int count = invites != null ? invites.Length : 0;
		while (inviteItems.Count < count)
		{
			PrayerInviteListItemView item = NGUITools.AddChild(inviteGrid.gameObject, inviteItemPrefab).GetComponent<PrayerInviteListItemView>();
			item.OnPrayerClick = (view) =>
			{
				if (onPrayForOther != null)
				{
					onPrayForOther(view.PlayerUid);
				}
			};
			inviteItems.Add(item);
		}
		for (int i = 0; i < inviteItems.Count; i++)
		{
			inviteItems[i].SetContent(i < count ? invites[i] : null, canPray);
		}
		inviteGrid.Reposition();
	}

	private void Raise(Action action)
	{
		if (action != null)
		{
			action();
		}
	}
}
