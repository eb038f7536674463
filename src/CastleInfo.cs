/*
 * Shows one castle's name, owning faction and occupying guild crest, plus a countdown for timed
 * states. SetContent fills the labels, creates the crest the first time one is needed and starts
 * the timer, and Update refreshes the countdown every frame. When the countdown runs out,
 * timeupHandler receives the castle id once and the state panel hides.
 */
using UnityEngine;
using PrideRo;

public class CastleInfo : MonoBehaviour {
	public UISprite	ownFactionSprite;
	
	public GameObject 	crestParent;
	public GuildCrest	guildPrefab;
	public GuildCrest 	ownGuild;
	
	public UILabel	castleName;
	public UILabel	guildName;
	public UILabel	factionName;
	
	public UISprite			stateSprite;
	public UILabel			stateDesc;
	public UISlicedSprite	textBG;
	public GameObject 		stateParentGO;
	
	private CastleBaseInfoVO	vo;
	
	private float   leftTimer   = 0.0f;
	private float   sumTimer    = 0.0f;
	/// <summary>
	/// -1 marks that no countdown is running; SetContent sets it to the real time when it starts
	/// one.
	/// </summary>
	private float   startTime   = -1f;
	
	public delegate void Dele_TimeUpHandler(int castleid);
	public Dele_TimeUpHandler timeupHandler;
	private bool beginCounting 	= false; 
	private TweenPosition tweenPos;
	// Use this for initialization
	void Start () {
		stateSprite.gameObject.SetActive(false);
		tweenPos = gameObject.GetComponent("TweenPosition") as TweenPosition;
	
	}
	
	public void OnEnable(){
	}
	
	public void OnDisable(){
	}
	
	void PlayAnim(){
		if (tweenPos != null) {
			tweenPos.ResetToBegin();
			tweenPos.Play(true);
		}
	}
	// Update is called once per frame
	void Update () {
		UpdateStateTimer();
	}

	void UpdateStateTimer()
	{
		if(beginCounting)
		{
			// Remaining time is recomputed from the start instead of decremented: for example, a
			// 120 s state shows 90 when 30 s have passed since SetContent. realtimeSinceStartup
			// ignores Time.timeScale.
			leftTimer = sumTimer - (Time.realtimeSinceStartup - startTime);
			
			// Below 0.01 s the handler fires and counting stops, so it is called once per
			// countdown.
			if(leftTimer < 0.01f)
			{
				if(timeupHandler!=null)
				{
					timeupHandler(vo.castleId);
				}
				
				startTime = -1;
				beginCounting = false;
				stateParentGO.SetActive(false);
			}
			
			if (leftTimer>=0.0f) {
				stateDesc.text = CastleMarcher.GetCastleStateDescription(vo.status) + ":"+Utils.FormatDowncountByHour((int)(leftTimer));
			} else {
				stateParentGO.SetActive(false);
				stateDesc.text = "00:00";
			}
		}
	}
	
	public void SetContent(CastleBaseInfoVO _vo)
	{
		if(_vo !=  null)
		{
			vo = _vo;
			
			if(vo.guildData != null)
			{
				// The crest is instantiated only on the first call that needs it and is reused
				// afterwards, parented under crestParent at unit scale.
				if(ownGuild == null){
				    ownGuild = Instantiate(guildPrefab) as GuildCrest;
					ownGuild.transform.parent = crestParent.transform;
					ownGuild.transform.localPosition = new Vector3(0,0,0);
					ownGuild.transform.localScale = new Vector3(1,1,1);
					
			    }
			    ownGuild.SetContent(new CrestSetting(vo.guildData.crestBaseColor,vo.guildData.crestPrimaryColor,vo.guildData.crestEmblem,vo.guildData.crestStyleId));
				guildName.gameObject.SetActive(true);
				guildName.text = DataStr.getString("castle.view.occupiedBy", new object[] {vo.guildData.guildName});
				if(ownGuild.gameObject!=null)
				{
					ownGuild.gameObject.SetActive(true);
				}
			} else 
			{
				guildName.gameObject.SetActive(false);
				if(ownGuild != null && ownGuild.gameObject!=null)
				{
					ownGuild.gameObject.SetActive(false);
				}
			}
			castleName.text			= CastleMarcher.GetCastleName(_vo.castleId.ToString());
			// The faction label shows only for a nonzero clan.
			factionName.gameObject.SetActive(_vo.ownClan != 0);
			factionName.text		= DataStr.getString("caslte.view.owner", new object[] {CastleMarcher.GetFactionName(_vo.ownClan)});
			ownFactionSprite.spriteName = CastleMarcher.GetCastleClanSprite(_vo.ownClan, false);
			
			// Only states above 0 other than 2 get a countdown; a computed time of zero or less
			// hides the panel without counting.
			if(_vo.status>0 &&  _vo.status != 2){
				leftTimer				= CastleMarcher.GetStateLeftTime(_vo.status,_vo.nextStatusLeftSecs);
				sumTimer				= leftTimer;
				startTime				= Time.realtimeSinceStartup;
				
				if(leftTimer > 0.0f)
				{
					stateParentGO.SetActive(true);
					beginCounting		= true;
				}else
				{
					stateParentGO.SetActive(false);
				}
			} else{

				startTime 		= -1;
				beginCounting	= false;
				
				stateParentGO.SetActive(false);
			}

			// The slide-in tween replays from its start on every SetContent call with a non-null
			// VO.
			PlayAnim();
		}
	}
}
