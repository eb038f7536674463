/*
 * Holds the world boss screen: the ticket display, the tab toggles, one `WorldBossTable` per tab,
 * and the release, search, reward and log dialogs. The mediator loads the four list tabs through
 * `SetContent` and fills the other tabs through `UpdateTable`. Every per-tab call uses the tab's
 * enum value as the index into `tables` and ignores a tab with no table. `curTab` records the
 * table last shown and is read by the mediator to choose the tab and handle the back button.
 */
using UnityEngine;

public class WorldBossView : MonoBehaviour
{
    public ArenaTopInfo topInfo;

    public OTA_UITexture otaTicket;
    public UILabel labelTicket;

    [Header("Main View")]
    public GameObject tabsObj;
    public ToggleButton[] tabs;
    public WorldBossTable[] tables;

    [Header("Sub Views")]
    public WorldBossRelease releaseView;
    public WorldBossSearch searchView;
    public TierGachaRewardDialog rewardPrefab;
    public GameObject claimallButton;
    [HideInInspector]
    public TierGachaRewardDialog rewardView;
    public WorldBossLog logView;

    [HideInInspector]
    public WorldBossTab curTab;

    private WorldBossGetVO data;

    /// <summary>
    /// The reward dialog is created from its prefab under this view and hidden. The mediator fills
    /// and shows it when rewards are claimed.
    /// </summary>
    private void Awake()
    {
        this.rewardView = Instantiate(this.rewardPrefab) as TierGachaRewardDialog;
        this.rewardView.transform.parent = this.transform;
        this.rewardView.transform.localScale = Vector3.one;
        this.rewardView.gameObject.SetActive(false);
    }

    public void SetContent(WorldBossGetVO vo, WorldBossTab tab)
    {
        this.data = vo;

        this.topInfo.SetContent(false, false);
        this.UpdateTicket(vo.ticketId);
        this.ToggleTab(tab);

        this.UpdateTable(WorldBossTab.MyDiscovery, this.data.myDiscovery);
        this.UpdateTable(WorldBossTab.GuildReleased, this.data.guildReleased);
        this.UpdateTable(WorldBossTab.WorldReleased, this.data.worldReleased);
        this.UpdateTable(WorldBossTab.MyJoined, this.data.myJoined);

        // The claim-all button shows only when some reward is waiting.
        if (this.data.rewardCount == 0)
        {
            this.claimallButton.SetActive(false);
        }
        else
        {
            this.claimallButton.SetActive(true);
        }
    }

    public void UpdateTicket(int ticketId)
    {
        UISprite dummy = null;
        // Sets the ticket icon and shows the owned ticket count from `ItemProxy`. The count is
        // read at call time and is not updated on its own.
        Image_Helper.SetItemTexture(ticketId, ref otaTicket, ref dummy);
        var itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        labelTicket.text = itemProxy.GetItemCount(ticketId).ToString();
    }

    public void ToggleTab(WorldBossTab tab)
    {
        // A tab index past the tables is ignored.
        if ((int)tab >= this.tables.Length)
        {
            return;
        }

        // Only tabs that have a toggle button show the tab bar. For example, with 4 toggles, tab
        // index 5 hides the bar but still shows table 5.
        this.tabsObj.SetActive((int)tab < this.tabs.Length);

        if ((int)tab < this.tabs.Length)
        {
            this.tabs[(int)tab].isChecked = true;
        }

        this.ToggleTable(tab);
    }

    /// <summary>
    /// Toggle handlers ignore uncheck events and any event before data has been loaded.
    /// </summary>
    private void OnTabMine(bool check)
    {
        if (check && this.data != null)
        {
            this.ToggleTable(WorldBossTab.MyDiscovery);
        }
    }

    private void OnTabGuild(bool check)
    {
        if (check && this.data != null)
        {
            this.ToggleTable(WorldBossTab.GuildReleased);
        }
    }

    private void OnTabWorld(bool check)
    {
        if (check && this.data != null)
        {
            this.ToggleTable(WorldBossTab.WorldReleased);
        }
    }

    private void OnTabJoined(bool check)
    {
        if (check && this.data != null)
        {
            this.ToggleTable(WorldBossTab.MyJoined);
        }
    }

    private void ToggleTable(WorldBossTab tab)
    {
        if ((int)tab >= this.tables.Length)
        {
            return;
        }

        // Exactly one table is active, and `curTab` follows it.
        for (int i = 0; i < this.tables.Length; ++i)
        {
            this.tables[i].gameObject.SetActive(i == (int)tab);
        }

        this.curTab = tab;
    }

    public void UpdateTable(WorldBossTab tab, IWorldBossCellVO[] vo)
    {
        if ((int)tab >= this.tables.Length)
        {
            return;
        }
        tables[(int)tab].SetContent(tab, vo);
    }

    public void UpdateItem(WorldBossTab tab, IWorldBossCellVO vo)
    {
        if ((int)tab >= this.tables.Length)
        {
            return;
        }
        tables[(int)tab].UpdateItem(vo);
    }

    public void RemoveItem(WorldBossTab tab, IWorldBossCellVO vo)
    {
        if ((int)tab >= this.tables.Length)
        {
            return;
        }

        tables[(int)tab].RemoveItem(vo);
    }

    /// <summary>
    /// Asks the server to claim everything and hides the button at once. The mediator clears the
    /// rewards table when `world_boss_claim_all_rewards` arrives.
    /// </summary>
    public void OnCliamAllRewards()
    {
        var proxy = ApplicationFacade.Instance.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
        proxy.ClaimAll();
        this.claimallButton.SetActive(false);
    }
}
