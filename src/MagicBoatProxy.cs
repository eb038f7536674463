/*
 * Loads the magic boat card-fusion state from the server and answers queries about fusion slots by
 * star. It builds preview cards and the owned hero list with party flags, and posts fusion
 * requests. Entering calls GetServerMagicBoatData. Its callback stores the config, records a local
 * timestamp, fills the preview table and then requests the hero list, which ends in
 * "module_magicboat_ok". Every request reuses one shared parameter dictionary that is cleared
 * first. Most query methods read magicBoatConfig, so they need the enter response first.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using PrideRo;
public class MagicBoatProxy : Proxy
{
    public const string NAME = "MagicBoatProxy";

    readonly string urlPath = "api/card/enterFuseCards.php";
    readonly string urlFuseCards = "api/card/fuseCards.php";
    readonly string urlGetFuseCards = "api/card/getFuseCard.php";
    readonly string urlPath2 = "api/card/getcards.php";

    /// <summary>
    /// Shared by all requests and cleared before each one, so the parameters of one call never leak
    /// into the next.
    /// </summary>
    private Dictionary<string, string> parameter = new Dictionary<string, string>();

    readonly string action = "action";
    readonly string gids = "gids";
    readonly string star = "star";

    readonly string fuseCard = "CardService.fuseCards";
    readonly string getFuseCard = "CardService.getFuseCard";
    readonly string getCards = "CardService.getCards";
    readonly string enterFuseCard = "CardService.enterFuseCards";

    /// <summary>
    /// Remembers which star's fused cards GetFuseCardCallBack should read from the cached config.
    /// </summary>
    private int getFuseCardStar;

    readonly int STATUES_INMERGE = 1;

    /// <summary>
    /// Local clock reading taken when the config arrived. GetTimeUseTimeStamp counts the countdown
    /// from it.
    /// </summary>
    private long mTimeStamp;

    private DeckItemVO[] list_HeroCards;

    public MagicBoatVO magicBoatConfig;

    public DeckProfileVO deckProfile;

    private Dictionary<int, DeckItemVO[]> dic_previewCards = new Dictionary<int, DeckItemVO[]>();

    private List<int> list_InPary = new List<int>();

    public MagicBoatProxy()
        : base(NAME)
    {
    }

    public void GetServerMagicBoatData()
    {
        parameter.Clear();
        parameter.Add(action, enterFuseCard);
        DServerConnection.instance.Post<MagicBoatVO>(urlPath,
                parameter,
                GetMagicDateCallBack);
    }

    public void GetServerHeroCardList()
    {
        parameter.Clear();
        parameter.Add(action, getCards);
        DServerConnection.instance.Post<GetCardsVO>(urlPath2,
                parameter,
                GetCardCallBack);
    }

    public void GetServerGetFuseCard(int star)
    {
        parameter.Clear();
        parameter.Add(action, getFuseCard);
        parameter.Add(this.star, star.ToString());
        getFuseCardStar = star;
        DServerConnection.instance.Post<GetCardsVO>(urlGetFuseCards,
                parameter);

        GetFuseCardCallBack(null);
    }

    public void SendServerCardMergeData(List<int> cardIDs, int star, int needTime)
    {
        // Fusion is refused when the event time has run out, or when the time left is not greater
        // than the fusion duration. For example, 300 left with needTime 300 is refused. Both cases
        // show the same message.
        if (GetTimeUseTimeStamp() <= 0)
        {
            ConfirmationVO confirmationVO = new ConfirmationVO(
                DataStr.getString("error.10831"),
                string.Empty,
                1
            );

            ApplicationFacade.Instance.SendNotification(
                "showConfirmation",
                confirmationVO
            );
            return;
        }

        if (GetTimeUseTimeStamp() <= needTime)
        {
            ConfirmationVO confirmationVO = new ConfirmationVO(
                DataStr.getString("error.10831"),
                string.Empty,
                1
            );

            ApplicationFacade.Instance.SendNotification(
                "showConfirmation",
                confirmationVO
            );
            return;
        }

        // A fusion request is only sent for two or more cards. Fewer cards return without any
        // message.
        if (cardIDs.Count > 1)
        {
            parameter.Clear();
            parameter.Add(action, fuseCard);
            parameter.Add(this.star, star.ToString());
            parameter.Add(gids, Utils.IntArrayToStr(cardIDs));
            DServerConnection.instance.Post<GetCardsVO>(urlFuseCards,
                      parameter,
                      MergeCallBack);
        }
    }

    void GetFuseCardCallBack(GetCardsVO data)
    {
        // Reads the fused cards stored in the cached config for the remembered star, not from the
        // data argument. That star must exist in the config.
        if (GetSigleVO(getFuseCardStar).cards == null)
        {
            return;
        }

        FuseCardVO[] cards = GetSigleVO(getFuseCardStar).cards;

        GachaResultVO gachaResultVO = new GachaResultVO();
        DropVO dropVO = new DropVO();

        List<DeckItemVO> list_AllCard = new List<DeckItemVO>();

        for (int i = 0, count = cards.Length; i < count; i++)
        {
            // Each entry is expanded into cnt copies, so an entry with cnt 3 adds the same card
            // three times to the summary.
            for (int j = cards[i].cnt; j > 0; j--)
            {
                list_AllCard.Add(GDSProxy.Instance.gds_GetDeckItemVO(cards[i].id));
            }
        }

        dropVO.cardList = list_AllCard.ToArray();
        gachaResultVO.drop = dropVO;
        gachaResultVO.loadInfo = true;
        // The cards are cleared after being shown, so a later call for the same star returns early
        // at the null check.
        GetSigleVO(getFuseCardStar).cards = null;
        SendNotification("module_gacha_summary", gachaResultVO);
    }

    void MergeCallBack(GetCardsVO vo)
    {
        SendNotification("module_magicboat");
    }

    void GetCardCallBack(GetCardsVO vo)
    {
        list_HeroCards = vo.cards;
        deckProfile = vo.profileObj;
        deckProfile.Parse();

        list_InPary.Clear();

        // The party gids are copied into list_InPary for IsInParty to check.
        for (int i = 0, count = vo.deck.Length; i < count; i++)
        {
            list_InPary.Add(vo.deck[i]);
        }

        // When the deck is empty, the parted flags are left as the server sent them.
        if (vo.deck.Length > 0)
        {
            for (int i = 0, count = list_HeroCards.Length; i < count; i++)
            {
                DeckItemVO item = list_HeroCards[i];

                item.parted = IsInParty(item) ? 1 : 0;
            }
        }

        SendNotification("module_magicboat_ok", list_HeroCards);
    }

    void GetMagicDateCallBack(MagicBoatVO magicBoatVO)
    {
        magicBoatConfig = magicBoatVO;
        // The stamp is taken before the preview build and the hero-list request, so the countdown
        // starts at the moment the reply is handled.
        SetTimeStamp();
        MagicBoatConfigVO[] conf = magicBoatConfig.conf;

        dic_previewCards.Clear();

        for (int i = 0, count = conf.Length; i < count; i++)
        {
            CardVO[] cards = conf[i].cards;
            DeckItemVO[] items = new DeckItemVO[cards.Length];
            for (int j = 0, length = cards.Length; j < length; j++)
            {
                items[j] = GDSProxy.Instance.gds_GetDeckItemVO(cards[j].id);
            }
            // Add throws on a duplicate key, so each star may appear only once in conf.
            dic_previewCards.Add(conf[i].star, items);
        }

        // Chains the hero-list request, so one enter call delivers both the config and the card
        // list.
        GetServerHeroCardList();
    }



    /// <summary>
    /// A card counts as in party when it is the first card of any profile option's deck, or when it
    /// appears in the party gid list.
    /// </summary>
    bool IsInParty(DeckItemVO item)
    {
        if (deckProfile.profile != null)
        {
            foreach (DeckProfileOption option in deckProfile.profile.options)
            {
                if (option.deck.Length > 0 && option.deck[0] == item.gid)
                {
                    return true;
                }
            }
        }

        if (list_InPary != null)
        {
            return list_InPary.Contains(item.gid);
        }

        return false;
    }

    /// <summary>
    /// Uses the first slot entry with a matching star. An unknown star gives false.
    /// </summary>
    public bool ChekcCardIsInMerge(int star)
    {
        SigleBoatVO[] star1 = magicBoatConfig.star;

        for (int i = 0, count = star1.Length; i < count; i++)
        {
            if (star1[i].star == star)
            {
                return star1[i].status == STATUES_INMERGE;
            }
        }

        return false;
    }

    public bool GetSigleCardStatusTime(int star)
    {
        SigleBoatVO[] star1 = magicBoatConfig.star;

        for (int i = 0, count = star1.Length; i < count; i++)
        {
            if (star1[i].star == star)
            {
                // True only for a slot whose status is -1 and whose remaining time is zero or
                // less.
                return star1[i].status == -1 && star1[i].reTime <= 0;
            }
        }

        return false;
    }

    public DeckItemVO[] GetPreviewCards(int star)
    {
        // The star must have been loaded into the preview table, or the indexer throws
        // KeyNotFoundException.
        return dic_previewCards[star];
    }

    /// <summary>
    /// Both outputs stay 0 when no config entry has the star. If several entries match, the last
    /// one wins.
    /// </summary>
    public void GetMergePriceAndTime(int star, out int oncePirce, out int time)
    {
        time = oncePirce = 0;
        for (int i = 0, count = magicBoatConfig.conf.Length; i < count; i++)
        {
            if (magicBoatConfig.conf[i].star == star)
            {
                oncePirce = magicBoatConfig.conf[i].gold;
                time = magicBoatConfig.conf[i].time;
            }
        }
    }

    private SigleBoatVO GetSigleVO(int star)
    {
        for (int i = 0, count = magicBoatConfig.star.Length; i < count; i++)
        {
            if (magicBoatConfig.star[i].star == star)
            {
                return magicBoatConfig.star[i];
            }
        }

        return null;
    }

    public int GetTimeUseTimeStamp()
    {
        int time = 0;

        long now = Utils.getUnixTime_UTC_NOW();

        // Time left = load stamp + countdown − now. For example, 1000 + 600 − 1300 = 300. The
        // value goes negative after expiry.
        time = (int)(mTimeStamp + magicBoatConfig.times.countdown - now);
        return time;
    }

    void SetTimeStamp()
    {
        mTimeStamp = Utils.getUnixTime_UTC_NOW();
    }
}

public class MagicBoatVO : BaseVO
{
    public SigleBoatVO[] star;
    public MagicBoatConfigVO[] conf;
    public MagicBoatTimeVO times;
}

public class MagicBoatTimeVO
{
    public string start;
    public string end;
    public int countdown;
}

public class SigleBoatVO
{
    public int star;
    public int status;
    public int reTime;
    public FuseCardVO[] cards;
}

public class FuseCardVO
{
    public int id;
    public int cnt;
}

public class MagicBoatConfigVO
{
    public int star;
    public int mat;
    public int time;
    public int gold;
    public CardVO[] cards;
}

public class CardVO
{
    public int id;
    public int weight;
}
