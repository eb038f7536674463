/*
 * Header strip for arena and quest screens that shows deck rank, attack, HP, battle points and
 * tickets. SetContent reads the current PlayerInfo and chooses between normal and nightmare battle
 * points, which swaps both the icon and the current/max pair; it then shows or hides the ticket
 * count. Awake binds up to four optional hotspots, each of which only opens a close-only info
 * dialog. UpdateTickets can also be called on its own to refresh the ticket count.
 */
using UnityEngine;

public class ArenaTopInfo : MonoBehaviour
{

    public UILabel totalATK;
    public UILabel totalHP;
    public UILabel lb_tickets;
    public UILabel lb_rank;
    public GameObject bpIcon;
    public EXT_UITexture nbpIcon;
    public UILabel lb_bp;

    public GameObject clicked1;
    public GameObject clicked2;
    public GameObject clicked3;
    public GameObject clicked4;

    public GameObject ticketNode;

    void Awake()
    {
        // Each hotspot is optional, and assigning onClick replaces any handler already set on that
        // listener.
        if (clicked1 != null)
        {
            UIEventListener.Get(clicked1).onClick = OnClick1;
        }
        if (clicked2 != null)
        {
            UIEventListener.Get(clicked2).onClick = OnClick2;
        }
        if (clicked3 != null)
        {
            UIEventListener.Get(clicked3).onClick = OnClick3;
        }
        if (clicked4 != null)
        {
            UIEventListener.Get(clicked4).onClick = OnClick4;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// With no PlayerInfo, the rank, stat and point labels keep their old text, but the ticket part
    /// still runs.
    /// </summary>
    public void SetContent(bool isArena = true, bool bShowTicket = true)
    {
        PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
        if (playerInfo != null)
        {
            lb_rank.text = DeckRankUtil.GetDeckRank(playerInfo.deckRank.ToLower());
            PrideRo.Utils.SetLabel(totalATK, playerInfo.deckATK);
            PrideRo.Utils.SetLabel(totalHP, playerInfo.deckHP);
            // Nightmare points apply only outside arena mode and only while the stored quest mode
            // is nightmare, so arena headers always show normal points.
            bool bIsNightmare = !isArena &&
                PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare;
            if (bpIcon != null)
            {
                bpIcon.SetActive(!bIsNightmare);
            }
            if (nbpIcon != null)
            {
                nbpIcon.gameObject.SetActive(bIsNightmare);
            }
            if (bIsNightmare)
            {
                // The nightmare icon path is "Item/33".
                nbpIcon.setTexturePath("Item/" + 33, false);
            }
            // With the VIP raise enabled, its string goes between the slash and the maximum, and
            // the text is closed with the NGUI "[-]" tag: curBP 5 and maxBP 10 give "5/" + s +
            // "10[-]". The plain normal case is just "5/10".
            if (GDSProxy.Instance.IsVipRaiseTotalEnabled((PlayerInfoProxy.Instance().data)))
            {
                string s = GDSProxy.Instance.GetVipRaiseTotalEnabledString();
                if (bIsNightmare)
                {
                    PrideRo.Utils.SetLabel(lb_bp, playerInfo.curNBP + "/" + s +
                        playerInfo.maxNBP + "[-]");
                }
                else
                {
                    PrideRo.Utils.SetLabel(lb_bp, playerInfo.curBP + "/" + s +
                        playerInfo.maxBP + "[-]");
                }
            }
            else if (bIsNightmare)
            {
                PrideRo.Utils.SetLabel(lb_bp, playerInfo.curNBP + "/" + playerInfo.maxNBP +
                    "[-]");
            }
            else
            {
                PrideRo.Utils.SetLabel(lb_bp, playerInfo.curBP + "/" + playerInfo.maxBP);
            }
        }

        if (ticketNode != null)
        {
            ticketNode.gameObject.SetActive(bShowTicket);
        }
        // Tickets are refreshed only when the ticket node is shown.
        if (bShowTicket)
        {
            UpdateTickets();
        }
    }

    public void UpdateTickets()
    {
        ItemProxy itemProxy = (ItemProxy)ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME);
        if (itemProxy != null)
        {
            // The ticket count is item id 3; if the proxy or the item is missing, the label keeps
            // its previous value.
            ItemVO itemVO = itemProxy.FindItem(3);
            if (itemVO != null)
            {
                PrideRo.Utils.SetLabel(lb_tickets, itemVO.itemCount);
            }
        }
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification(Trigger.PopMenuOptionGoHome);
    }

    public void OnClick1(GameObject obj)
    {
        // OnClick1 to OnClick4 show the info texts for deck rank, HP, attack and tickets, in that
        // order.
        ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("chrome.deckRank.confirmation"), string.Empty, (int)ConfirmationVO.Type.Close, null);
        ApplicationFacade.Instance.SendNotification(Trigger.ShowConfirmation, confirmationVO);
    }
    public void OnClick2(GameObject obj)
    {
        ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("chrome.hp.confirmation"), string.Empty, (int)ConfirmationVO.Type.Close, null);
        ApplicationFacade.Instance.SendNotification(Trigger.ShowConfirmation, confirmationVO);
    }
    public void OnClick3(GameObject obj)
    {
        ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("chrome.attack.confirmation"), string.Empty, (int)ConfirmationVO.Type.Close, null);
        ApplicationFacade.Instance.SendNotification(Trigger.ShowConfirmation, confirmationVO);
    }
    public void OnClick4(GameObject obj)
    {
        ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("chrome.ticket.confirmation"), string.Empty, (int)ConfirmationVO.Type.Close, null);
        ApplicationFacade.Instance.SendNotification(Trigger.ShowConfirmation, confirmationVO);
    }
}
