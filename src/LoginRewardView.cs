/*
 * Screen for login rewards, with three LoginRewardItem_new slots built lazily under bounsRoot on
 * the first SetContent. Only slot 0 forwards its collect click, as AC_COLLECT_REWARD to
 * actionHandler. The close button or the escape key sends AC_CLOSE and then destroys the old-style
 * cards. The older path is still reachable: InitRewardCard builds LoginRewardItem cards in
 * cardGroup plus an ad card for the last entry, and the detail-screen coroutines and VIP countdown
 * belong to it. actionHandler has to be set before a close or collect click arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideRo;
using DG.Tweening;
using PrivetorLab.Core;

public class LoginRewardView : MonoBehaviour
{
	public const string AC_CLOSE = "ac_close";
	public const string AC_COLLECT_REWARD = "ac_collect_reward";
	const int MAX_REWARD_TIME_COUNT = 8;//在一个周期内显示详情，不再变化的持续时间

	[SerializeField]private LoginRewardItem_new		rewardItemPrefab;							// 今日，昨日，明日
	[SerializeField]private GameObject				bounsRoot;

	[SerializeField]private LoginRewardDetail_new	rewardDetial;								// 详情
	[SerializeField]private Ext_UIAnchor[]			resizeItems;

	#region old

	public LoginRewardDetail detailScreen;
	
	public GachaAdCard adCardPrefab;
	
	public GameObject gachaParent;
	
	private GachaAdCard adCard;
	
	public UILabel bottomLabel;
	
	public UILabel titleLabel;
	
	public LoginRewardItem itemPrefab;

	
	public UIGrid cardGroup;
	
	public UIImageButton btn_close;						// 关闭按钮
	
	/// <summary>
	/// Set by the mediator's constructor; receives AC_CLOSE and AC_COLLECT_REWARD.
	/// </summary>
	public IActionHandler actionHandler;
	
	private string adCardName;
	
	public GameObject VIPInfo;							// VIP奖励
	public DownCounting VIPCountdown;
	public UILabel VIPLeftTime;
	public GameObject vipBorder;
	
	public UISprite VIPLVIcon;
	#endregion

	/// <summary>
	/// Stays null until the first SetContent; after that the same three slots are reused.
	/// </summary>
	private LoginRewardItem_new[]					loginRewardItems;
	/// <summary>
	/// Old-style day cards, destroyed on close and before each rebuild.
	/// </summary>
	private List<LoginRewardItem> rewardCardList = new List<LoginRewardItem>();

	public RewardInterVO data;

	void Awake()
	{
		// Hides the template; the clones made in InitRewardCard are switched on one by one.
		itemPrefab.gameObject.SetActive(false);
	}

	void Start()
	{
		Utils.BindButtonClickEvent(btn_close.gameObject, "OnCloseClick", gameObject);
		// Clears the detail panel by passing null.
		ShowRewardDetial(null);				// 缺省详情，默认显示今天的详情
	}
	
	
	
	private void SetText(int totalDays, int today)
	{
		

		if(totalDays == today)
		{
			Utils.SetLabel(bottomLabel, DataStr.getString("login.statusReward.finalDay"));
		}
		else{
			// Passes the remaining day count, so 7 total days with today 5 gives 2.
			Utils.SetLabel(bottomLabel, DataStr.getString("login.statusReward.daysLeft", totalDays-today, adCardName));
		}
		
		Utils.SetLabel(titleLabel, DataStr.getString("login.statusReward.title", today));
		
	}
	
	
	
	private void DestroyItems(){
		foreach(var item in rewardCardList)
		{
			GameObject.Destroy(item.gameObject);
		}
		
		rewardCardList.Clear();
		
	}
	
	private void OnEnable()
	{
		// While enabled, the escape key calls OnCloseClick; OnDisable removes the registration.
		EscapeResponseManager.RegisterResponse (gameObject, "OnCloseClick", 1);
	}
	
	private void OnDisable()
	{
		EscapeResponseManager.UnRegisterResponse (gameObject);
	}
	
	public void SetContent(RewardInterVO vo)
	{
		// Resets the detail panel before the slots are refilled.
		ShowRewardDetial (null);
		SetContent_New (vo);
	}

	private void SetContent_New(RewardInterVO vo)
	{
		if (loginRewardItems == null)
		{
			// 创建奖品
			loginRewardItems	= CreateRewardItem();
		}

		// Fills only as many slots as both arrays allow: with 2 bounds, slot 2 keeps its earlier
		// content.
		for (int i = 0; i < loginRewardItems.Length && i < vo.bounds.Length; i++)
		{
			loginRewardItems[i].SetContent(vo.bounds[i]);
		}

		FPSDisplay.SetTimeout(50, ()=>
		{
			Resize();
		});
	}


	/// <summary>
	/// 创建礼包
	/// [0]是Today,[1]Yesterday, [2]Tomorrow
	/// </summary>
	private LoginRewardItem_new[] CreateRewardItem()
	{
		int CreateCount		= 3;
		var createItems		= new LoginRewardItem_new[CreateCount];

		for (int i = 0; i < CreateCount; ++i)
		{
			createItems[i]	= NGUITools.AddChild(bounsRoot, rewardItemPrefab.gameObject).GetComponent<LoginRewardItem_new>();
			// Null puts each new slot in its default state, with the collect button hidden.
			createItems[i].SetContent(null);
		}
		// Only the first slot reports collect clicks; the other two have no subscriber.
		createItems[0].CollectClick		+= () => 
		{
			if (actionHandler != null)
			{
				actionHandler.handleAction(AC_COLLECT_REWARD, null, this);
			}
		};

		return createItems;
	}


	public IEnumerator WaitAndShowDetailScreen(DailyBonusVO today, DailyBonusVO tomo)
	{
		// Fills the detail screen after 1 second, then starts the coroutine that hides it.
		yield return new WaitForSeconds(1f);
		detailScreen.SetContent(today, tomo);
		StartCoroutine(ShowDetailScreen());
	}


	public IEnumerator ShowDetailScreen()
	{
		// Waits MAX_REWARD_TIME_COUNT + 1, that is 9 seconds, before hiding the detail screen.
		yield return new WaitForSeconds(MAX_REWARD_TIME_COUNT + 1);
		detailScreen.Show(false);
	}
	
	
	public void ShowView(bool show)
	{
		MainContainer.ShowScreenMask(show, false, false, null, null, 0.6f);
	}
	
	public void OnCloseClick()
	{
		actionHandler.handleAction(AC_CLOSE, null, this);
		DestroyItems ();
	}
	
	
	public void InitRewardCard(DailyBonusVO[] vo, int today)
	{
		DestroyItems ();
		// 前6个小宝箱
		for(int i= 0; i < vo.Length-1; i ++)
		{
			var item = GameObject.Instantiate(itemPrefab) as LoginRewardItem;
			item.gameObject.SetActive(true);
			item.transform.parent = cardGroup.transform;
			item.transform.localPosition = new Vector3(0,0,0);
			item.transform.localScale = new Vector3(1,1,1);
			item.SetContent(vo[i], today);
			rewardCardList.Add(item);			
		}
		
		// 最后一个大宝箱
		cardGroup.repositionNow = true;
		
		// Needs at least one entry, since the last one is read here.
		var cards = vo[vo.Length-1].reward.card;
		
		var adVO = vo[vo.Length-1];
		
		InitAdCard(adVO);
		
		// adCardName is used later in SetText's days-left line and changes only when a first card
		// exists.
		if(cards != null && cards[0] != null)
			adCardName = DataStr.getString("card.name."+cards[0].id);
	}
	
	private void InitAdCard(DailyBonusVO adVO)
	{
		
		// Returns with nothing shown if the entry, its reward or the ad card is null.
		if(adVO == null || adCard == null || adVO.reward == null)
			return;
		
		var reward = adVO.reward;
		
		if(reward.card != null &&  reward.card[0] !=null)
		{
			var vo = new GachaAdCardVO();
			vo.card = reward.card[0];
			
			adCard.gameObject.SetActive(true);
			
			adCard.SetAdContent(vo);
		}
	}
	
	private void SetVIPCountdown(int leftTimesInSecs)
	{
		// The VIP block shows only while feature 105 is on and the time left is not negative.
		if(ApplicationVO.IsFeatureOn(105))
		{
			if(leftTimesInSecs < 0)
			{
				VIPInfo.SetActive(false);
			}
			else
			{
				VIPInfo.SetActive(true);
				VIPCountdown.updateHandler += OnVIPCountdownBeat;
				VIPCountdown.timeSecs = leftTimesInSecs;
			}
		}
		else
		{
			VIPInfo.SetActive(false);
		}
	}
	
	private void OnVIPCountdownBeat(object sender, SimpleEventArgs args)
	{
		var downCounting =  VIPCountdown;
		int timesecs = downCounting.timeSecs;
		
		// The label updates only while time remains, so at 0 it keeps its last text.
		if(timesecs > 0)
		{
			string timeStr = Utils.FormatDowncount(timesecs, false);
			Utils.SetLabel(VIPLeftTime, timeStr);
		}
	}

	#region 详细内容

	public void ShowRewardDetial(RewardVO rewardVO)
	{
		rewardDetial.SetContent(rewardVO);
	}

	
	#endregion


	private void Resize()
	{
		// Without anchors this returns early, and the table reposition below is skipped too.
		if (resizeItems == null || resizeItems.Length < 1)
			return;

		bounsRoot.GetComponent<UITable>().Reposition();
		foreach (var uiAnchor in resizeItems)
			uiAnchor.Reanchor();
	}
}
