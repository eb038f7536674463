/*
 * Fills the guild summary panel from a GuildVO: name, leader, rank, might, member count and level
 * progress, plus a crest built once from a prefab, a stage background texture and the guild flag.
 * SetContent stores the data and redraws; UpdateContent can be called again to redraw from the
 * stored guildVO. Crest and flag clicks are accepted only for member types 0 and 1 and are
 * forwarded to the parent view's action handler or sent as a notification.
 */
using UnityEngine;

public class GuildMainInfo : MonoBehaviour {

	public GameObject crestParent;
	
	public GuildCrest crestPrefab;

	public GuildCrest crest;

	public EXT_UITexture crestBg;

	public OTA_UITexture guildFlag;

	public UILabel leaderNameLabel;
	public UILabel rankLabel;
	public UILabel mightLabel;
	public UILabel memberLabel;
	public UILabel guildLv;
	public UILabel guildExp;
	public UISlider guildProgress; 

	public GuildMainView parentView;

    public GuildVO guildVO;

    public UILabel l_guildName;

    CrestSetting cs;

    void Start()
	{
		UIEventListener.Get(guildFlag.gameObject).onClick += OnFlagClicked;
	}

    public void SetContent(GuildVO vo) {
        guildVO = vo;
        UpdateContent();
    }

    public void UpdateContent() {
        GuildVO vo = guildVO;
        //info
        l_guildName.text = vo.guildInfo.name;
		leaderNameLabel.text = vo.guildInfo.leader;
		rankLabel.text = vo.guildInfo.rank.ToString();
		mightLabel.text = vo.guildInfo.mights.ToString();
		memberLabel.text = vo.guildInfo.members.ToString() + "/" + vo.guildInfo.maxMember.ToString();
		guildLv.text = "LV" + vo.guildInfo.level.ToString();
		// Below the max level, the bar is curMights/maxMights, so 300/1200 gives 0.25. At the max
		// level, the text is cleared and the bar is shown full.
		if (vo.guildInfo.level < vo.guildInfo.maxLevel)
		{
			guildExp.text = vo.guildInfo.curMights.ToString() + "/" + vo.guildInfo.maxMights.ToString();
			guildProgress.sliderValue = (float)vo.guildInfo.curMights/(float)vo.guildInfo.maxMights;
		}
		else
		{
			guildExp.text = string.Empty;
			guildProgress.sliderValue = 1.0f;
		}

        // The crest is created only on the first update. Later updates only push a new
        // CrestSetting, so the click handler is attached once.
        if (crest == null)
        {
			crest = Instantiate(crestPrefab) as GuildCrest;
			crest.transform.parent = crestParent.transform;
			crest.transform.localScale = new Vector3(1, 1, 1);
			crest.transform.localPosition = new Vector3(0, 0, 0);

            UIEventListener.Get(crest.GetMeshGameObject()).onClick = OnEditCrestClicked;	
        }
        cs = new CrestSetting(guildVO.guildInfo.crestBaseColor, guildVO.guildInfo.crestPrimaryColor, guildVO.guildInfo.crestEmblem, guildVO.guildInfo.crestStyleId);
        cs.Log();
        crest.SetContent(cs);

		// A missing gvgInfo is replaced with a default object so stageRes can be read. The texture
		// is reloaded only when its path actually changes.
		GvGInfo gvgi = guildVO.gvgInfo ?? new GvGInfo();
		if (crestBg.texturePath != gvgi.stageRes) {
			crestBg.setTexturePath(gvgi.stageRes);
		}

        UpdateFlag(vo.guildInfo.flagId);
    }

    /// <summary>
    /// Writes the id back into guildVO before loading the "flag_&lt;id&gt;" resource, so a later
    /// OnFlagClicked opens the picker with this id.
    /// </summary>
    public void UpdateFlag(int flagId)
    {
		guildVO.guildInfo.flagId = flagId;
		guildFlag.SetMiscRes("flag_" + flagId.ToString(), false, AssetPoolId.FLAG);
    }

    void OnEditCrestClicked(GameObject go)
    {
		// Member types above 1 cannot edit the crest. The parent's leaderboard panels are reset
		// before the edit action is dispatched.
		if(guildVO.guildInfo.memberType > 1)
		{
			return;
		}
		parentView.leaderboardPageView.warPage.ResetDraggablePanelPosition();
		parentView.leaderboardPageView.mightPage.ResetDraggablePanelPosition();
		parentView.actionHandler.handleAction ("action_main_page_edit_crest_clicked", guildVO, this);
    }

	void OnFlagClicked(GameObject go)
	{
		if(guildVO.guildInfo.memberType > 1)
		{
			return;
		}

		FlagVO vo = new FlagVO();
		vo.type = FlagType.GUILD;
		vo.id = guildVO.guildInfo.flagId;		
		ApplicationFacade.Instance.SendNotification ("module_flag", vo);
	}

}
