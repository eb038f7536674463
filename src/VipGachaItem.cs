/*
 * One slot of the VIP gacha view, showing either a card or an item icon with a quantity. For items
 * on the dial it shows only xN; otherwise it compares the player's holding with the required
 * count, colors the label, shows a golden ring when enough are held, and records the result for
 * getIsAmountEnough.
 */
using UnityEngine;

public class VipGachaItem : MonoBehaviour
{
	public delegate void CardClickEvent(DeckItemVO card);
	public Card cardItem;
	public GameObject chosenEffect;
	public UILabel qnyLabel;
	public EXT_UITexture itemIcon;
	public OTA_UITexture ota_icon;
	public EXT_UITiledSprite goldenRing;

	private bool isAmountEnough;
	
	void Start()
	{
		if(gameObject.GetComponent<UIClicker>()!=null)
		{
			gameObject.GetComponent<UIClicker>().singleClickHandler += OnCardClick;
		}
		showAnimation(false);
	}

	/// <summary>
	/// Masked icons are drawn at half alpha.
	/// </summary>
	public void SetMask(bool flag)
	{
		if(flag)
		itemIcon.alpha=0.5f;
		else
		itemIcon.alpha = 1f;
	}

	/// <summary>
	/// The animator and the chosen effect switch together; Start turns both off.
	/// </summary>
	public void showAnimation(bool flag)
	{
		Animator panimator = gameObject.GetComponent<Animator>();
		if (panimator != null)
		{
			panimator.enabled = flag;
		} 
		chosenEffect.gameObject.SetActive(flag);
	}

	public bool getIsAmountEnough()
	{
		return isAmountEnough;
	}

	public void SetContent(QuestRewardNewVO vo, bool onDial=false)
	{
		goldenRing.gameObject.SetActive(false);
		// Card rewards leave isAmountEnough and the quantity label unchanged.
		if (vo.card != null)
		{
			cardItem.SetContent(vo.card);
		} 
		else if (vo.extra != null)
		{
			cardItem.gameObject.SetActive(false);
			LoginRewardVO itemVo = new LoginRewardVO();
			itemVo.setValue(vo.extra.type, vo.extra.subtype, vo.extra.count);
			itemVo.fixData();
			// OTA items load their icon as a misc resource; the rest use a direct texture path.
			if (ResourcePathConfig.IsOTAItem(vo.extra.subtype))
			{
				ota_icon.SetMiscRes(itemVo.fix_icon, false);
			} 
			else
			{
				itemIcon.setTexturePath(itemVo.fix_icon);
			}

			if (onDial)
			{
				qnyLabel.gameObject.SetActive(true);
				qnyLabel.text = "x"+vo.count.ToString();
			}
			else
			{
				qnyLabel.gameObject.SetActive(true);
				ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
				int count = itemProxy.GetItemCount(vo.extra.subtype);
				
				// Holding 7 of 5 shows 5/5 in green; holding 2 of 5 shows 2 in white and 5 in red.
				if (count>=vo.count)
				{
					isAmountEnough = true;
					goldenRing.gameObject.SetActive(true);
					count = vo.count;//如果ower道具的数量大于限制兑换的最大数量
					qnyLabel.text = "[00FF00]"+count.ToString()+"/"+vo.count.ToString();
				}else
				{
					isAmountEnough = false;
					qnyLabel.text = "[FFFFFF]"+count.ToString() + "/"+"[FF0000]" +vo.count.ToString();
				}
			}
		}
	}

	public void OnCardClick(object sender, System.EventArgs args)
	{
	}
}
