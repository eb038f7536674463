/*
 * Displays one invite-reward tier: a condition label, a row of reward cards or item icons under
 * rewardsRoot, and a collect button whose look follows the tier's state. The owning list calls
 * SetContent, which builds the reward row and then applies the button state. Clicks on the
 * collected button and on reward cards are passed on through the two delegate fields to whoever
 * assigned them.
 */
using UnityEngine;

public class FriendRewardsCollectItemView : MonoBehaviour {
	
	public Card cardPrefab;
	public ItemObj itemPrefab;
	public Transform rewardsRoot;
	public UIImageButton collectImgBtn;
	public GameObject collectedButton;
	public UILabel conditionLabel;
	public UISprite finishSprite;
	
	public UIGrid rewardGrid;
	
	public OnCollectItemClick clickCollectItemHandler;
	public OnRewardCardClick clickRewardCardHandler;

	public FriendRewardsCollectItemVO data;
	
	/// <summary>
	/// Only collectedButton gets a click listener here, and it passes the whole tier data, not the
	/// button, to clickCollectItemHandler.
	/// </summary>
	void Awake()
	{
		UIEventListener.Get(collectedButton).onClick = OnButtonClickCallBack;		
	}
	
	public void OnButtonClickCallBack(GameObject obj)
	{
		if (clickCollectItemHandler != null) 
		{
			clickCollectItemHandler(data);
		}
	}
	
	public void SetContent(FriendRewardsCollectItemVO itemvo, int levellimit)
	{
		gameObject.SetActive(true);
		data = itemvo;
		// The format string receives the level limit as {0} and the tier's required count as {1}.
		conditionLabel.text = string.Format(DataStr.getString("friendcode.rewards.desc2"), levellimit, data.count);
		
		//reward
		if (data.reward != null && data.reward.Length > 0)
		{
			// Each call adds new reward objects without removing old ones, so the caller clears
			// rewardsRoot first. The loop stops at FriendRewardsMediator.inviteRewardMax entries:
			// with 5 rewards and a max of 3, only indices 0 to 2 are shown.
			for(int i=0; i< data.reward.Length; i++)
			{
				if(i == FriendRewardsMediator.inviteRewardMax)
				{
					break;
				}
				if(data.reward[i].card != null)
				{
					Card card = Instantiate(cardPrefab) as Card;
					// The reward's count is copied onto the card data before SetContent, so the
					// card shows this reward's quantity.
					data.reward[i].card.count = data.reward[i].count;
					card.SetContent(data.reward[i].card);
					card.lb_num.color = Color.white;
					card.clickHandler += OnCardClick;
					card.transform.parent = rewardsRoot;
					card.transform.localScale = Vector3.one;
					card.transform.localPosition = Vector3.zero;
				}
				else if(data.reward[i].extra != null)
				{
					// Extra items are normalized with fixData before their count is set and the
					// icon is built.
					data.reward[i].extra.fixData();
					ItemObj item = Instantiate(itemPrefab) as ItemObj;
					data.reward[i].extra.count = data.reward[i].count;
					item.SetContent(data.reward[i].extra);
					item.l_name.gameObject.SetActive(true);
					// The name label is shown above the icon and tinted to match the condition
					// label.
					item.l_name.transform.localPosition = new Vector3(0, 80, -3);
					item.l_name.color = conditionLabel.color;
					item.l_num.color = Color.white;
					item.transform.parent = rewardsRoot;
					item.transform.localScale = Vector3.one;
					item.transform.localPosition = Vector3.zero;
				}
			}
			// Runs once after all rewards are parented, so the grid lays them out together.
			rewardGrid.Reposition();
		}
		
		SetCollectButtonState();
		
	}
	
	public void SetCollectButtonState()
	{
		// The int state is cast to the enum. A value matching none of the three cases leaves the
		// button and sprite as they were.
		switch((FriendRewardsCollectState)data.state)
		{
			case FriendRewardsCollectState.CANNOT_COLLECT:
				collectImgBtn.gameObject.SetActive(true);
				finishSprite.gameObject.SetActive(false);
				collectImgBtn.isEnabled = false;
				break;
			case FriendRewardsCollectState.CAN_COLLECT:
				collectImgBtn.gameObject.SetActive(true);
				finishSprite.gameObject.SetActive(false);
				collectImgBtn.isEnabled = true;
				break;
			// Once collected, the button is hidden rather than disabled, and the finish sprite
			// takes its place.
			case FriendRewardsCollectState.COLLECTED:
				collectImgBtn.gameObject.SetActive(false);
				finishSprite.gameObject.SetActive(true);
				break;
		}
	}
	
	public void OnCardClick(object sender, SimpleEventArgs args)
	{
		// Clicks whose payload is not a DeckItemVO are dropped before reaching the handler.
		DeckItemVO card = args.data as DeckItemVO;
		if (card == null)
			return;
		
		if (clickRewardCardHandler != null)
		{
			clickRewardCardHandler(card);
		}
	}
		
	public delegate void OnCollectItemClick(FriendRewardsCollectItemVO collectitem);
	public delegate void OnRewardCardClick(DeckItemVO card);
	
}
