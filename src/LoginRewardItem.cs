/*
 * Renders one day tile in the login reward calendar. SetContent stores the DailyBonusVO and the
 * current day, then sets state markers through ActivateCard and shows the card or item icon. When
 * a UIClicker is present, clicking a card reward sends a "showCardBrowser" notification with that
 * card.
 */
using System;
using UnityEngine;

public class LoginRewardItem : MonoBehaviour
{
  public Card cardItem;
  public UITexture getBonusCheckMask;
  public EXT_UITiledSprite goldenRing;
  public EXT_UITiledSprite getBonusCheck;
  public UILabel todayLabel;
  public UILabel curDayLabel;
  public UILabel qnyLabel;
  public EXT_UITexture itemIcon;
  public delegate void CardClickEvent(DeckItemVO card);


  private int curDay;
  private int toDay;
  private DailyBonusVO bonusVO;
  private OTA_UITexture ota_itemIcon;


  private void Start()
  {
    if (base.gameObject.GetComponent<UIClicker>() != null)
    {
      base.gameObject.GetComponent<UIClicker>().singleClickHandler += OnCardClick;
    }
  }


  /// <summary>
  /// The tint alpha 0.7058824 equals 180/255. A new Material is created on every call.
  /// </summary>
  private void SetCheckMask()
  {
    Shader shader = Shader.Find("Unlit/Transparent Colored");

    this.getBonusCheckMask.material = new Material(shader);
    this.getBonusCheckMask.color = new Color(0.1f, 0.1f, 0.1f, 0.7058824f);
  }


  public void SetContent(DailyBonusVO vo, int today)
  {
    bonusVO = vo;
    curDay = vo.day;
    toDay = today;
    ActivateCard();

    if (vo.reward.card != null && vo.reward.card.Length > 0)
    {
      cardItem.SetContent(vo.reward.card[0]);
      if (vo.qny > 1)
      {
        qnyLabel.text = "X " + vo.qny.ToString();
      }
    }
    else if (vo.reward != null && vo.reward.extra != null && vo.reward.extra.Length > 0)
    {
      // Extra rewards hide the card and show the item icon instead, using the first extra entry
      // only.
      cardItem.gameObject.SetActive(false);
      RewardBaseVO extraReward = vo.reward.extra[0];
      LoginRewardVO loginRewardVO = new LoginRewardVO();
      loginRewardVO.setValue(extraReward.type, extraReward.subtype, extraReward.count);
      loginRewardVO.fixData();
      if(ResourcePathConfig.IsOTAItem(extraReward.subtype))
      {
        if(ota_itemIcon == null)
        {
            ota_itemIcon = itemIcon.gameObject.GetComponent<OTA_UITexture>();
        }
        ota_itemIcon.SetMiscRes(loginRewardVO.fix_icon);
      }
      else
      {
        itemIcon.setTexturePath(loginRewardVO.fix_icon);    
      }
      
      if (loginRewardVO.count > 1)
      {
        qnyLabel.text = "X " + loginRewardVO.count.ToString();
      }
    }
  }


  /// <summary>
  /// Compares the tile's day with today. For example, with today 3: day 2 shows its number, the
  /// check and the dark mask; day 3 shows the today label and golden ring; day 5 shows only its
  /// number. curDay and toDay must be set first, as SetContent does.
  /// </summary>
  public void ActivateCard()
  {
    this.todayLabel.gameObject.SetActive(curDay == toDay);
    this.curDayLabel.text = this.curDay.ToString();
    this.curDayLabel.gameObject.SetActive(curDay != toDay);
    this.goldenRing.gameObject.SetActive(curDay == toDay);
    this.getBonusCheckMask.gameObject.SetActive(curDay < toDay);
    SetCheckMask();
    this.getBonusCheck.gameObject.SetActive(curDay < toDay);
  }


  public void OnCardClick(object sender, EventArgs args)
  {
    // Each link is checked, so tiles with item rewards or no content ignore the click.
    if (bonusVO != null && bonusVO.reward != null && bonusVO.reward.card != null && bonusVO.reward.card.Length > 0 && bonusVO.reward.card[0] != null)
    {
      ApplicationFacade.Instance.SendNotification("showCardBrowser", bonusVO.reward.card[0]);
    }
  }
}
