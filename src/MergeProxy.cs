/*
 * Handles card enhancement and auto-evolution requests and holds the player's card list and deck
 * gids. These live in static fields, so every instance and static caller sees the same data.
 * GetEnhanceCards fills that state, and the filter, lookup and removal methods read and edit it.
 * Enhancement replies are broadcast as "enhanceCardReply". CARD_SERVICE_POST chooses between the
 * dedicated card endpoints and the general gateway.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PrideRo;
using System.Collections.Generic;
using UnityEngine;


public class MergeProxy : Proxy{
    public const string NAME = "MergeProxy";
    public static int[] cardsInDeck;
    public static List<DeckItemVO> allCards = new List<DeckItemVO>();
    /// <summary>
    /// When true, enhancement calls go to the card-specific endpoints. When false, they go to
    /// gateway.php with the same parameters.
    /// </summary>
    public static bool CARD_SERVICE_POST = true;

    public int AutoEnhanceRate { get; private set; }

    public bool DisableAutoEnhance { get; private set; }

	public MergeProxy() : base(NAME){
	}

    

    public void EnhanceCard(int heroId, List<int> trash)
    {
        Dictionary<string, string> postGateWayData = new Dictionary<string, string>();
        postGateWayData.Add("action", "CardService.enhanceCard");
        postGateWayData.Add("enhanced", heroId.ToString());
        postGateWayData.Add("enhancer", Utils.IntArrayToStr(trash));
        if (CARD_SERVICE_POST)
        {
            DServerConnection.instance.Post<EnhanceResultVO>("api/card/enhancecard.php", postGateWayData, HanceCardComplteHandler);
        }
        else
        {
            DServerConnection.instance.Post<EnhanceResultVO>("gateway.php", postGateWayData, HanceCardComplteHandler);
        }
	}
	
	void HanceCardComplteHandler(EnhanceResultVO vo)
	{
		this.Facade.SendNotification("enhanceCardReply",vo);
	}
	
	
	 public void GetEnhanceCards()
    {
        Dictionary<string, string> postGateWayData = new Dictionary<string, string>();
        postGateWayData.Add("action", "CardService.getCardsEnhance");
        if (CARD_SERVICE_POST)
        {
            DServerConnection.instance.Post<GetEnhanceCardsVO>("api/card/getcardenhance.php", postGateWayData, complteHandler);
        }
        else
        {
            DServerConnection.instance.Post<GetEnhanceCardsVO>("gateway.php", postGateWayData, complteHandler);  
        }
       
    }
    void complteHandler(GetEnhanceCardsVO vo)
    {
        // The list is replaced with a fresh copy, so lists returned earlier by GetHeroCards keep
        // their old contents.
        allCards = new List<DeckItemVO>(vo.cards);
        cardsInDeck = vo.deck;

        AutoEnhanceRate = vo.autoEnhanceRate;
        DisableAutoEnhance = vo.disableAutoEnhace == 1;

        foreach (DeckItemVO itemVo in allCards)
        {
            // Cards whose gid appears in the deck are marked as in party. Other cards keep the
            // parted value from the server.
            if (itemVo != null && IsCardInDeck(itemVo.gid))
                itemVo.parted = 1;
        }
		this.Facade.SendNotification("getEnhanceCardReply",vo);       
        

    }
    /**
     * 获取当前玩家vip等级的加成
    * @param VIPLV 经验加成的键
    * @param isEnhenceResult  强化结果弹窗?
    * @param resultValue  等级差值
    * @return 
    * 
    */
    public static string getVipEnhanceTip(int VIPLV, bool isEnhenceResult = false, int resultValue = 0)
    {
        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
        GDSProxy gdsProxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;

        int lowLevel;
        lowLevel = gdsProxy.getEnhanceVipBonusLowLevel();

        // 是商店锁定状态 and 玩家等级>lowLevel
        // 强化结果并不显示此条信息
        if (gdsProxy.GetVipState(info) == GDSProxy.VIPState.Disabled && info.VIPLV >= lowLevel && !isEnhenceResult)
        {
            int expBonus;
            // The bonus table is read at VIPLV − 1.
            expBonus = gdsProxy.GetAdditionalEnhanceEXPByVIP(VIPLV - 1);
            return DataStr.getString("vip.enhanceExp.text", expBonus);
        }
        else
        {
            return gdsProxy.GetVIPStatusString(gdsProxy.GetVipState(info), lowLevel, resultValue, VIPLV,
                "vip.enhance.text.bonus", "vip.enhanceExp.unlockText");
        }
    }


    public List<DeckItemVO> GetHeroCards(bool bAll = true)
    {
        // Works on a copy, so filtering never changes allCards.
        List<DeckItemVO> retList = new List<DeckItemVO>(allCards);

        if (!bAll)
        {
            int i = 0;
            while (i < retList.Count)
            {
                DeckItemVO itemVo = retList[i];

                // The index only moves forward when nothing was removed, because a removal shifts
                // the next card into the current position.
                if (itemVo.star > 2)
                    retList.Remove(itemVo);
                else
                    i++;
            }
        }

        return retList;
    }




    public List<DeckItemVO> GetTrashCards(bool bAll = true)
    {
        List<DeckItemVO> retList = GetHeroCards(bAll);

        // cardsInDeck must be loaded by GetEnhanceCards first, because a null array throws here.
        foreach (int cardId in cardsInDeck)
        {
            removeCardById(retList, cardId);
        }
        return retList;
    }

	public bool IsCardInDeck(int gid)
	{
        foreach (int cardId in cardsInDeck)
        {
            if (cardId == gid)
                return true;
        }
        return false;
    }

    public bool IsCardInParty(int gid)
    {
        return IsCardInDeck(gid);
    }

    public void AddCard(DeckItemVO vo)
    {
        allCards.Add(vo);
    }
    public void DelCard(int cardId)
    {
        removeCardById(allCards, cardId);
    }


    /// <summary>
    /// Removes only the first card with the id. It returns right away because changing the list and
    /// then continuing the foreach would throw InvalidOperationException.
    /// </summary>
    void removeCardById(List<DeckItemVO> myList, int id)
    {
        foreach (DeckItemVO itemVo in myList)
        {
            if (itemVo != null && itemVo.gid == id)
            {
                myList.Remove(itemVo);
                return;
            }
        }
    }

    /// <summary>
    /// 自動進化。
    /// </summary>
    /// <param name="bonuses">加成。可為空</param>
    public void MulitEvolve(int[] baseCards, int[] sacrificeList, int[] bonuses)
    {
        Dictionary<string, string> postGateWayData = new Dictionary<string, string>();
        postGateWayData.Add("action", "CardService.autoEvolve");
        postGateWayData.Add("evolved", JsonUtility.Serialize(baseCards));
        postGateWayData.Add("enhancer", JsonUtility.Serialize(sacrificeList));
        postGateWayData.Add("bonuses", JsonUtility.Serialize(bonuses));
        // The cards are removed locally before the reply arrives. The handler then adds the
        // resulting card.
        RemoveCardByGid(baseCards);
        RemoveCardByGid(sacrificeList);
        RemoveCardByGid(bonuses);


        DServerConnection.instance.Post<EnhanceResultVO>("gateway.php",
            postGateWayData, AutoEnhanceHandler);
    }
    /// <summary>
    /// 移除卡片。
    /// </summary>
    /// <param name="_gid">對應卡片的GID</param>
    private void RemoveCardByGid(int[] _gid)
    {
        if (_gid == null)
        {
            return;
        }
        // Each gid removes at most one card, the first match. Gids that are not found are skipped.
        var _tmpIndex = -1;
        for (var i = 0; i < _gid.Length; i++)
        {
            _tmpIndex = FindIndexByGid(_gid[i]);
            if (_tmpIndex >= 0 && _tmpIndex < allCards.Count)
            {
                allCards.RemoveAt(_tmpIndex);
            }
        }
    }

    private void AutoEnhanceHandler(EnhanceResultVO _vo)
    {
        // The reply's old card is set to the new card before the result is broadcast.
        _vo.oldCard = _vo.newCard;
        allCards.Add(_vo.newCard);
        SendNotification("enhanceCardReply", _vo);
    }

    private int FindIndexByGid(int _gid)
    {
        if (allCards == null)
        {
            return -1;
        }
        for (var i = 0; i < allCards.Count; i++)
        {
            if (allCards[i].gid == _gid)
            {
                return i;
            }
        }
        return -1;
    }


    public int CalculateAutoEnhanceCost(int _exp)
    {
        if (AutoEnhanceRate <= 0)
            AutoEnhanceRate = 20;

        var cost = _exp * AutoEnhanceRate / 100;
        // Integer division rounds the cost down to a whole multiple of 1000. For example, exp
        // 123456 at rate 20 gives 24691, which becomes 24000.
        cost = cost / 1000 * 1000;
        return cost;
    }
}
