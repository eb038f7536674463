/*
 * Sends card operations to the server (sell, evolve, foil, speed-up, decompose, extract), each
 * answered by its own notification. Sell, evolve and foil choose between a dedicated endpoint and
 * the gateway by MergeProxy.CARD_SERVICE_POST. It also builds, on first use, a lookup from card id
 * to decompose drop info out of the GDS tables.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class EvolveProxy : Proxy 
{
	public new const string NAME = "EvolveProxy";
    public EvolveProxy() : base(NAME)
    {
    }
    /// <summary>
    /// Built lazily by GetCardDecomposeByCardId. Setting it to null makes the next lookup rebuild
    /// it.
    /// </summary>
    public Dictionary<int, GDS_Decompose_New> CardDecomposeMap { get; set; }
    public void SellCard(List<int> trash)
	{
		Dictionary<string, string> parames = new Dictionary<string,string>();
        parames.Add("action", "CardService.sellCards");

        //sellCards(cards=gid1,gid2,gid3)
        parames.Add("cards", PrideRo.Utils.IntArrayToStr(trash));

        if (MergeProxy.CARD_SERVICE_POST)
            DServerConnection.instance.Post<BaseVO>("api/card/sellcards.php", parames, HanceCardComplteHandler);
        else
            DServerConnection.instance.Post<BaseVO>("gateway.php", parames, HanceCardComplteHandler);
	}

    private void HanceCardComplteHandler(BaseVO vo)
    {
        SendNotification("evolve_sell_reply", vo);
    }
    
    /// <summary>
    /// 上传 进化的卡片操作
    /// </summary>
    /// <param name="gid_f1">父卡gid</param>
    /// <param name="gid_m2">母卡gid</param>
    public void EvolveCards(int gid_f1, int gid_m2)
    {
        Dictionary<string, string> parames = new Dictionary<string,string>();
        parames.Add("action", "CardService.evolve");        
        // Concatenating with string.Empty turns the gid into its decimal text.
        parames.Add("father", string.Empty + gid_f1);
        parames.Add("mother", string.Empty + gid_m2);

        if (MergeProxy.CARD_SERVICE_POST)
            DServerConnection.instance.Post<EvolveResultVO>("api/card/evolve.php", parames, HanceEvolveComplteHandler);
        else
            DServerConnection.instance.Post<EvolveResultVO>("gateway.php", parames, HanceEvolveComplteHandler);
    }

    public void FoilCards(int gid_f1, int[] count, int doubleItemCount)
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "FoilService.foil");

        parames.Add("target", string.Empty + gid_f1);
        // count[0] is the common count and count[1] the rare count, so the array needs at least
        // two entries.
        parames.Add("commonCount", string.Empty + count[0]);
        parames.Add("rareCount", string.Empty + count[1]);
        parames.Add("doubleItemCount", doubleItemCount.ToString());

        if (MergeProxy.CARD_SERVICE_POST)
            DServerConnection.instance.Post<EvolveResultVO>("api/foil/foil.php", parames, FoilComplteHandler);
        else
            DServerConnection.instance.Post<EvolveResultVO>("gateway.php", parames, FoilComplteHandler);
    }

    private void FoilComplteHandler(EvolveResultVO vo)
    {
        SendNotification("foil_card_reply", vo);
    }

    private void HanceEvolveComplteHandler(EvolveResultVO vo)
    {
        SendNotification("evolv_action_reply", vo);
    }

    /// <summary>
    /// 上传 卡片加速操作
    /// </summary>
    /// <param name="gid">目标卡片gid</param>
    public void EmbedCard(int gid)
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "CardService.speedUpCard");
        parames.Add("tarCardGid", gid.ToString());        

        // Always posts to the gateway, unlike the other card calls.
        DServerConnection.instance.Post<EvolveResultVO>("gateway.php", parames, EmbedCardComplteHandler);
    }

    private void EmbedCardComplteHandler(EvolveResultVO vo)
    {
        SendNotification("evolv_embed_reply", vo);
    }

    public void RequestDecomposeCards()
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "CardDecompositionService.getUserCard");

        DServerConnection.instance.Post<DecomposeCardsVO>("api/carddecomposition/getusercard.php", parames, OnRequestDecomposeCards);
    }

    private void OnRequestDecomposeCards(DecomposeCardsVO vo)
    {
        SendNotification("module_card_decompose_reply", vo);
    }

    public void DecomposeCard(int gid)
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "CardDecompositionService.sacrifice");
        parames.Add("tarCardGid", gid.ToString());

        DServerConnection.instance.Post<DecomposeCardResultVO>("api/carddecomposition/sacrifice.php", parames, OnDecomposeCard);
    }

    private void OnDecomposeCard(DecomposeCardResultVO vo)
    {
        // The remaining sacrifice count is broadcast on its own before the full result.
        SendNotification("UPDATE_SCRIFITS", vo.sacrifice.leftTimes);
        SendNotification("module_card_decompose_result", vo);
    }

    public void ExtractCard(int gid)
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "CardDecompositionService.extraction");
        parames.Add("tarCardGid", gid.ToString());

        DServerConnection.instance.Post<DecomposeCardResultVO>("api/carddecomposition/extraction.php", parames, OnExtractCard);
    }
    private void OnExtractCard(DecomposeCardResultVO vo)
    {
        SendNotification("module_card_extract_result", vo);
    }

    /// <summary>
    /// Returns null for a card id missing from the map.
    /// </summary>
    public GDS_Decompose_New GetCardDecomposeByCardId(int cardId)
    {
        if (CardDecomposeMap == null)
            CardDecomposeMap = ConvertGdsDecopomseMap();

        GDS_Decompose_New decomposeInfo = null;
        return CardDecomposeMap.TryGetValue(cardId, out decomposeInfo) ? decomposeInfo : null;
    }

    /// <summary>
    /// Each level key's card ids all map to that level's drop entry. A card id listed under two
    /// levels makes Dictionary.Add throw ArgumentException.
    /// </summary>
    private Dictionary<int, GDS_Decompose_New> ConvertGdsDecopomseMap()
    {
        var map = new Dictionary<int, GDS_Decompose_New>();
        Dictionary<string, int[]> grammar = GDSProxy.Instance.gdsVO.CardSacrificeCards;
        foreach (var item in grammar)
        {
            GDS_Decompose_New decompose = GetCardDecomposeByLevel(item.Key);
            foreach (int cardId in item.Value)
            {
                map.Add(cardId, decompose);
            }
        }
        return map;
    }

    private GDS_Decompose_New GetCardDecomposeByLevel(string level)
    {
        // The dictionary indexer throws KeyNotFoundException when the level has no drop entry.
        return GDSProxy.Instance.gdsVO.CardSacrificeDrop[level];
    }
}
