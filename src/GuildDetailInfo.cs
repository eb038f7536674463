/*
 * Shows a guild's profile (name, leader, rank, league, might, members, description, level and
 * crest) together with a join button. The button text and state depend on the guild's join type.
 * When bStandalond is true, closing hides the panel and sends K_Close up the hierarchy; otherwise
 * the close request goes to actionHandler. Joining goes through GuildProxy and always hides the
 * panel afterwards.
 */
using UnityEngine;
using PrivetorLab.Core;

public class GuildDetailInfo : MonoBehaviour {
	public GuildItem vo;
	public UILabel guildNameLabel;
	public UILabel leaderNameLabel;
	public UILabel rankLabel;
	public UILabel leagueLabel;
	public UILabel mightLabel;
	public UILabel memberLabel;
	public UILabel descLabel;
	public OTA_Crest crestItem;
	public UITexture bgMask;
	public GameObject closeBtn;
	public GameObject parent;
	public UIImageButton joinBtn;
	CrestSetting cs;
	public UILabel btnText;
	public UILabel levelLabel;
	public EXT_UITexture crestBase;

	public bool bStandalond = true;

	public IActionHandler actionHandler;

	void Awake(){
		// A new material is built at runtime so the background mask can be drawn as a dark overlay
		// with alpha 211/255.
		Shader s = Shader.Find("Unlit/Transparent Colored");
		bgMask.material = new Material(s);
		bgMask.color = new Color(0f, 0f, 0f, 211f/255f);
	}
	
	void Start () {
		UIEventListener.Get(closeBtn).onClick = new UIEventListener.VoidDelegate(OnCloseClicked);
		UIEventListener.Get(joinBtn.gameObject).onClick = new UIEventListener.VoidDelegate(OnJoinBtnClicked);
	}


	void Update () {
	
	}

	void OnEnable(){
		// The crest base texture is set again each time the panel is enabled, not only once.
		crestBase.setTexturePath("Texture/Guild/CrestBase",false);
	}
	
	/// <summary>
	/// The panel is activated before it is filled. The crest is only rebuilt when a crest item is
	/// assigned.
	/// </summary>
	public void SetContent(GuildItem _vo)
	{
		gameObject.SetActive(true);
		vo = _vo;
		
		guildNameLabel.text = vo.name;
		leaderNameLabel.text = vo.leader;
		rankLabel.text = vo.rank.ToString();
		leagueLabel.text = GvGInfo.GetStageName(vo.stage);
		mightLabel.text = vo.mights.ToString();
		memberLabel.text = vo.members.ToString()+"/"+vo.maxMember.ToString();
		descLabel.text = vo.desc;
		levelLabel.text = vo.level.ToString();
		if(crestItem != null){
			cs = new CrestSetting(vo.crestBaseColor, vo.crestPrimaryColor, vo.crestEmblem, vo.crestStyleId);
			cs.Log();
			crestItem.SetContent(cs);
		}

		// Join type 1 enables a direct join and type 2 enables a join request. Any other value
		// disables the button and shows the invite-only text.
		if(vo.joinType == 1){
			joinBtn.isEnabled = true;
			if(btnText != null){
				btnText.text = DataStr.getString("guild.new.join");
			}
		}else if(vo.joinType == 2){
			joinBtn.isEnabled = true;
			if(btnText != null){
				btnText.text = DataStr.getString("guild.join.request");
			}
		}else{
			if(btnText != null){
				btnText.text = DataStr.getString("guild.rule.invite");
			}
			joinBtn.isEnabled = false;
		}
	}

	public void SetJoinBtn(int myuid){
		// The join button is hidden when the guild id equals the given id.
		joinBtn.gameObject.SetActive(vo.id!=myuid);
	}
	
	public void OnCloseClicked(GameObject go)
	{
		if(bStandalond){
			gameObject.SetActive(false);
			SendMessageUpwards("K_Close");
		}else if(actionHandler != null){
			actionHandler.handleAction("close_profile", null, this);
		}
	}

	public void OnJoinBtnClicked(GameObject go){
		// Type 1 joins at once and tells the parent through OnJoinClicked. Type 2 only sends a
		// request. Other types send nothing, but the panel is still hidden.
		GuildProxy guildProxy = (ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy);
		if(vo.joinType == 1){
			guildProxy.joinGuild(vo.id.ToString());
			parent.SendMessage("OnJoinClicked");
		}else if(vo.joinType == 2){
			guildProxy.requestJoinGuild(vo.id.ToString());
		}
		gameObject.SetActive(false);
	}
}
