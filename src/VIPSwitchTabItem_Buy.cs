/*
 * Tab items for the VIP screen's buy, gacha and gift pages. When selected, each tab swaps its
 * background sprite, grows to the taller scale and asks VIPProxy for its list. SetContent takes
 * the resulting data object and fills the child views. On deselection each tab shrinks back; the
 * gacha and gift tabs also hide their content and clear their child views. The buy tab shows and
 * hides its content inside OnSelected, while the other two show theirs in SetContent.
 */
using UnityEngine;
using DG.Tweening;
using PrideRo;

public class VIPSwitchTabItem_Buy: SwitchTabItem
{
    public UISprite TabBGSprite;

    public VIPPackContainer PacksContent;

    public GameObject ContentRoot;

    public GameObject InfoRoot;

    public GameObject buttonForVip;

    public UIDraggablePanel ContentDragPanel;

    /// <summary>
    /// Selected tabs are 64 units tall and unselected ones 45; these statics are shared by all
    /// instances.
    /// </summary>
    private static Vector3 SelectedScale = new Vector3(160.0f, 64.0f, 1.0f);

    private static Vector3 UnselectedScale = new Vector3(160.0f, 45.0f, 1.0f);

    private void Start()
    {
        // buttonForVip calls OnSelected(true) directly, so it triggers the same sprite change and
        // pack request as selecting the tab.
        UIEventListener.Get(buttonForVip).onClick = go => OnSelected(true);
    }

    public override void OnSelected(bool bSelected)
    {
        base.OnSelected(bSelected);

        ContentRoot.SetActive(bSelected);

        if (bSelected)
        {
            InfoRoot.SetActive(true);

            TabBGSprite.spriteName = "guild_tab_pressed";
            TabBGSprite.gameObject.transform.localScale = SelectedScale;

            VIPProxy vipProxy = (VIPProxy)(ApplicationFacade.Instance.RetrieveProxy("VIPProxy"));
            vipProxy.GetVIPPacksList();
        }
        else
        {
            TabBGSprite.spriteName = "button_nest_yellow";
            TabBGSprite.gameObject.transform.localScale = UnselectedScale;
        }
    }

    public override void SetContent(object content)
    {
        // The as cast turns a wrong type into null, so both wrong and missing data only log a
        // warning.
        VIPPacksVO data = content as VIPPacksVO;
        if (data == null)
        {
            Debug.LogWarning("Invalid VIP packs, please check VIPService.getVIPPacks!");
            return;
        }
        
        PacksContent.SetPacks(data);

        // Reset runs after SetPacks so it acts on the new packs.
        PacksContent.Reset();

        // The hard cast throws InvalidCastException if TabsContainer has another type; a null
        // container only skips the gift highlight.
        VIPSwitchTabsContainer container = (VIPSwitchTabsContainer)TabsContainer;
        if (container != null)
        {
            container.HighlightGift(data.CanClaimGift);
        }

        // Scrolls the pack list back to its start after it is refilled.
        ContentDragPanel.ResetPosition();
    }

	public override void Release() {}
}

// Just use for time being since its structure is not standard
public class VIPSwitchTabItem_Gacha : SwitchTabItem
{
	public UISprite TabBGSprite;

    public GameObject ContentRoot;

    public GameObject InfoRoot;

	public VipGachaRecentView gachaRecentView;

	public VIPSummon summonView;

	public VIPExchange exchangeView;
	
	public VIPGachaVO gachaData;

	private static Vector3 SelectedScale = new Vector3(160.0f, 64.0f, 1.0f);

    private static Vector3 UnselectedScale = new Vector3(160.0f, 45.0f, 1.0f);

	void OnEnable()
	{
		// Hidden on every enable; only ShowRecent shows it again.
		gachaRecentView.gameObject.SetActive(false);
	}

	public override void OnSelected(bool bSelected)
    {
        base.OnSelected(bSelected);
		if (bSelected)
        {
            TabBGSprite.spriteName = "guild_tab_pressed";
            TabBGSprite.gameObject.transform.localScale = SelectedScale;

            // ask for new gacha data every time the tab is switched to
            VIPProxy vipProxy = (VIPProxy)(ApplicationFacade.Instance.RetrieveProxy("VIPProxy"));
            vipProxy.GetVIPGachaList();

  
        }
        else
        {
            // Only the exchange view is cleared; summon view state remains.
            ContentRoot.SetActive(false);
            ClearContent();

            TabBGSprite.spriteName = "button_nest_yellow";
            TabBGSprite.gameObject.transform.localScale = UnselectedScale;
        }
    }

	public override void SetContent(object content)
	{
        ContentRoot.SetActive(true);
        InfoRoot.SetActive(false);
		
		VIPGachaVO vipData = (VIPGachaVO)content;
		// A non-VIPGachaVO throws, but null passes through. Example of the division: a stored
		// addRate of 15000 becomes 1.5.
		if (vipData != null && vipData.VipGacha != null) {
			// change rate to percentage
			vipData.VipGacha.addRate /= 10000.0f;
		}

		// Kept even when success is false. updateGachaView reuses it without dividing again, and
		// it throws if this is null.
		this.gachaData = vipData;
        if (vipData != null && vipData.success)
        {
            summonView.SetContent(vipData);
            exchangeView.SetContent(vipData.ExchangePack);
        }       
	}
    
    public void updateGachaView()
    {
        summonView.SetContent(this.gachaData);
        exchangeView.SetContent(this.gachaData.ExchangePack);
    }

	public void ShowRecent(VipGachaEventsVO evo)
	{
		gachaRecentView.gameObject.SetActive(true);
		gachaRecentView.SetContent(evo);
	}

    void ClearContent()
    {
        exchangeView.ClearContent();
    }
}

public class VIPSwitchTabItem_Gift : SwitchTabItem
{
    public UISprite TabBGSprite;
    public GameObject ContentRoot;
    public GameObject InfoRoot;
    public VIPWeeklyGift WeeklyGiftView;
    public VIPMonthlyGift MonthlyGiftView;
    public EXT_UITexture Paper;

    private static Vector3 SelectedScale = new Vector3(160.0f, 64.0f, 1.0f);
    private static Vector3 UnselectedScale = new Vector3(160.0f, 45.0f, 1.0f);

    public override void OnSelected(bool bSelected)
    {
        base.OnSelected(bSelected);

        if (bSelected)
        {
            TabBGSprite.spriteName = "guild_tab_pressed";
            TabBGSprite.gameObject.transform.localScale = SelectedScale;

            VIPProxy vipProxy = (VIPProxy)(ApplicationFacade.Instance.RetrieveProxy("VIPProxy"));
            vipProxy.GetVIPGiftsList();
        }
        else
        {
            ContentRoot.SetActive(false);
            ClearContent();

            TabBGSprite.spriteName = "button_nest_yellow";
            TabBGSprite.gameObject.transform.localScale = UnselectedScale;
        }
    }

    public override void SetContent(object content)
    {
        ContentRoot.SetActive(true);
        InfoRoot.SetActive(false);

        // The paper texture is set even when the packs are null or unsuccessful.
        VIPGiftPacksVO packs = (VIPGiftPacksVO)content;
        if (packs != null && packs.success)
        {
            WeeklyGiftView.SetContent(packs.WeeklyPacks);
            MonthlyGiftView.SetContent(packs.MonthlyPacks);
        }

        // paper texture
        Paper.setTexturePath("VIP/vip_paper");
    }

    void ClearContent()
    {
        WeeklyGiftView.ClearContent();
        MonthlyGiftView.ClearContent();
    }
}
