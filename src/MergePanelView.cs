/*
 * Merge screen. The player drops cards from the picker: the first becomes the hero in leader
 * storage, and later ones go into follower storage as material. The hero field tracks the leader
 * card. Each storage change recomputes the enhanced preview through GDSProxy, the merge button
 * state and the gold cost. MergeProxy removes a card when it moves into storage and takes it back
 * when it is dragged out. SaveContent sends the enhance request, and OnEnhanceReply shows the new
 * card and refreshes gold.
 */
using PrideRo;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 少侠的合成屏canvas
/// </summary>
public class MergePanelView : MonoBehaviour
{

    public StorageFollower follower;
    public StorageLeader leader;
    public CardPicker cardPickerPrefab;
    public CardPicker picker;
    public GameObject go_deckStatusRoot;
    public DeckStatus deckStatusPrefab;
    DeckStatus deckStatus;

    public UILabel lb_userGold;
    public UILabel lb_costGold;
    /// <summary>
    /// The card in the leader slot, or null. It decides whether the picker lists hero candidates or
    /// material.
    /// </summary>
    DeckItemVO hero;

    public GameObject shine_left;
    public GameObject shine_right;
    /// <summary>
    /// Makes sure the max-level tip is shown only once per hero chosen in AutoAdd.
    /// </summary>
    bool bMaxLevelTip = false;
    /// <summary>
    /// Result of the last CalcTotalCost, also read by SetMergeEnable.
    /// </summary>
    int totalCostGold = 0;
    void Awake()
    {
        // The picker and deck status are created in Awake, so Start can subscribe to picker
        // events.
        picker = Instantiate(cardPickerPrefab) as CardPicker;
        picker.transform.parent = this.transform;
        picker.transform.localScale = new Vector3(1, 1, 1);
        deckStatus = Instantiate(deckStatusPrefab) as DeckStatus;
        deckStatus.transform.parent = go_deckStatusRoot.transform;
        deckStatus.transform.localScale = Vector3.one;
        deckStatus.transform.localPosition = Vector3.zero;
    }

    void OnEnable()
    {
    }

    void Start()
    {
        picker.dragDropHandler += OnCardListItemDragDrop;
        picker.dragStartHandler += OnCardListItemDragStart;
        // Both storages share one update handler, so any change in either refreshes the preview
        // and cost.
        follower.StorageUpdateHandler += OnStorageUpdate;
        leader.StorageUpdateHandler += OnStorageUpdate;
        follower.DragOutHandler += OnFollowerCardDragout;
        leader.DragOutHandler += OnLeaderCardDragout;
    }

    public void Clear()
    {
        // Only the hero and both storages are cleared; totalCostGold keeps its last value until
        // CalcTotalCost runs.
        hero = null;
        follower.ClearSlots();
        leader.ClearSlots();
    }

    public void SetContent()
    {
        UpdateUserGold();
        SetCardList();
    }

    void UpdateUserGold()
    {
        PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
        PrideRo.Utils.SetLabel(lb_userGold, player.gold);
        deckStatus.UpdateCardNum();
    } 

    public void SaveContent()
    {
        //按钮按下，产出卡牌
        if (hero != null)
        {
            List<int> trashCards = follower.getTrashCards();
            PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
            // The cost is recomputed first; when it is positive and above the player's gold, no
            // request is sent. For example, a cost of 500 with 300 gold sends nothing.
            CalcTotalCost();
            if (totalCostGold > 0 && totalCostGold > info.gold)
            {
                return;
            }
            GetProxy().EnhanceCard(hero.gid, trashCards);
        }
    }

    public void OnEnhanceReply(EnhanceResultVO vo)
    {
        // On success the new card becomes the hero and is previewed without an old version, and
        // the material is cleared; gold is refreshed whether or not it succeeded.
        if (vo.success)
        {
            hero = vo.newCard;
            leader.Preview(vo.newCard);
            follower.ClearSlots();
        }
        UpdateUserGold();
    }

    public void SetMergeEnable()
    {
        SideButtonGrayVO grayVO = new SideButtonGrayVO(String.Empty, true);
        grayVO.tag = "merge";
        // Gray when either storage is empty or the cached totalCostGold is above the player's
        // gold.
        grayVO.isGray = leader.GetFilledSlotNum() == 0 || follower.GetFilledSlotNum() == 0 || totalCostGold > PlayerInfoProxy.GetPlayerInfo().gold;
        ApplicationFacade.Instance.SendNotification("set_side_bar_gray", grayVO);
    }

    private void SetDisplayRare()
    {
        ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "display_rare");
    }

    private void AutoAdd(CardListItem card)
    {
        //自动把卡牌丢入合成栏
        if (hero == null)
        {
            // With no hero yet, the card becomes the hero, the max-level tip is armed again, and
            // the picker reloads to show material.
            bMaxLevelTip = false;
            hero = card.data;
            AddLeaderCard(card);
            SetCardList();
        }
        else 
        {
            // Cards still in a deck are refused as material, and a tip is shown instead.
            bool TeamCard = GetProxy().IsCardInDeck(card.data.gid);
            if (TeamCard)
            {
                //卡牌还在组队中---
                picker.deckTip.ShowTip(DataStr.getString("upgrade.enhance.tip.inparty"));
                return;
            }
            AddTrashCard(card);
        }
    }

    #region Events
    public void OnCardListItemDragDrop(object sender, SimpleEventArgs args)
    {
        List<object> list = args.data as List<object>;
        // The first element of the event list is the dragged picker item.
        CardListItem card = list[0] as CardListItem;
        AutoAdd(card);
        shine_left.gameObject.SetActive(false);
        shine_right.gameObject.SetActive(false);
    }

    public void OnCardListItemDragStart(object sender, SimpleEventArgs args)
    {
        bool leaderEmpty = leader.GetEmptySlot() != null;
        bool followerEmpty = follower.GetEmptySlot() != null;
        // The left shine shows when the leader has room; otherwise the right one does. When
        // neither storage has room, the shines are left unchanged.
        if (leaderEmpty || followerEmpty)
        {
            shine_left.gameObject.SetActive(leaderEmpty);
            shine_right.gameObject.SetActive(!leaderEmpty);
        }
    }

    public void OnFollowerCardDragout(object sender, SimpleEventArgs args)
    {
        List<object> list = args.data as List<object>;
        // The second element of the event list holds the card, which goes back to both the picker
        // and the proxy.
        DeckItemVO data = list[1] as DeckItemVO;
        picker.AddCard(data, true);
        GetProxy().AddCard(data);

    }

    public void OnLeaderCardDragout(object sender, SimpleEventArgs args)
    {
        // The hero goes back to the picker and the proxy, the leader preview is cleared, and the
        // picker reloads to show hero candidates.
        picker.AddCard(hero, true);
        GetProxy().AddCard(hero);
        hero = null;
        leader.Preview(null);
        SetCardList();
    }

    public void OnStorageUpdate(object sender, SimpleEventArgs args)
    {
        if (hero == null)
        {
            leader.Preview(null);
        }
        else
        {
            // The preview is computed from the hero plus every follower item; the first preview
            // that reaches maxLevel shows a one-time tip.
            DeckItemVO temp_vo = GetGdsProxy().CalcEnhancedPreview(hero, follower.GetStorageItems<DeckItemVO>(), 0);
           
            leader.Preview(temp_vo, hero);

            if (temp_vo.level >= temp_vo.maxLevel && !bMaxLevelTip)
            {
                bMaxLevelTip = true;
                string desc = DataStr.getString("enhance.level.max");
                ConfirmationVO tips = new ConfirmationVO(desc, "Tip", 1, null);
                ApplicationFacade.Instance.SendNotification("showConfirmation", tips);
            }
        }
        SetMergeEnable();
        CalcTotalCost();
    }
    #endregion

    #region Actions

    void AddLeaderCard(CardListItem view)
    {
        // The card leaves the proxy and the picker only if leader storage accepted it.
        if (leader.AddCard(view.data))
        {
            GetProxy().DelCard(view.data.gid);
            picker.DelCard(view);
            ApplicationFacade.Instance.SendNotification("fte_finish_draging");
        }
    }

    void AddTrashCard(CardListItem view)
    {
        // The card leaves the proxy and the picker only if follower storage accepted it.
        if (follower.AddCard(view.data))
        {
            GetProxy().DelCard(view.data.gid);
            picker.DelCard(view);
            ApplicationFacade.Instance.SendNotification("fte_finish_draging");
        }
    }

    void ReplaceCard(CardListItem card, StorageItem slot)
    {
        slot.DragOut(false);
        slot.DragIn(card.data);
        GetProxy().DelCard(card.data.gid);
        picker.DelCard(card);
    }
    #endregion

    public void SetCardList()
    {
        // The refresh is scheduled through FPSDisplay.SetTimeout with 150 instead of running right
        // away.
        FPSDisplay.SetTimeout(150, () =>
        {  _SetCardList();});
    }
    public void _SetCardList()
    {
        // With no leader card, the picker lists hero cards sorted by level and then star;
        // otherwise it lists material sorted by star and then get. Either way it focuses on the
        // first item.
        if (leader.IsEmpty())
        {
            picker.UpdateCardList(GetProxy().GetHeroCards());
            picker.ReSort("level", true, "star", true);
            picker.FocusOnIndex(0);
        }
        else
        {
            List<DeckItemVO> temp = GetProxy().GetTrashCards();
            picker.UpdateCardList(temp);
            picker.ReSort("star", false, "get", true);
            picker.FocusOnIndex(0);
        }
    }

   

    //消耗的金币数量
    public int CalcTotalCost() {
        
        totalCostGold = 0;
        if (hero != null)
        {
            // The cost is zero when there is no hero; the label turns red when the cost is above
            // the player's gold.
            totalCostGold = GetGdsProxy().CalcEnhanceCost(hero, follower.GetStorageItems<DeckItemVO>());
        }
        
        PrideRo.Utils.SetLabel(lb_costGold, totalCostGold);
        if (totalCostGold > PlayerInfoProxy.GetPlayerInfo().gold)
        {
            lb_costGold.color = Color.red;
           
        }
        else {
           lb_costGold.color = Color.white;
        }
        return totalCostGold;
    }

    /// <summary>
    /// Proxies are looked up by name on each call.
    /// </summary>
    MergeProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("MergeProxy") as MergeProxy;
    }

    GDSProxy GetGdsProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
    }
}
