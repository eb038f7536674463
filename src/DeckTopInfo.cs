/*
 * Top bar for the regular deck view. It shows total attack, HP, deck rank and team cost against
 * the player's cost limit, and records whether the limit is exceeded. Four optional click targets
 * each open a confirmation with their own help text.
 */
using UnityEngine;

public class DeckTopInfo : DeckTopBaseInfo
{
    public UILabel totalATK;
    public UILabel totalHP;
    public UILabel totalCost;
    public UILabel teamCost;

    public UILabel deckRank;
    public UIImageButton helpBtn;
	public UILabel lb_rank;

    public GameObject clicked1;
    public GameObject clicked2;
    public GameObject clicked3;
    public GameObject clicked4;

	bool bExceedCost = false;

    void Awake()
    {
		// Each target is optional, and a missing one gets no handler.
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

	void Start()
	{
	}

    public override void SetContent()
    {
        DeckProxy proxy = GetProxy();
		// Without the proxy, the labels keep their previous values.
		if (proxy == null) return;

        totalATK.text = proxy.GetSumByProperty("ATK") + "";
        this.totalHP.text = proxy.GetSumByProperty("HP") + "";
		this.deckRank.text = proxy.GetDeckRank(DeckProxy.cardSlots);
		lb_rank.text = DeckRankUtil.GetDeckRank(proxy.GetDeckRank(DeckProxy.cardSlots));

        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();

		int cost = proxy.CaculateTotalCost();
		// Without player info the limit falls back to 1, so any team cost above 1 counts as
		// exceeded.
		int maxCost = info != null ? info.maxBP : 1;
        teamCost.text = cost + "";
        totalCost.text = maxCost + "";

		// Stored for IsCostExceed, which reflects only the last SetContent call. Example: cost 60
		// with maxBP 55 is exceeded and shown in red.
		bExceedCost = cost > maxCost;
		teamCost.color = bExceedCost ? Color.red : Color.white;
    }

	public override bool IsCostExceed ()
	{
		return bExceedCost;
	}

    protected void HandleSaveAndBackHome()
    {
        // The go-home option is sent as the body of save_deck.
        ApplicationFacade.Instance.SendNotification("save_deck", "menu_option_go_home");
    }

    DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }

	public void OnClick1(GameObject obj)
	{
		// Confirmation with the deck rank help text; the other three handlers differ only in the
		// text key.
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.deckRank.confirmation"),
			string.Empty, 
			1);
		
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}
	
	public void OnClick2(GameObject obj)
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.hp.confirmation"),
			string.Empty, 
			1);
		
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}
	
	public void OnClick3(GameObject obj)
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.attack.confirmation"),
			string.Empty, 
			1);
		
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}
	
	public void OnClick4(GameObject obj)
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.manaCost.confirmation"),
			string.Empty, 
			1);
		
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}
}
