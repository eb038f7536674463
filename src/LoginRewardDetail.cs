/*
 * Shows a login reward popup with today's and tomorrow's rewards. SetContent fills each slot with
 * either an instantiated card or an item icon, then calls Show(true). OnEnable resets the alphas
 * and restarts the position tween. Update then fades the layers in stages, and the last stage
 * waits until OnTweenPositionFinished sets bReachEndPos. Show(false), called from OnClick, clears
 * timers, labels and icons and destroys the cards, while OnDisable resets alphas, colours and
 * tweens for the next showing.
 */
using UnityEngine;

using PrideRo;
public class LoginRewardDetail : MonoBehaviour
{
	public EXT_UITexture bgTexture;
	public EXT_UITexture spinBG;
	public Card cardPrefab;
	public Card todayCard;
	public Card tomoCard;
	public EXT_UITiledSprite border1;
	public EXT_UITiledSprite border2;
	public UILabel titleLabel;
	public UITexture bgBlack;
	public EXT_UITexture todayItemIcon;
	public UILabel todayRewardQnyLabel;
	public EXT_UITexture tomoItemIcon;
	public UILabel tomoRewardQnyLabel;
	public EXT_UITiledSprite checkMark;
	public EXT_UITexture bgMask;
	public GameObject detial;
	public GameObject todayGO;
	public GameObject tomoGO;
	public TweenAlpha spinBGTween;
	public GameObject tomoGOParent;
	public GameObject todayGOParent;
	
	public UILabel today0;
	public UILabel today1;
	public UILabel tomo;
	public UILabel bottom;
	public UILabel tomo1;
	public TweenPosition tweenPos;
	
	bool bReachEndPos = false;
	private OTA_UITexture ota_todayIcon;
	private OTA_UITexture ota_tommorowIcon;
		
	/// <summary>
	/// Each widget gets its own Material built from the shader. It starts fully transparent, so
	/// Update can raise its alpha from zero.
	/// </summary>
	void Awake()
	{
		Shader shader = Shader.Find("Unlit/Transparent Colored");
		
		bgBlack.material = new Material(shader);
		bgBlack.color = new Color(0.01f, 0.02f, 0.01f, 0.0f);
		
		bgMask.material = new Material(shader);
		bgMask.color = new Color(0.1f, 0.1f, 0.1f, 0.0f);
	}
	
	void Start()
	{
		// careTag is false, so every active widget under the today group is hidden, including
		// those tagged "dontfade".
		SetChildAlpha(todayGOParent, 0, false);
		if(todayCard != null)
		{
			todayCard.SetAlpha(0);
		}
	}
	
	/// <summary>
	/// Stage durations in seconds. Each matching timer below counts up from zero until it reaches
	/// its duration.
	/// </summary>
	float bgBlackFadeTime = 0.5f;
	float bgFadeTime = 0.5f;
	float checkMarkFadeTime = 1.0f;
	
	float bgBlackTimer = 0f;
	float bgTimer = 0f;
	float checkMarkTimer = 0F;
	float todayCardTimer = 0f;
	/// <summary>
	/// The tween slides the content from x = 365 to x = 250, which is 115 units to the left, with y
	/// unchanged.
	/// </summary>
	Vector3 startPos = new Vector3(365, -45.5f, 0 );
	Vector3 endPos = new Vector3(250, -45.5f, 0 );
	Color fontYellowColor = new Color(1f,209f/255f,144f/255f,1f);
	
	void ClearTimer()
	{		
		bgBlackTimer = 0f;
		bgTimer = 0f;
		checkMarkTimer = 0F;
		todayCardTimer = 0f;
	}
	
	/// <summary>
	/// Every stage but the last returns early, so the stages run strictly in sequence: black fade
	/// 0.5 s, background fade 0.5 s, today group fade 1 s, then the check mark stage. At 60 fps,
	/// with deltaTime about 0.0167, the black fade takes about 30 frames.
	/// </summary>
	void Update() 
	{		
		float ratio = 1f;
		if(bgBlackTimer < bgBlackFadeTime)
		{
			bgBlackTimer += Time.deltaTime;
			// Mathf.Lerp clamps t to [0, 1], so even if the timer overshoots, the alpha settles at
			// 219/255, about 0.86.
			ratio = Mathf.Lerp(0f, 219.0f/255, bgBlackTimer/0.5f);
			
			bgBlack.alpha = ratio;
			return;
		}
		
		if(bgTimer < bgFadeTime) 
		{
			bgTimer += Time.deltaTime;
			ratio = Mathf.Lerp(0f, 1.0f, bgTimer/0.5f);
			
			bgTexture.alpha = ratio;
			return;
		}
		
		// The timer equals zero only on the first frame of this stage, so the detail panel is
		// activated and the sound plays once per showing, until ClearTimer resets it.
		if(todayCardTimer < 1.0f && todayGOParent.gameObject.activeSelf)
		{
			if(todayCardTimer == 0f)
			{
				detial.SetActive(true);			
				SoundHelper.PlaySFX("SFX/Notify/LoginBonus", 1);	

			}
			todayCardTimer += Time.deltaTime;
			ratio = Mathf.Lerp(0f, 1.0f, todayCardTimer/1.0f);
			// careTag is true, so widgets tagged "dontfade" keep their current alpha.
			SetChildAlpha(todayGOParent, ratio, true);
			if(todayCard != null)
			{
				todayCard.SetAlpha(ratio);
			}
			
			return;
		}
	
		// This last stage has no early return and runs only after the tween has reached its end.
		// Once checkMarkTimer reaches checkMarkFadeTime, Update changes nothing further.
		if(checkMarkTimer < checkMarkFadeTime && bReachEndPos)
		{
			checkMarkTimer += Time.deltaTime;
			ratio = Mathf.Lerp(0f, 1.0f, checkMarkTimer/checkMarkFadeTime);
			
			// The mask trails the check mark by 0.35, so it starts below zero and ends at 0.65
			// when ratio reaches 1.
			bgMask.alpha = ratio - 0.35f;
			checkMark.alpha = ratio;
			
			SetChildAlpha(tomoGOParent, ratio, false);
			
			SetChildAlpha(bottom.gameObject, ratio, false);
			if(tomoCard != null)
			{
				tomoCard.SetAlpha(ratio);
			}
		}
	}
	
	/// <summary>
	/// GetComponentsInChildren with no includeInactive argument returns only active widgets,
	/// including any on go itself. Widgets under inactive objects keep their alpha.
	/// </summary>
	void SetChildAlpha( GameObject go, float alpha, bool careTag = false)
	{
		UIWidget[] widgetList = go.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget w in widgetList)
		{
			if(careTag)
			{
				if(w.gameObject.tag == "dontfade")
				{
					continue;
				}
			}
			w.alpha = alpha;
		}
	}
	
	
	public void OnEnable() 
	{
		bgTexture.setTexturePath("UI/combo_bg");
		bgTexture.alpha = 0.0f;
		checkMark.alpha = 0.0f;

		// The tween is restarted from startPos on every enable. bReachEndPos stays false until
		// OnTweenPositionFinished runs.
		if(tweenPos != null )
		{
			tweenPos.from = startPos;
			tweenPos.to = endPos;
			tweenPos.Play( true );
		}
		SetChildAlpha(tomoGOParent, 0f, false);
		if(tomoCard != null)
		{
			tomoCard.SetAlpha(0f);
		}
		SetChildAlpha(bottom.gameObject, 0f, false);
		// The today group must be active, because Update's today stage only runs while
		// todayGOParent is active.
		todayGOParent.SetActive(true);
		SetChildAlpha(todayGOParent, 0f, false);
		if(todayCard != null)
		{
			todayCard.SetAlpha(0f);
		}
	}
	
	/// <summary>
	/// Undoes the changes made by OnTweenPositionFinished: the yellow label colour is restored and
	/// today1 is shown again. Clearing bReachEndPos makes the check mark stage wait for the next
	/// tween.
	/// </summary>
	public void OnDisable()
	{
		TextureHelper.UnloadTexture(bgTexture);
		tweenPos.ResetToBegin();
		bReachEndPos = false;
		
		SetChildAlpha(tomoGOParent, 0f, false);
		if(tomoCard != null)
		{
			tomoCard.SetAlpha(0f);
		}
		SetChildAlpha(todayGOParent, 0f, false);
		if(todayCard != null)
		{
			todayCard.SetAlpha(0f);
		}
		todayGOParent.SetActive(false);
		SetChildAlpha(bottom.gameObject, 0f, false);
		
		bgMask.alpha = 0f;
		today0.color = fontYellowColor;
		today1.color = fontYellowColor;
		today1.gameObject.SetActive(true);		
		spinBGTween.ResetToBegin();
	}
	
	/// <summary>
	/// Snaps the today group to full alpha and zeroes the tomorrow group and bottom. The check mark
	/// stage in Update then fades them in from zero.
	/// </summary>
	public void OnTweenPositionFinished()
	{
		bReachEndPos = true;
		SetChildAlpha(tomoGOParent, 0f, false);
		if(tomoCard != null)
		{
			tomoCard.SetAlpha(0f);
		}
		SetChildAlpha(todayGOParent, 1f, true);
		if(todayCard != null)
		{
			todayCard.SetAlpha(1f);
		}
		SetChildAlpha(bottom.gameObject, 0f, false);	
		
		today0.color = Color.white;
		today1.gameObject.SetActive( false );
		today1.color = Color.white;	
	}
	
	void SetText(int today)
	{
		PrideRo.Utils.SetLabel(titleLabel, DataStr.getString("login.statusReward.title", today));
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, and the fields keep pointing at the destroyed
	/// objects. Unity's overloaded null check later reports them as null.
	/// </summary>
	void DestroyCards()
	{
		if(todayCard != null && todayCard.gameObject != null)
		{
			Destroy(todayCard.gameObject);
		}
		
		if(tomoCard != null && tomoCard.gameObject != null)
		{
			Destroy(tomoCard.gameObject);
		}
	}
	
	/// <summary>
	/// For each day, a card reward takes precedence over an extra reward, and only the first
	/// element of either array is shown. The quantity label is written only when the count exceeds
	/// 1, so it keeps whatever text it had before, which Show(false) empties.
	/// </summary>
	public void SetContent(DailyBonusVO today, DailyBonusVO tomo)
	{
		
		// Both borders go back to the normal sprite first, so a day without a card does not keep
		// an earlier card's border.
		border1.spriteName = BorderSpriteName.normal1;
		border2.spriteName = BorderSpriteName.normal1;
		
		SetText(today.day);
		
		if(today.reward.card !=null && today.reward.card.Length >0)
		{
			border1.spriteName = BorderSpriteName.getSpriteByBorderType1(today.reward.card[0].borderType);
			
			// The new card is parented under todayGO with zero local position and unit scale.
			// Show(false) destroys it through DestroyCards.
			todayCard = Instantiate(cardPrefab) as Card;	
			
			todayCard.transform.parent = todayGO.transform;
			todayCard.transform.localPosition =  new Vector3(0 , 0, 0);
			todayCard.transform.localScale = new Vector3(1 , 1, 1);
			
			todayCard.mSize = Card.CardSizeT.SIZE_126_126;
			
			todayCard.SetContent(today.reward.card[0]);
			
			if(today.qny > 1)
			{
				todayRewardQnyLabel.text = "X " + today.qny.ToString();
			}
		}
		else if(today.reward.extra !=null && today.reward.extra.Length >0)
		{
			LoginRewardVO reward = new LoginRewardVO();
			RewardBaseVO rbv = today.reward.extra[0];
            reward.setValue(rbv.type, rbv.subtype, rbv.count);
			reward.fixData();
			
			// OTA items are drawn through the icon's OTA_UITexture component, which is looked up
			// once and cached. Its texture alpha starts at 0.
			if(ResourcePathConfig.IsOTAItem(rbv.subtype))
			{
			    if(ota_todayIcon == null)
			    {
			        ota_todayIcon = todayItemIcon.gameObject.GetComponent<OTA_UITexture>();
			    }
			    ota_todayIcon.SetMiscRes(reward.fix_icon);
			    ota_todayIcon.texture.alpha = 0.0f;
			}
			else
			{
 	            todayItemIcon.setTexturePath(reward.fix_icon);    
			}
			
			if(reward.count > 1)
			{
				todayRewardQnyLabel.text = "X " + reward.count.ToString();
			}
		}
		
		if(tomo.reward.card !=null && tomo.reward.card.Length >0)
		{
			border2.spriteName = BorderSpriteName.getSpriteByBorderType1(tomo.reward.card[0].borderType);
			
			tomoCard = Instantiate(cardPrefab) as Card;	
			
			tomoCard.transform.parent = tomoGO .transform;
			tomoCard.transform.localPosition =  new Vector3(0 , 0, 0);
			tomoCard.transform.localScale = new Vector3(1 , 1, 1);
			
			tomoCard.mSize = Card.CardSizeT.SIZE_126_126;
			
			tomoCard.SetContent(tomo.reward.card[0]);
			
			if(tomo.qny > 1)
			{
				tomoRewardQnyLabel.text = "X " + tomo.qny.ToString();
			}
		}
		else if(tomo.reward.extra != null && tomo.reward.extra.Length >0)
		{
			// When tomorrow's reward is an item, any tomorrow card still referenced is destroyed
			// before the icon is set.
			if(tomoCard != null && tomoCard.gameObject != null)
			{
				Destroy(tomoCard.gameObject);
			}
			LoginRewardVO reward = new LoginRewardVO();
			RewardBaseVO rbv = tomo.reward.extra[0];
			reward.setValue(rbv.type, rbv.subtype, rbv.count);
			reward.fixData();
			if(ResourcePathConfig.IsOTAItem(rbv.subtype))
			{
			    if(ota_tommorowIcon == null)
			    {
			        ota_tommorowIcon = tomoItemIcon.gameObject.GetComponent<OTA_UITexture>();
			    }
			    ota_tommorowIcon.SetMiscRes(reward.fix_icon);
			    ota_tommorowIcon.texture.alpha = 0.0f;
			}
			else
			{
 	            tomoItemIcon.setTexturePath(reward.fix_icon);    
			}
			
			if(reward.count > 1)
			{
				tomoRewardQnyLabel.text = "X " + reward.count.ToString();
			}
		}
		
		spinBG.setTexturePath("Effect/box_light_big");
		spinBG.alpha = 0.0f;
		
		// Activating the object runs OnEnable if it was inactive, which starts the tween and
		// resets alphas.
		Show(true);
	}
	
	/// <summary>
	/// On hide, ClearTimer makes the next showing replay every fade stage from the beginning.
	/// </summary>
	public void Show(bool flag)
	{
		this.gameObject.SetActive(flag);
		
		if(flag == false)
		{
			ClearTimer();
			tomoRewardQnyLabel.text = string.Empty;
			todayRewardQnyLabel.text = string.Empty;
			tomoItemIcon.setTexture(null);
			todayItemIcon.setTexture(null);	
			
			DestroyCards();
		}
		else
		{
			if(tomoCard != null)
			{
				tomoCard.SetAlpha(0f);
			}
		}
	}
	
	public void OnClick()
	{
		Show(false);
	}
}
