/*
 * Runs the festival flip screen: a bottom draw group, a scroll list of reward cards that keeps one
 * entry in focus, and a focus effect. SetContent fills all of these and loads textures keyed by
 * the festival id from HomeProxy. A round spans two calls. FlipItems disables touch, plays the
 * draw, flips the focused entry if it is face down, and sends module_get_new_card when a card was
 * won. FocusNextReward then moves focus to the next step or requests new data, and OnRoundEnd
 * re-enables touch.
 */
using UnityEngine;
using System.Collections;

public class HalloweenView : MonoBehaviour
{
	[Header("OTA Textures")]
	public OTA_UITexture background;
	
	public OTA_UITexture textureGet;
	public OTA_UITexture textureMiss;
	
	[Header("Labels")]
	public UILabel labelTitle;
	public UILabel labelFlipGems;
	public UILabel labelRefreshGems;
	
	[Header("ScrollView")]
	public HScrollListFocus scrollFocus;
	public FestivalReward rewardPrefab;
	
	[Header("Effect")]
	public GameObject effectFocus;
	
	[Header("Bottom")]
	public FestivalDraw drawGroup;
	/// <summary>
	/// Seconds the list has held its focus. LateUpdate shows the effect once this passes 0.3, and
	/// float.MinValue holds the effect off.
	/// </summary>
	float effectDelay = 0.0f;
	
	public void SetContent(FestivalInfoVO vo)
	{
		drawGroup.SetContent(vo);
		
		SetRewardContent(vo, true);
		
		labelTitle.text = vo.title;
		
		labelFlipGems.text = "-" + vo.gemCost;
		labelRefreshGems.text = "-" + vo.refreshCostGems;

		HomeProxy homeProxy = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
		if (homeProxy.loadInfoVO != null && homeProxy.loadInfoVO.festival_info != null)
		{
			int id = homeProxy.loadInfoVO.festival_info.id;
			background.SetMiscRes("festival_bg_" + id, false, AssetPoolId.DEFAULT, true);
			
			// When each icon texture arrives, the callbacks below resize its UITexture to
			// pixel-perfect.
			textureGet.SetMiscRes("festival_icon_get_" + id, false, AssetPoolId.DEFAULT, true, OnSetGetTexture);
			textureMiss.SetMiscRes("festival_icon_miss_" + id, false, AssetPoolId.DEFAULT, true, OnSetMissTexture);
		}
	}
	
	void OnSetGetTexture(Texture texture)
	{
		(textureGet).GetComponent<UITexture>().MakePixelPerfect();
	}
	
	void OnSetMissTexture(Texture texture)
	{
		(textureMiss).GetComponent<UITexture>().MakePixelPerfect();
	}
	
	public void SetRewardContent(FestivalInfoVO vo, bool reset = false)
	{
		for (int i = 0; i < vo.cardsInfo.Length; i++)
		{
			FestivalReward item;
			// Existing list entries are reused by index, and new ones are created only past the
			// current count. Trailing extras are removed below, so the list ends with exactly one
			// entry per card info.
			if (i >= scrollFocus.itemsList.Count)
			{
				item = Instantiate(rewardPrefab) as FestivalReward;
				scrollFocus.AddItem(item.gameObject);
			}
			else
			{
				item = scrollFocus.itemsList[i].GetComponent<FestivalReward>();
			}
			
			item.SetContent(vo.cardsInfo[i]);
		}
		
		while (scrollFocus.itemsList.Count > vo.cardsInfo.Length)
		{
			scrollFocus.RemoveItemAt(scrollFocus.itemsList.Count - 1, true);
		}
		
		if (reset)
		{
			scrollFocus.ResetFocus();
			scrollFocus.repositionNow = true;
		}
		
		// The focused entry is always the current step.
		scrollFocus.focusIndexAlways = vo.step;
	}
	
	public void FlipItems(FestivalFlipVO vo)
	{
		StartCoroutine(OnRoundBegin(vo));
	}
	
	IEnumerator OnRoundBegin(FestivalFlipVO vo)
	{
		MainContainer.DisableTouch(true);
		
		drawGroup.Flip(vo);
		
		yield return new WaitForSeconds(1.5f);
		
		// No card means nothing to reveal, so the round ends and touch is restored.
		if (vo.card == null)
		{
			StartCoroutine(OnRoundEnd(vo));
			yield break;
		}
		
		FestivalReward item = null;
		
		if (vo.step < scrollFocus.itemsList.Count)
		{
			item = scrollFocus.itemsList[vo.step].GetComponent<FestivalReward>();
		}
		
		// Only a face-down entry is flipped. Setting effectDelay to float.MinValue stops
		// LateUpdate from re-showing the focus effect, since adding frame times cannot bring it
		// above 0.3. The effect stays hidden until focus is lost and the delay resets to 0.
		if (item != null && item.isOpposite)
		{
			effectDelay = float.MinValue;
			effectFocus.gameObject.SetActive(false);
			item.Flip(vo.card);
			
			yield return new WaitForSeconds(0.8f);
		}
		
		DeckItemVO[] decks = new DeckItemVO[] { vo.card };
		ApplicationFacade.Instance.SendNotification("module_get_new_card", decks);
	}
	
	public void FocusNextReward(FestivalFlipVO vo)
	{
		StartCoroutine(OnRoundNext(vo));
	}
	
	IEnumerator OnRoundNext(FestivalFlipVO vo)
	{
		if (vo.card == null)
		{
			StartCoroutine(OnRoundEnd(vo));
			yield break;
		}
		
		// If another step exists, focus moves to it after a short pause. At the last step, new
		// festival data is requested instead.
		if (vo.step + 1 < scrollFocus.itemsList.Count)
		{ 
			MainContainer.DisableTouch(true);
			yield return new WaitForSeconds(0.2f);
			
			MainContainer.DisableTouch(true, 0);
			scrollFocus.focusIndexAlways = vo.step + 1;
			yield return new WaitForSeconds(0.6f);
			
		}
		else
		{
			FestivalProxy.Instance.RequestHalloween();
		}
		
		
		StartCoroutine(OnRoundEnd(vo));

	}
	
	IEnumerator OnRoundEnd(FestivalFlipVO vo)
	{
		drawGroup.Round();
		MainContainer.DisableTouch(false);
		yield break;
	}
	
	void OnClickHomeBtn(GameObject sender)
	{
		ApplicationFacade.Instance.SendNotification("sideBarClick", "module_home");
	}
	
	void LateUpdate()
	{
		if (scrollFocus.isFocusInAlways)
		{
			// At 60 frames per second the delay gains about 0.017 per frame, so the effect appears
			// after about 18 frames of steady focus. After that the delay is held at 1.0.
			if ((effectDelay += Time.deltaTime) > 0.3f)
			{
				effectDelay = 1.0f;
				effectFocus.gameObject.SetActive(true);
			}
		}
		else if (!scrollFocus.isFocusInAlways)
		{
			effectDelay = 0.0f;
			effectFocus.gameObject.SetActive(false);
		}
	}

}
