/*
 * Drives the Christmas festival screen. SetContent fills the labels, the festival textures, the
 * draw carousel (FestivalDraw) and the reward scroll list (FestivalReward entries), and keeps the
 * info object for later frames. A draw runs as a chain of coroutines: FlipItems starts
 * OnRoundBegin, which plays the draw and, when a card is won, reveals the reward and sends
 * module_get_new_card with touch still disabled. FocusNextReward later continues with OnRoundNext,
 * and OnRoundEnd advances the carousel and re-enables touch. Each frame, LateUpdate animates the
 * burn slider from the stored info, shows the focus effect once the list has been focused for 0.3
 * s, and flips rewards back when the burn runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class ChristmasView : MonoBehaviour
{
	[Header("OTA Textures")]
	public OTA_UITexture background;
	public OTA_UITexture textureGet;
	public OTA_UITexture textureMiss;
	public OTA_UITexture textureCard;
	public OTA_UITexture textureItem0;
	public OTA_UITexture textureItem1;
	public OTA_UITexture textureItem2;
	public OTA_UITexture backgroundBottom;
	public OTA_UITexture backgroundRight;

	[Header("Labels")]
	public UILabel labelTitle;
	public UILabel labelFlipGems;
	public UILabel labelFlipItems;
	public UILabel labelRefreshGems;
	public UILabel labelRefreshItems;
	public UILabel labelItemCount;

	[Header("ScrollView")]
	public CircleScrollList scrollFocus;
	public FestivalReward rewardPrefab;

	[Header("Effect")]
	public GameObject effectFocus;

	[Header("Bottom")]
	public FestivalDraw drawGroup;
	public UISlider sliderBurn;
	public ChristmasState effectBurn;

	private FestivalInfoVO mInfo;

	/// <summary>
	/// Seconds the scroll list has been focused. LateUpdate shows effectFocus once this passes 0.3
	/// and pins it at 1. OnRoundBegin sets it to float.MinValue, so adding frame times cannot lift
	/// it above 0.3 until the list loses focus and it resets to 0.
	/// </summary>
	private float effectDelay = 0;

	private void Start()
	{
		// Scales the draw area to the screen width, less a 132 margin, against a 1004 design
		// width; for example a 1136-wide screen gives (1136 - 132) / 1004 = 1.
		drawGroup.transform.localScale = (UIRoot.screenWidth - 132f) / 1004f * Vector3.one;
	}
	/// 右侧主界面内容
	public void SetContent(FestivalInfoVO vo)
	{
		// Stored for LateUpdate and FlipRewardContent, which read the burn fields and the star
		// position from it.
		mInfo = vo;

		drawGroup.SetContent(vo);
		// Starts the slider at the burn fraction, and LateUpdate then eases it toward the live
		// value; for example 50 of 200 gives 0.25.
		sliderBurn.sliderValue = (float)vo.curBurnScore / (float)vo.score2Burn;

		SetRewardContent(vo);

		labelTitle.text = vo.title;
		labelFlipGems.text = "-" + vo.gemCost;
		labelFlipItems.text = "-" + vo.itemCost;
		labelRefreshGems.text = "-" + vo.refreshCostGems;
		labelRefreshItems.text = "-" + vo.refreshItemCost;

		var homeProxy = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
		// Festival textures are keyed by the festival id from the home data; without that id the
		// current textures stay as they are.
		if(homeProxy.loadInfoVO != null && homeProxy.loadInfoVO.festival_info != null)
		{
			var festId = homeProxy.loadInfoVO.festival_info.id;
			backgroundRight.SetMiscRes("festival_bg_right_" + festId, false, AssetPoolId.DEFAULT, true);
			backgroundBottom.SetMiscRes("festival_bg_bottom_" + festId, false, AssetPoolId.DEFAULT, true);
			background.SetMiscRes("festival_bg_" + festId, false, AssetPoolId.DEFAULT, true);
			textureCard.SetMiscRes("festival_card_" + festId, false, AssetPoolId.DEFAULT, true);
			// Through these callbacks the get and miss icons are resized to the native pixel size
			// of their loaded textures.
			textureGet.SetMiscRes("festival_icon_get_" + festId, false, AssetPoolId.DEFAULT, true, OnSetGetTexture);
			textureMiss.SetMiscRes("festival_icon_miss_" + festId, false, AssetPoolId.DEFAULT, true, OnSetMissTexture);
		}

		UISprite sp = null;
		// All three cost icons show the same cost item, and the same sprite variable is passed by
		// ref to each call.
		Image_Helper.SetItemTexture(vo.costItemId, ref textureItem0, ref sp);
		Image_Helper.SetItemTexture(vo.costItemId, ref textureItem1, ref sp);
		Image_Helper.SetItemTexture(vo.costItemId, ref textureItem2, ref sp);
	}

	private void OnSetGetTexture(Texture texture)
	{
		textureGet.GetComponent<UITexture>().MakePixelPerfect();
	}

	private void OnSetMissTexture(Texture texture)
	{
		textureMiss.GetComponent<UITexture>().MakePixelPerfect();
	}

	/// 奖品
	public void SetRewardContent(FestivalInfoVO vo)
	{
		// Reuses the existing list entries and instantiates only the missing ones; with 3 entries
		// and 5 cards, entries 0 to 2 are updated and two prefabs are added.
		for(int i = 0; i < vo.cardsInfo.Length; i++)
		{
			FestivalReward curr;
			if(i >= scrollFocus.itemsList.Count)
			{
				curr = Instantiate(rewardPrefab) as FestivalReward;
				scrollFocus.AddItem(curr.gameObject);
			}
			else
			{
				curr = scrollFocus.itemsList[i].GetComponent<FestivalReward>();
			}

			curr.SetContent(vo.cardsInfo[i]);
		}

		// Trims surplus entries from the end so the list length equals the card count; for example
		// 7 entries and 5 cards removes two.
		while(scrollFocus.itemsList.Count > vo.cardsInfo.Length)
		{
			scrollFocus.RemoveAt(scrollFocus.itemsList.Count - 1);
		}

		// Focus is placed on the entry at the current step, the same index that OnRoundBegin
		// reveals.
		scrollFocus.focusIndex = vo.step;
		scrollFocus.Layout();

		labelItemCount.text = vo.itemLeft.ToString();
	}

	/// <summary>
	/// Turns rewards from index from onward. With null cards every entry is turned face down;
	/// otherwise an entry is revealed only where cards has a non-null value at that index. The
	/// entry at curStar7Pos - 1 is skipped, so curStar7Pos acts as a 1-based position. This reads
	/// mInfo, so SetContent must have run first.
	/// </summary>
	public void FlipRewardContent(int from, FestivalRewardVO[] cards)
	{
		for(int i = from; i < scrollFocus.itemsList.Count; i++)
		{
			if(i == mInfo.curStar7Pos - 1)
			{
				continue;
			}

			var curr = scrollFocus.itemsList[i].GetComponent<FestivalReward>();
			if(curr == null)
			{
				continue;
			}

			if(cards == null)
			{
				curr.FlipReverse();
			}
			else if(i < cards.Length && cards[i] != null)
			{
				curr.Flip(cards[i].card);
			}
		}
	}

	public void FlipItems(FestivalFlipVO vo)
	{
		labelItemCount.text = vo.itemLeft.ToString();
		StartCoroutine(OnRoundBegin(vo));
	}

	/// <summary>
	/// Touch stays disabled through the 1.5 s draw animation. When a card is won it also stays
	/// disabled after this coroutine ends, because only OnRoundEnd enables it again.
	/// </summary>
	private IEnumerator OnRoundBegin(FestivalFlipVO vo)
	{
		/// 禁用点击事件
		MainContainer.DisableTouch(true);
		{
			// 调用DrawGroup的 Flip
			drawGroup.Flip(vo);

			yield return new WaitForSeconds(0.2f);
			//点击抽奖后的 bounce 特效
			effectBurn.Bounce();

			yield return new WaitForSeconds(1.3f);
		}
		if(vo.card == null)
		{
			StartCoroutine(OnRoundEnd(vo));
			yield break;
		}

		// 如果抽到了高分卡片，走下面的流程

		FestivalReward toFlip = null;
		// The reward at the step index is revealed only if that entry exists and still shows its
		// back, and the focus effect is hidden during the reveal.
		if(vo.step < scrollFocus.itemsList.Count)
		{
			toFlip = scrollFocus.itemsList[vo.step].GetComponent<FestivalReward>();
		}
		if(toFlip != null && toFlip.isOpposite)
		{
			effectDelay = float.MinValue;
			effectFocus.gameObject.SetActive(false);

			toFlip.Flip(vo.card);
			yield return new WaitForSeconds(0.8f);
		}

		// The won card is handed on as a one-element array, and the round continues later through
		// FocusNextReward.
		DeckItemVO[] decks = new DeckItemVO[] {vo.card};
		ApplicationFacade.Instance.SendNotification("module_get_new_card", decks);
	}

	public void FocusNextReward(FestivalFlipVO vo)
	{
		// When a card was won, moves focus to the next reward after short pauses; if the won
		// reward was the last entry, it requests fresh Christmas data instead. Either way the
		// round finishes with OnRoundEnd.
		StartCoroutine(OnRoundNext(vo));
	}

	/// 这一块是获得卡片信息显示后的动作
	private IEnumerator OnRoundNext(FestivalFlipVO vo)
	{
		// 没有拿到新卡片，这里直接结束
		if(vo.card == null)
		{
			StartCoroutine(OnRoundEnd(vo));
			yield break;
		}

		// 拿到了新卡片
		if(vo.step + 1 < scrollFocus.itemsList.Count)
		{
			MainContainer.DisableTouch(true);
			yield return new WaitForSeconds(0.2f);

			MainContainer.DisableTouch(true, 0);
			// With 5 entries and step 3, focus moves to entry 4; at step 4 no entry follows, so
			// the else branch requests new data instead.
			scrollFocus.focusIndex = vo.step + 1; // 跳下一个信息格
			yield return new WaitForSeconds(0.6f);
		}
		// 大奖信息到这就结束了
		else
		{
			FestivalProxy.Instance.RequestChristmas();
		}

		StartCoroutine(OnRoundEnd(vo));
	}

	private IEnumerator OnRoundEnd(FestivalFlipVO vo)
	{
		// Advances the carousel one slot before touch is given back, so the next draw happens on
		// the new centre row.
		drawGroup.Round();
		MainContainer.DisableTouch(false);

		yield break;
	}

	private void OnClickHomeBtn(GameObject sender)
	{
		ApplicationFacade.Instance.SendNotification("sideBarClick", "module_home");
	}

	private void LateUpdate()
	{
		if(scrollFocus.isFocus)
		{
			if((effectDelay += Time.deltaTime) > 0.3f)
			{
				effectDelay = 1;
				effectFocus.gameObject.SetActive(true);
			}
		}
		if(!scrollFocus.isFocus)
		{
			effectDelay = 0;
			effectFocus.gameObject.SetActive(false);
		}

		// The burn bar only runs when score2Burn is positive. While burning, the live score is the
		// stored score less the time since fixTime multiplied by costScorePerSec. For example, 100
		// stored at 2 per second with 10 s elapsed gives 80, and with score2Burn 200 the slider
		// eases toward 0.4.
		if(mInfo != null && mInfo.score2Burn > 0)
		{
			float burnScore = mInfo.curBurnScore;
			if(mInfo.curBurnState)
			{
				burnScore = mInfo.curBurnScore - (Time.realtimeSinceStartup - mInfo.fixTime) * mInfo.costScorePerSec;
			}

			// A lerp factor of deltaTime × 2 closes part of the gap each frame instead of jumping
			// straight to the target.
			sliderBurn.sliderValue = Mathf.Lerp(sliderBurn.sliderValue, burnScore / mInfo.score2Burn, Time.deltaTime * 2f);
			// The burn effect follows the slider only while burning, and is scaled to 0 otherwise.
			effectBurn.Scale(mInfo.curBurnState ? sliderBurn.sliderValue : 0f, true);
			effectBurn.gameObject.SetActive(true);

			// When the score runs out and no burnLock holds, burning stops and rewards from
			// curStep onward are turned face down. Clearing curBurnState keeps this from repeating
			// on the next frame.
			if(mInfo.curBurnState && burnScore <= 0f && !mInfo.burnLock)
			{
				mInfo.curBurnState = false;
				mInfo.curBurnScore = 0;
				FlipRewardContent(mInfo.curStep, null);
			}
		}
	}

	private void OnDisable()
	{
		// Hides the burn effect while the view is disabled; LateUpdate shows it again once info
		// with a positive score2Burn is present.
		effectBurn.gameObject.SetActive(false);
	}
}
