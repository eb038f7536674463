/*
 * Shows one opponent in the arena rival list. SetContent fills the labels, picks the cost icon for
 * the rival's cost type, compares the cost with what the player holds and sets the battle, win,
 * loss and difficulty visuals plus the leader card. A battle click goes through CheckBattleLegal:
 * it raises battleClickHandler with the rival VO, or it opens the matching shortage prompt when
 * the last SetContent found too little. SetBattleResult stores a new status and redraws through
 * SetContent, so every visual is derived from the VO. Awake must run before SetContent, because it
 * creates the card that SetContent draws.
 */
using System;
using UnityEngine;
using PrideRo;

/// <summary>
/// 竞技场对手列表中单个对手的表现组件
/// </summary>
public class ArenaRivalListItem : MonoBehaviour
{
    public UIImageButton btn_battle;
    public UILabel lb_name;
    public UILabel lb_might;
    public UILabel lb_diffictulty;
    public UILabel lb_cost;
    public UILabel lb_servername;

    public UISprite sp_border;
    public UISprite sp_localIcon;

    public GameObject go_win;
    public GameObject go_lost;
    public GameObject go_battle;

    /// <summary>
    /// Card instance created in Awake from cardPrefab under go_cardSloot.
    /// </summary>
    private Card card;
    public Card cardPrefab;
    public GameObject go_cardSloot;
    protected ArenaRivalItemVO data;

    public GameObject go_frame_hard;
    public GameObject go_frame_normal;
    public GameObject go_frame_easy;
    public GameObject go_winMask;
    public GameObject costIconTicket;
    public GameObject costIconGems;
    public GameObject costIconGold;
    public EXT_UITexture costIconDummy;
    public OTA_UITexture otaDummyIcon;
    public GameObject buttonBg;
    public GameObject iconBattle;

    /// <summary>
    /// Kept so that SetBattleResult can redraw in the same local or global mode.
    /// </summary>
    private bool isGlobal;
    /// <summary>
    /// Result of the last cost check in SetContent, read by CheckBattleLegal; it starts as false.
    /// </summary>
    private bool hasEnoughCost;

    /// <summary>
    /// Joined with "ticket", "gems" or "gold" in SetCostIcon, e.g. "common_icon_gems".
    /// </summary>
    private readonly string localIconPrefix = "common_icon_";

    public event EventHandler<SimpleEventArgs> battleClickHandler;

    void Awake(){
		card = GameObject.Instantiate(cardPrefab) as Card;
		card.transform.parent = go_cardSloot.transform;
		card.transform.localScale = new Vector3(1,1,1);
		card.transform.localPosition = new Vector3(0,0,-1);
		card.simpleBorder.gameObject.SetActive(false);
		card.simpleBorder = null;
    }


    void Start(){
        PrideRo.Utils.BindButtonClickEvent(btn_battle.gameObject, "OnClickBattle", gameObject);
    }

    public virtual void SetContent(ArenaRivalItemVO vo, bool isglobal)
    {
        // A missing leader becomes "0", so the int.Parse of vo.leader at the end of SetContent has
        // a number to read.
        if (string.IsNullOrEmpty(vo.leader))
            vo.leader = "0";
        data = vo;
        isGlobal = isglobal;
        PrideRo.Utils.SetLabel(lb_name, vo.name);
        // Shown with a sign, e.g. win points 12 show "+12" and cost 5 shows "-5".
        PrideRo.Utils.SetLabel(lb_might, "+" + vo.winPoint);
        PrideRo.Utils.SetLabel(lb_diffictulty, DataStr.getString("Arena.rival.difficulty." + vo.difficulty));
        PrideRo.Utils.SetLabel(lb_cost, "-" + vo.costValue);
        if (isGlobal)
        {
            PrideRo.Utils.SetLabel(lb_servername, RealmInfo.GetWorldName(vo.serverId));
        }
        else
        {
            lb_servername.text = string.Empty;
        }

        // Every cost indicator is reset first, so a reused item never keeps the icon or red text
        // from a previous rival.
        lb_cost.color = Color.white;
        costIconGems.SetActive(false);
        costIconGold.SetActive(false);
        if (costIconTicket != null)
        {
            costIconTicket.SetActive(false);
        }
        costIconDummy.gameObject.SetActive(false);
        otaDummyIcon.gameObject.SetActive(false);
        lb_cost.gameObject.SetActive(true);
        if (buttonBg != null)
        {
            buttonBg.SetActive(true);
        }
        // Local rivals move the battle icon to x 60; the cost type 4 branch below overrides this
        // with x 0.
        if(!isglobal)
        {
            iconBattle.transform.localPosition = new Vector3(60f, iconBattle.transform.localPosition.y, iconBattle.transform.localPosition.z);
        }

        PlayerInfoProxy playerInfoProxy = (PlayerInfoProxy)ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME);
        if (vo.costType == (int)ArenaCostType.TICKET)
        {
            ItemProxy itemProxy = (ItemProxy)ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME);
            // Tickets are counted as item id 3, the same id the ticket shortage prompt uses.
            int num = itemProxy.GetItemCount(3);
            HasEnoughCost(vo.costValue <= num);
            if (costIconTicket != null)
            {
                costIconTicket.SetActive(true);
            }
        }
        else if (vo.costType == (int)ArenaCostType.GEMS)
        {
            int gems = playerInfoProxy.GetResourceByName(ResourceTypeWithName.GEMS);
            HasEnoughCost(vo.costValue <= gems);
            costIconGems.SetActive(true);
        }
        else if (vo.costType == (int)ArenaCostType.GOLD)
        {
            int gold = playerInfoProxy.GetResourceByName(ResourceTypeWithName.GOLD);
            HasEnoughCost(vo.costValue <= gold);
            costIconGold.SetActive(true);
        }
        else if (vo.costType == 4)
        {
            buttonBg.SetActive(false);
            lb_cost.gameObject.SetActive(false);
            iconBattle.transform.localPosition = new Vector3(0.0f, iconBattle.transform.localPosition.y, iconBattle.transform.localPosition.z);
        }
        else 
        {
            // Any other cost type is treated as an item id. The icon and cost check run only while
            // the rival is in battle status; after a win or loss the icon stays hidden and
            // hasEnoughCost is left as it was.
            if (vo.status == (int)ArenaRivalStatus.BATTLE) // win / lost之后不再设置button状态
            {
                int iCostID = vo.costType;
                
                string szResType = string.Empty, szPath = string.Empty, szIconName = string.Empty;
                // ItemPathConfig fills szIconName by ref, and IsOTAItem decides whether that name
                // goes to the texture or to the OTA icon.
                ResourcePathConfig.ItemPathConfig(1, iCostID, ref szResType, ref szPath, ref szIconName);
                if (!ResourcePathConfig.IsOTAItem(iCostID))
                {
                    costIconDummy.setTexturePath(szIconName, false);
                    costIconDummy.gameObject.SetActive(true);
                }
                else
                {
                    otaDummyIcon.SetMiscRes(szIconName, false);
                    otaDummyIcon.gameObject.SetActive(true);
                }

                ItemProxy itemProxy = (ItemProxy)ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME);
                int num = itemProxy.GetItemCount(iCostID);
                HasEnoughCost(vo.costValue <= num);
            }
        }
        // Exactly one of the battle, win and lost markers is shown for each of those three
        // statuses.
        go_battle.SetActive(vo.status == (int)ArenaRivalStatus.BATTLE);
        go_win.SetActive(vo.status == (int)ArenaRivalStatus.WIN);
        go_lost.SetActive(vo.status == (int)ArenaRivalStatus.LOST);

        go_winMask.gameObject.SetActive(vo.status == (int)ArenaRivalStatus.WIN);
        // Difficulty 1, 2 and 3 map to the easy, normal and hard frames; status 1 then hides all
        // three.
        go_frame_hard.gameObject.SetActive(vo.difficulty == 3);
        go_frame_normal.gameObject.SetActive(vo.difficulty == 2);
        go_frame_easy.gameObject.SetActive(vo.difficulty == 1);
		if (vo.status == 1) {
            go_frame_hard.gameObject.SetActive(false);
            go_frame_normal.gameObject.SetActive(false);
            go_frame_easy.gameObject.SetActive(false);
        }

        // A beaten rival's leader card is greyed.
        card.IsGrayCard = vo.status == (int)ArenaRivalStatus.WIN;
        card.setSmallCardId(int.Parse(vo.leader),true,vo.isFoil);
        // Once the battle times are used up, the button is disabled whatever the cost.
        btn_battle.isEnabled = !vo.useUpBattleTimes;
    }

    /// <summary>
    /// Any result other than a win is stored as a loss. The redraw reruns the whole SetContent,
    /// including the cost check against current holdings.
    /// </summary>
    public void SetBattleResult(bool bWin)
    {
        if (data != null)
        {
            data.status = bWin ? (int)ArenaRivalStatus.WIN : (int)ArenaRivalStatus.LOST;
        }
        SetContent(data, isGlobal);
    }

    public void OnClickBattle()
    {
        // When hasEnoughCost is false, no event fires here, but the prompt opened by
        // ShowNotEnoughCost can still start the battle later, as the ticket prompt does on
        // confirm.
        if (!CheckBattleLegal())
        {
            return;
        }

		Battle();
    }

    private void Battle()
    {
        if (battleClickHandler != null)
        {
            battleClickHandler(this, new SimpleEventArgs(data));
        }
    }

    /// <summary>
    /// Maps the three currency cost types to a built-in sprite suffix; NONE and item ids pass no
    /// suffix, so SetCostIcon loads the item icon instead.
    /// </summary>
    private void SetButtonState(int costID)
    {
        ArenaCostType costType = (ArenaCostType)costID;
        string localIcon = null;
        string url = null;
        switch (costType)
        {
            case ArenaCostType.TICKET:
                localIcon = "ticket";
                break;
            case ArenaCostType.GEMS:
                localIcon = "gems";
                break;
            case ArenaCostType.GOLD:
                localIcon = "gold";
                break;
            case ArenaCostType.NONE:
                break;
            default:
                url = ResourcePathConfig.GetItemIcon(costID);
                break;
        }
        SetCostIcon(localIcon, costID);
    }

    private void SetCostIcon(string local, int itemId)
    {
        // bLocal is true when no suffix was given: the local sprite is hidden and the item icon
        // path is loaded. Otherwise the sprite name becomes localIconPrefix plus the suffix, e.g.
        // "common_icon_ticket".
        bool bLocal = string.IsNullOrEmpty(local);
        sp_localIcon.gameObject.SetActive(!bLocal);
        otaDummyIcon.gameObject.SetActive(bLocal);
        if (bLocal)
        {
            string szIconPath = ResourcePathConfig.GetItemIcon(itemId);
            if (!ResourcePathConfig.IsOTAItem(itemId))
            {
                costIconDummy.setTexturePath(szIconPath, false);
            }
            else
            {
                otaDummyIcon.SetMiscRes(szIconPath, false);
            }
        }
        else
        {
            sp_localIcon.spriteName = localIconPrefix + local;
        }
    }

    /// <summary>
    /// The red cost text and the stored flag always change together.
    /// </summary>
    private void HasEnoughCost(bool enough)
    {
        lb_cost.color = enough ? Color.white : Color.red;
        hasEnoughCost = enough;
    }

    /// <summary>
    /// Returns true on every path, including when data is null, so the result carries no outcome.
    /// </summary>
    protected bool ShowNotEnoughCost()
    {
        if (data == null)
        {
            return true;
        }
        switch ((ArenaCostType)data.costType)
        {
            case ArenaCostType.TICKET:
                ItemProxy itemProxy = (ItemProxy)ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME);
                int num = itemProxy.GetItemCount(3);
                // The prompt asks only for the shortfall: a cost of 5 with 2 tickets owned asks
                // for 3. The callback starts the battle only when it receives true.
                UseItemConfirmationVO useItemConfirmationVO = new UseItemConfirmationVO(string.Empty, 3, data.costValue - num, false,
                    delegate(bool btn)
                    {
                        if (btn)
                        {
                            Battle();
                        }
                    }, UseItemConfirmationVO.UseItemType.NormalType);
                useItemConfirmationVO.bForceConfirm = true;
                useItemConfirmationVO.buttonText = DataStr.getString("confirmDialog.buyAnduse");
                useItemConfirmationVO.ignoreHave = true;
                ApplicationFacade.Instance.SendNotification(Trigger.MODULE_USE_ITEM_PROMPT, useItemConfirmationVO);
                break;
            case ArenaCostType.GEMS:
                PaymentProxy paymentProxy = (PaymentProxy)ApplicationFacade.Instance.RetrieveProxy(PaymentProxy.NAME);
                paymentProxy.Payouts(null);
                break;
            case ArenaCostType.GOLD:
                ConfirmationVO confirmationVO1 = new ConfirmationVO(DataStr.getString("playerInfo.gold.confirmation"), string.Empty,
                    (int)ConfirmationVO.Type.Close, null);
                ApplicationFacade.Instance.SendNotification(Trigger.ShowConfirmation, confirmationVO1);
                break;
            // A cost type of NONE needs no payment and starts the battle directly.
            case ArenaCostType.NONE:
                Battle();
                break;
            default:
                // For item costs, the message names the item through the "item.name." key plus the
                // cost id.
                string itemName = DataStr.getString("item.name." + data.costType);
                ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("error.10152", itemName), string.Empty,
                    (int)ConfirmationVO.Type.Close, null);
                ApplicationFacade.Instance.SendNotification(Trigger.ShowConfirmation, confirmationVO);
                break;
        }

        return true;
    }

    /// <summary>
    /// Uses the flag from the last SetContent rather than counting holdings again.
    /// </summary>
    protected bool CheckBattleLegal()
    {
        if (!hasEnoughCost)
        {
            ShowNotEnoughCost();
            return false;
        }
        return true;
    }
}
