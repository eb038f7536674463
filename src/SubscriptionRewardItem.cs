/*
 * One day cell in the subscription reward grid. SetContent shows either "today" or the day number,
 * the reward as a card or an extra item icon, and the quantity. It then sets the overlay from the
 * item's status: a dim mask, a check mark, or an unknown icon. startAnimate delays a one-time
 * transition for FirstMiss or FirstGet and then rewrites the status to Miss or Get on the shared
 * VO, so the transition is not replayed. Awake builds the mask material at instantiation, before
 * any SetContent call.
 */
using UnityEngine;
using System.Collections;

public class SubscriptionRewardItem : MonoBehaviour
{
	public UITexture dimMask;
	public EXT_UITiledSprite getCheck;
	
	public EXT_UITiledSprite goldenRing;		
	
	public UILabel todayLabel;		
	public UILabel dayNumLabel;		
	
	public UILabel labelQny;
	
	
	public EXT_UITexture itemIcon;		
	public Card cardItem;
	
	public EXT_UITiledSprite unknowIocon;
	
	private SubscriptionRewardItemVO data;
	
	void Awake()
	{
		initDimMask();
	}

	// Use this for initialization
	void Start () 
	{
		// Requires a UIEventListener component on the same GameObject.
		gameObject.GetComponent<UIEventListener>().onClick += onClick;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void onClick(GameObject obj)
	{
		// Only card rewards open the card browser; extra item rewards ignore the click.
		if (data.reward != null && data.reward.card != null)
		{
			ApplicationFacade.Instance.SendNotification("showCardBrowser", data.reward.card);
		}		
	}
	
	
	
	public void SetContent(SubscriptionRewardItemVO content)
	{
		data = content;	

		// With null content the method returns early and the widgets keep whatever they last
		// showed.
		if (data == null)
		{
			return;
		}
		
		if (data.isToday)
		{
			getCheck.alpha = 0f;
			unknowIocon.gameObject.SetActive(false);	
			todayLabel.gameObject.SetActive(true);	
			dayNumLabel.gameObject.SetActive(false);	
			goldenRing.gameObject.SetActive(true);			
		}
		else
		{
			todayLabel.gameObject.SetActive(false);	
			dayNumLabel.gameObject.SetActive(true);	
			dayNumLabel.text = data.day.ToString();
			goldenRing.gameObject.SetActive(false);			
		}		
				
		if (data.reward != null && data.reward.card != null)
		{
			cardItem.SetContent(data.reward.card, null);
		}			
		else if (data.reward != null && data.reward.extra != null)
		{
			cardItem.image.gameObject.SetActive(false);
			LoginRewardVO extraData = new LoginRewardVO();
			extraData.setValue(data.reward.extra.type, data.reward.extra.subtype, data.reward.extra.count);
			extraData.fixData();
			itemIcon.setTexturePath(extraData.fix_icon, false);
			if (extraData.count > 1)
			{
			}			
		}
		
		
		if (data.reward != null)
		{
		    // For example, a count of 3 shows "×3".
		    labelQny.text = "×"+ data.reward.count;
		}


		// Defaults are set first and each status then overrides them. Get adds the check over the
		// dim mask, Locked removes the mask, and UnKnow replaces the reward with the unknown icon.
		unknowIocon.gameObject.SetActive(false);
		getCheck.alpha = 0f;
		dimMask.alpha = 0.7058824f;
		
		if (data.status == SubscripitonRewardItemStatus.Get)
		{
			getCheck.alpha = 1f;	
		}
		else if (data.status == SubscripitonRewardItemStatus.Miss)
		{
		}
		else if (data.status == SubscripitonRewardItemStatus.Locked)
		{
			dimMask.alpha = 0f;
		} 
		else if (data.status == SubscripitonRewardItemStatus.UnKnow)
		{
			cardItem.image.gameObject.SetActive(false);
			unknowIocon.gameObject.SetActive(true);
			dimMask.alpha = 0f;
			itemIcon.enabled = false;
		}
		else if (data.status == SubscripitonRewardItemStatus.FirstMiss)
		{
		}	
		else if (data.status == SubscripitonRewardItemStatus.FirstGet)
		{
			
		}	
	}
	
	
	
	public void startAnimate(float delay)
	{
		// Invoke calls the method by name, so renaming doStartAnimate would stop the animation
		// without a compile error.
		Invoke("doStartAnimate", delay);
	}
	
	private void doStartAnimate()
	{
		// The mask starts clear and fades up to the dimmed opacity. The status becomes Miss, so a
		// later SetContent draws the finished state.
		if (data.status == SubscripitonRewardItemStatus.FirstMiss)
		{
			dimMask.alpha = 0;
			StartCoroutine("dimMaskFadeOut");
			data.status = SubscripitonRewardItemStatus.Miss;
		}
		else if (data.status == SubscripitonRewardItemStatus.FirstGet)
		{
			getCheck.alpha = 0f;	
			dimMask.alpha = 0f;
			Invoke("getCheckFadeIn", 0f);						
			data.status = SubscripitonRewardItemStatus.Get;
		}		
	}
	
	private void getCheckFadeIn()
	{
		// getCheck must carry TweenAlpha and TweenScale components.
		getCheck.GetComponent<TweenAlpha>().enabled = true;
		getCheck.GetComponent<TweenScale>().enabled = true;
	}
	
	IEnumerator dimMaskFadeOut()
	{
		// Runs 21 steps, 0.05 s apart, from clear to the same opacity SetContent uses; step 10 is
		// half of it.
		for (int i = 0; i <= 20; i++)
		{
			dimMask.alpha = (float)i/20f * 0.7058824f;
			yield return new WaitForSeconds(0.05f);		
		}
	}
	
	private void initDimMask()
	{
		// Each cell gets its own material with this shader and a dark colour that starts fully
		// transparent.
		Shader shader = Shader.Find("Unlit/Transparent Colored");
		dimMask.material = new Material(shader);
		dimMask.color = new Color(0.1f, .1f, .1f, 0f);		
	}
}
