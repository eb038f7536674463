/*
 * Main big arena screen. SetContent fills the header's ticket label, the child arena list, the
 * shared server time and the dummy item tip from a BigArenaVO. OnTimerTick forwards each tick to
 * both the arena list and the dummy item info, so both countdowns move together. Ladder data is
 * shown in rankingDlg when an action handler is set; dummy lists are instead sent on as
 * PVP_LADDERLIST_LOADED. The description and hall buttons only play a sound and send a
 * notification.
 */
using PrivetorLab.Core;
using UnityEngine;

// 大乱斗主界面
public partial class BigArenaView : MonoBehaviour {

	public ArenaTopInfo headerInfoPrefab;
	private ArenaTopInfo headerInfo;
	
	public GameObject teamFightDescBtn;
	public GameObject soloFightDescBtn;// 旧资源-已不用
    public GameObject freeMatchDescBtn;
	public UISpriteBrightnessController bossShow;

	public ArenaListBox arenaBox;

    // 荣耀大厅
    public GameObject btn_hallofValor;

    public GameObject tipDummyItem;
    public ArenaDummyItemInfoPic dummyItemInfo;
    public string[] arenaTags;
	
    /// <summary>
    /// Set by BigArenaMediator's constructor; ShowLadder does nothing while it is null.
    /// </summary>
    public IActionHandler actionHandler;

    public AudioClip buttonClickSound;
	
    void Start()
    {
        PrideRo.Utils.BindButtonClickEvent(btn_hallofValor, "OnClickHallOfValor", gameObject);
    }

	public void SetContent(BigArenaVO vo)
    {
        DungeonProxy dungeonProxy = (ApplicationFacade.Instance.RetrieveProxy(DungeonProxy.NAME) as DungeonProxy);
        if (dungeonProxy != null)
        {
            // The ticket label here shows the dungeon regen reset count, not the ticket item
            // count, and the ticketAdd child is hidden whenever it exists.
            PrideRo.Utils.SetLabel(headerInfo.lb_tickets, dungeonProxy.getRegenResetCount().ToString());
        }
        Transform ticketAddTf = headerInfo.transform.FindChild("ticketAdd");
        GameObject ticketAdd = ticketAddTf != null ? ticketAddTf.gameObject : null;
        if (ticketAdd != null)
        {
            ticketAdd.SetActive(false);
        }
		arenaBox.SetContent (vo.childArenas);
        // A positive refresh time sets the shared TimeProxy seconds and forces one tick, so the
        // countdowns are right at once rather than after the next timer tick.
        if(vo.refreshed > 0)
        {
            TimeProxy tomeProxy = ApplicationFacade.Instance.RetrieveProxy(TimeProxy.NAME) as TimeProxy;
            tomeProxy.totalSeconds = vo.refreshed;
            arenaBox.OnTimerTick(null, null);
        }
        // Only a countdown above 0 shows the dummy item tip; otherwise the arena list's time
        // events are disabled.
        if (vo.specialItemCountdown > 0)
        {
            tipDummyItem.SetActive(true);
            dummyItemInfo.SetContent(vo.specialItemId, vo.specialItemCountdown,arenaTags);
        }
        else
        {
            arenaBox.DisableTimeEvents();
        }

        // The boss art is shown only when displayItem is false.
        bossShow.gameObject.SetActive(!vo.displayItem);
	}
	public void OnTimerTick(object sender, SimpleEventArgs args)
	{
		arenaBox.OnTimerTick(sender,args);
        dummyItemInfo.OnTimeTick(sender, args);
	}

	public void ShowLadder(ArenaRankingListVO vo)
    {
        if (actionHandler != null)
        {
            // Lists shown here are marked as big arena 1 and global before display.
            vo.bigArena = 1;
            vo.isGlobal = true;
            rankingDlg.setList(vo, string.Empty);
        }
	}

    public void ShowLadder_dummy(ArenaRankingListVO vo)
    {
        // Dummy lists are flagged and passed to whichever listener handles PVP_LADDERLIST_LOADED.
        vo.isDummy = true;
        vo.bigArena = 1;
        ApplicationFacade.Instance.SendNotification(Trigger.PVP_LADDERLIST_LOADED, vo);
    }    
    public void OnTeamFightDescBtnClick()
	{
        SoundHelper.PlayClickSound("MUS/SFX/UI/Button/Confirm");
        ArenaDescriptionVO arenaDescriptionVO = new ArenaDescriptionVO();
		// Type 0 is shared with the free match button; the solo button uses type 1.
		arenaDescriptionVO.type = 0;
        ApplicationFacade.Instance.SendNotification(MediatorManager.SHOW_POPUP, typeof(ArenaDescriptionMediator), arenaDescriptionVO);
	}

	public void OnSoloFightDescBtnClick()
	{
		// 暂时不用的旧tooltip
        SoundHelper.PlayClickSound("MUS/SFX/UI/Button/Confirm");
        ArenaDescriptionVO arenaDescriptionVO = new ArenaDescriptionVO();
		arenaDescriptionVO.type = 1;
        ApplicationFacade.Instance.SendNotification(MediatorManager.SHOW_POPUP, typeof(ArenaDescriptionMediator), arenaDescriptionVO);
	}

    public void OnFreeMatchDescBtnClick()
    {
        SoundHelper.PlayClickSound("MUS/SFX/UI/Button/Confirm");
        ArenaDescriptionVO arenaDescriptionVO = new ArenaDescriptionVO();
        arenaDescriptionVO.type = 0;
        ApplicationFacade.Instance.SendNotification(MediatorManager.SHOW_POPUP, typeof(ArenaDescriptionMediator), arenaDescriptionVO);
    }

    public void OnClickHallOfValor()
    {
        SoundHelper.PlayClickSound("MUS/SFX/UI/Button/Ok");
        ApplicationFacade.Instance.SendNotification(Trigger.GoToModuleRanking);
    }
}
