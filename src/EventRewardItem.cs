/*
 * One reward cell. It shows the first card of a RewardVO, or else its first extra item with an
 * x-count. For an extra item it chooses between an OTA icon and a locally loaded texture. Clicking
 * a card reward opens the card browser through facade notifications.
 */
using System;
using UnityEngine;
using PrideRo;

public class EventRewardItem : MonoBehaviour
{
	public Card cardItem;
	public UILabel qnyLabel;
	public EXT_UITexture itemIcon;
    public OTA_UITexture OTAItemIcon;

	private RewardVO rvo;

	public delegate void CardClickEvent(DeckItemVO card);

	void Start()
	{
		// The click handler is attached only when the object carries a UIClicker.
		if (gameObject.GetComponent<UIClicker>() != null)
		{
			gameObject.GetComponent<UIClicker>().singleClickHandler += OnCardClick;
		}
	}

	public void SetContent(RewardVO vo)
	{
		rvo = vo;
		if(vo.card != null && vo.card.Length > 0) {
            cardItem.SetContent(vo.card[0]);
			qnyLabel.gameObject.SetActive(false);
		} else if(vo.extra != null && vo.extra.Length > 0) {
			cardItem.gameObject.SetActive(false);
            if(vo.extra[0]==null)
                return;

            // fixData runs before subtype and fix_icon are read.
            vo.extra[0].fixData();
            if (ResourcePathConfig.IsOTAItem(vo.extra[0].subtype))
            {
                string atlas = string.Empty;
                string STRING_PREFIX = string.Empty;
                string icon = string.Empty;
                ResourcePathConfig.ItemPathConfig(1, vo.extra[0].subtype, ref atlas, ref STRING_PREFIX, ref icon);

                OTAItemIcon.gameObject.SetActive(true);
                OTAItemIcon.SetMiscRes(icon);
            }
            else
            {
                itemIcon.material = null;
                itemIcon.setTexture(TextureManager.Instance.GetTexture(vo.extra[0].fix_icon));
            }

			qnyLabel.gameObject.SetActive(true);
			Utils.SetLabel(qnyLabel, "x" + vo.extra[0].count);
		}
	}

	public void OnCardClick(object sender, EventArgs args)
	{
		// Only card rewards react to clicks. The flag is set before the two notifications are
		// sent. The panel's SetContent reselects whichever event's posID equals
		// EventCenterProxy.focusPosId.
		if(rvo.card != null && rvo.card.Length > 0) {
            EventCenterProxy.doNotClearFocusPosIdOnce = true;
            ApplicationFacade.Instance.SendNotification("set_current_active_posid_to_focus_id");
            ApplicationFacade.Instance.SendNotification("showCardBrowser", rvo.card[0]);
		}
	}
}
