/*
 * Shows one castle's screen from a CastleInfoVO. SetContent stores the data, refreshes the
 * player's resources and pvp counter, picks music, and lays out friendly or hostile sub-views by
 * castle status. The layout it picks sets upgradeCombatViewState, which later decides which action
 * name the Deal* click methods forward to actionHandler with the stored data. The static
 * CastleBaseView.viewType is set by the upgrade and garrison panels when they open and reset to
 * MAIN when they close, and it tells SetContent which open panel to refresh. Most methods read
 * data, so SetContent must have run first.
 */
using System;
using UnityEngine;
using PrivetorLab.Core;

public class CastleEnterStateView : MonoBehaviour
{
	/// <summary>
	/// Action names passed to actionHandler.handleAction; the handler tells requests apart by these
	/// strings.
	/// </summary>
	public const string AC_CLAIM = "ac_claim";
	public const string AC_DECLARE = "ac_declare";
	public const string AC_UPGRADE_WALL = "ac_upgrade_wall";
	public const string AC_UPGRADE_GATE = "ac_upgrade_gate";
	public const string AC_UPGRADE_TROOP = "ac_upgrade_troop";
	public const string AC_UPGRADE_GARRISON = "ac_upgrade_garrison";
	public const string AC_FIGHT_WALL = "ac_fight_wall";
	public const string AC_FIGHT_GATE = "ac_fight_gate";
	public const string AC_FIGHT_TROOP = "ac_fight_troop";
	public const string AC_FIGHT_GARRISON = "ac_fight_garrison";
	public const string AC_FIGHT_BOSS = "ac_fight_boss";
    public const string AC_UPDATE_STATUS = "ac_update_status";
	public const string AC_CASTLE_BATTLE_FTE = "ac_castle_battle_fte";
	
    public IActionHandler actionHandler;
    public CastleClaimView claimView;
    public GameObject declareView;
    public CastleUpgradeCombatView upgradeCombatView;
    public GameObject infoParent;
    public GameObject topInfoObj;
    public GameObject dialogObj;
    public UILabel dialogLabel;

    /// <summary>
    /// Last castle passed to SetContent; cleared by ResetData, while castleId keeps the id.
    /// </summary>
    private CastleInfoVO data;
    private int castleId;
	public enum UpgradeCombatViewState : int
	{
		COMBAT = 0,
		UPGRADE = 1,
		// 自己勢力的Combat
		MyselfCombatStatus = 2
	}
	
    /// <summary>
    /// Set only by SetFriendly and SetHostile; DealWall, DealGate, DealTroop and DealGarrison
    /// branch on it to choose an upgrade or fight action.
    /// </summary>
    private UpgradeCombatViewState upgradeCombatViewState;


    public GameObject infoViewPrefab;

    private GameObject infoView;
    private CastleInfo castleBaseInfo;

    public UILabel pvpNumLabel;
    public UILabel goldNumLabel;
    public UILabel stoneNumLabel;
    public UILabel woodNumLabel;
    public UISprite factionIcon;

    public UILabel pvpAniNumLabel;
    public Animation pvpAni;
    public GameObject itemShowRoot1;
    public Transform ABPParentTrans;
    public GameObject abpPrefab;

    public GameObject goldObj;
    public GameObject stoneObj;
    public GameObject woodObj;

    public CastleSiegePvPInfo castlePvpPrefab;
    private CastleSiegePvPInfo pvpInfo;
    public GameObject castlePvpParent;

    public CastleEnterUpgradeInfoView upgradeInfoView;
    public CastleGarrisonInfoView garrisonInfoView;

    /// <summary>
    /// Builds the shared info panel under infoParent, resetting scale and position so it sits at
    /// the parent's origin, and gives upgradeCombatView a back-reference to this view.
    /// </summary>
    void Awake()
    {
        infoView = GameObject.Instantiate(infoViewPrefab) as GameObject;
        infoView.transform.parent = infoParent.transform;
        infoView.transform.localScale = Vector3.one;
        infoView.transform.localPosition = Vector3.zero;
        castleBaseInfo = infoView.GetComponent<CastleInfo>();
        upgradeCombatView.enterStateView = this;

        // The pvp info panel is created once and reused by every later SetContent.
        if (pvpInfo == null)
        {
            pvpInfo = GameObject.Instantiate(castlePvpPrefab) as CastleSiegePvPInfo;
            pvpInfo.transform.parent = castlePvpParent.transform;
            pvpInfo.transform.localPosition = Vector3.zero;
            pvpInfo.transform.localScale = Vector3.one;
        }
    }

	
	public void SetContent(CastleInfoVO vo)
	{
		// A null vo is ignored, so the screen and data keep showing the previous castle.
		if (vo == null)
		{
			return;
		}
		data = vo;
		castleId = data.castleId;
        // SetTopInfo reads data.friendly and copies data into the info panel, so it has to come
        // after data is assigned.
        SetTopInfo();
		if( data.friendly )
		{
			// On the viewer's own side, PREPARE already plays combat music; on the hostile side
			// only COMBAT changes the music, and other statuses leave the current track playing.
			if( vo.status == (int)CastleStatus.COMBAT || vo.status == (int)CastleStatus.PREPARE)
			{
				SoundHelper.PlayBG("MUS/Siege/CastleView/Combat", true, 1);
			}
			else
			{
				SoundHelper.PlayBG("MUS/Siege/CastleView/Peace", true, 1);
			}
			SetFriendly();
		}
		else
		{
			if( vo.status == (int)CastleStatus.COMBAT )
			{
				SoundHelper.PlayBG("MUS/Siege/CastleView/Combat", true, 1);
			}
			SetHostile();
		}
		
		// Refreshes whichever detail panel is open with the new data and hides the other one; in
		// MAIN both are hidden.
		switch( CastleBaseView.viewType )
		{
		case CastleBaseView.CastleEnterStateViewType.MAIN:
			if (garrisonInfoView.gameObject.activeInHierarchy)
			{
				garrisonInfoView.DisableView();
			}
			if (upgradeInfoView.gameObject.activeInHierarchy)
			{
				upgradeInfoView.DisableView();
			}
			break;
		case CastleBaseView.CastleEnterStateViewType.GARRISON:
			SetGarrisonInfoView();
			if (upgradeInfoView.gameObject.activeInHierarchy)
			{
				upgradeInfoView.DisableView();
			}
			break;
		case CastleBaseView.CastleEnterStateViewType.UPGRADE:
			// Reopens the same defense item the panel last showed, because itemType is stored on
			// the panel by its SetContent.
			SetUpgradeNPC(upgradeInfoView.itemType);
			if (garrisonInfoView.gameObject.activeInHierarchy)
			{
				garrisonInfoView.DisableView();
			}
			break;
		}

        if(pvpInfo != null)
            pvpInfo.SetContent(vo.playerInfo.kingdom,vo.playerInfo.pvp,vo.eventLeftSecs);
	}

    /// <summary>
    /// The previous value is read back from the label text, so the label must hold a plain integer.
    /// A gain is animated only inside the upgrade panel: with the label at 120 and the player at
    /// 150, the fly label reads "+30" and the counter keeps 120 until EndPvpFlyAnim writes the new
    /// value.
    /// </summary>
    public void ShowPvp()
    {
        int oldpvp = int.Parse(pvpNumLabel.text);
        PlayerInfo cur = PlayerInfoProxy.GetPlayerInfo();

        if (oldpvp < cur.pvp && CastleBaseView.viewType == CastleBaseView.CastleEnterStateViewType.UPGRADE)
        {
            // Puts the flying item back at its start before the animation replays.
            itemShowRoot1.gameObject.transform.localPosition = Vector3.zero;
            pvpAni.gameObject.SetActive(true);
            pvpAniNumLabel.text = "+";
            pvpAniNumLabel.text += Math.Abs(cur.pvp - oldpvp);
            pvpAni.Rewind();
            pvpAni.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Experience");
        }
        else
        {
            pvpNumLabel.text = cur.pvp.ToString();
            pvpAni.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs as the tween finish callback set in OnDropItemAnimEnd. It pulses the tagged counter to
    /// 1.2 scale and back over 0.2 s, then writes the real pvp value and hides the fly animation.
    /// The sound plays even when no object carries the tag.
    /// </summary>
    void EndPvpFlyAnim()
    {
        GameObject go = GameObject.FindGameObjectWithTag("anim_target_pvp");
        if (go != null)
        {
            TweenScale scale = TweenScale.Begin(go, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            scale.style = UITweener.Style.PingPongOnce;
            scale.Play(true);
            PlayerInfo cur = PlayerInfoProxy.GetPlayerInfo();
            pvpNumLabel.text = cur.pvp.ToString();
            pvpAni.gameObject.SetActive(false);
        }
        SoundHelper.PlaySFX("SFX/Quest/Experience");
    }

    /// <summary>
    /// Moves itemShowRoot1 to the centre of the object tagged anim_target_pvp, measured in the
    /// coordinates of itemShowRoot1's parent. The z of -10 keeps it in front, and the tween calls
    /// EndPvpFlyAnim by name on this GameObject when it finishes.
    /// </summary>
    void OnDropItemAnimEnd()
    {
        string endPoint = string.Empty;
        string callBackName = string.Empty;
        endPoint = "anim_target_pvp";
        callBackName = "EndPvpFlyAnim";

        if (!string.IsNullOrEmpty(endPoint))
        {
            GameObject go = GameObject.FindGameObjectWithTag(endPoint);
            if (go != null)
            {
                Bounds pos = NGUIMath.CalculateRelativeWidgetBounds(itemShowRoot1.transform.parent, go.transform);
                Vector3 endPos = pos.center;
                endPos.z = -10f;
                TweenPosition tween = TweenPosition.Begin(itemShowRoot1.gameObject, 0.2f, endPos);
                tween.eventReceiver = gameObject;
                tween.callWhenFinished = callBackName;
                tween.Play(true);
            }
        }
    }

    /// <summary>
    /// The defense item array is indexed by the item type's integer value minus one, so a type
    /// whose value is 1 reads itemVO[0].
    /// </summary>
    public void SetUpgradeNPC(CastleDefenseItemView.DefenseItemType type)
    {
        upgradeInfoView.SetContent(data.defenseVo.itemVO[(int)type - 1],type,data.castleId.ToString());
    }

    public void SetGarrisonInfoView()
    {
        garrisonInfoView.SetContent(data);
    }

	public void SetFriendly()
	{
        dialogObj.SetActive(false);

        declareView.SetActive(false);
		// DEFAULT, PREPARE, RECOVER and PROTECTION give upgrade mode, with the claim panel shown
		// only while no guild owns the castle. COMBAT gives MyselfCombatStatus. Any other status
		// hides only the dialog and the declare view and leaves the mode and other panels
		// unchanged.
		switch( (CastleStatus)data.status )
		{
		case CastleStatus.DEFAULT:
		case CastleStatus.PREPARE:
		case CastleStatus.RECOVER:
		case CastleStatus.PROTECTION:
			if (data.ownGuild == 0)
			{
				claimView.ShowView(data);
			}
			else
			{
				claimView.DisableView();
			}
			upgradeCombatViewState = UpgradeCombatViewState.UPGRADE;
			upgradeCombatView.ShowUpgradeView(data);
			break;
		case CastleStatus.COMBAT:
			claimView.DisableView();
			
			upgradeCombatViewState = UpgradeCombatViewState.MyselfCombatStatus;
			upgradeCombatView.ShowMyselfCombatStatusView(data);
			break;
		}
	}

    /// <summary>
    /// Resources are shown only on the viewer's own side; on hostile castles they are hidden and
    /// MainContainer's AP/BP display is turned on instead.
    /// </summary>
    void SetTopInfo()
    {
        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
        goldNumLabel.text = info.gold.ToString();
        stoneNumLabel.text = info.stone.ToString() ;
        woodNumLabel.text = info.wood.ToString();
        factionIcon.spriteName = CastleMarcher.GetCastleClanSprite(info.kingdom);
        topInfoObj.SetActive(true);
        infoParent.SetActive(true);

        if (data.friendly)
        {
            goldObj.SetActive(true);
            stoneObj.SetActive(true);
            woodObj.SetActive(true);
            MainContainer.ActiveApBp(false);
        }
        else
        {
            goldObj.SetActive(false);
            stoneObj.SetActive(false);
            woodObj.SetActive(false);
            MainContainer.ActiveApBp(true);
        }

        ShowPvp();
        SetBaseInfo();
    }

    /// <summary>
    /// Copies only the fields the info panel needs into a fresh CastleBaseInfoVO. It then wires the
    /// panel's countdown expiry to UpdateStatus, so the castle is re-requested when the status
    /// timer runs out.
    /// </summary>
    private void SetBaseInfo()
    {
        CastleBaseInfoVO vo = new CastleBaseInfoVO();
        vo.castleId = this.data.castleId;
        vo.status = this.data.status;
        vo.nextStatusLeftSecs = this.data.nextStatusLeftSecs;
        vo.ownClan = this.data.ownClan;
        vo.ownGuild = this.data.ownGuild;
        vo.guildData = data.guildData;
        castleBaseInfo.SetContent(vo);
        castleBaseInfo.timeupHandler = (CastleInfo.Dele_TimeUpHandler)this.UpdateStatus;
    }

    /// <summary>
    /// The id argument is ignored; the stored data is sent with AC_UPDATE_STATUS instead.
    /// </summary>
    void UpdateStatus(int castleid)
    {
        if (actionHandler != null)
            actionHandler.handleAction(AC_UPDATE_STATUS, data, this);
    }

    /// <summary>
    /// The claim, upgrade and garrison panels and the dialog are hidden first, and each status then
    /// shows only what applies. DEFAULT shows the declare view and the dialog; PREPARE shows the
    /// dialog without the declare view. Only COMBAT changes upgradeCombatViewState, so the click
    /// methods send fight actions only in that status.
    /// </summary>
    public void SetHostile()
	{
        claimView.DisableView();
        upgradeInfoView.DisableView();
        garrisonInfoView.DisableView();
		dialogObj.SetActive(false);
		
		string castleName = CastleMarcher.GetCastleName(data.castleId.ToString());
		string factionName = CastleMarcher.GetFactionName(data.ownClan);
		switch( (CastleStatus)data.status )
		{
		case CastleStatus.DEFAULT:
			declareView.SetActive(true);
			upgradeCombatView.DisableView();
            dialogObj.SetActive(true);
            dialogLabel.text = string.Format(DataStr.getString("castle.passEnemy.default"), castleName, factionName) + DataStr.getString("castle.intro.tip_04");
			break;
		case CastleStatus.PREPARE:
			declareView.SetActive(false);
			upgradeCombatView.DisableView();
			dialogObj.SetActive(true);
			dialogLabel.text = string.Format(DataStr.getString("castle.passEnemy.default"), castleName, factionName) + DataStr.getString("castle.intro.tip_04");
			break;
		case CastleStatus.COMBAT:
			// combat view visiable
			declareView.SetActive(false);
			upgradeCombatViewState = UpgradeCombatViewState.COMBAT;
            // A combat timer running out also triggers UpdateStatus, in the same way as the info
            // panel countdown.
            upgradeCombatView.timeupHandler = (CastleUpgradeCombatView.Dele_TimeUpHandler)this.UpdateStatus;
			upgradeCombatView.ShowCombatView(data);
			CastleBattleFTE();
			break;
		case CastleStatus.RECOVER:
			declareView.SetActive(false);
			upgradeCombatView.DisableView();
			upgradeCombatView.ShowFailedNotice();
			break;
		case CastleStatus.CLAIMING:
			// 認領倒數view visiable
			if (data.ownGuild == 0)
			{
				claimView.ShowView(data);
			}
			declareView.SetActive(false);
			upgradeCombatView.DisableView();
			break;
		case CastleStatus.PROTECTION:
			declareView.SetActive(false);
			upgradeCombatView.DisableView();
			break;
		}
	}
	/// <summary>
	/// Sends no castle data, only the action name and this view as sender.
	/// </summary>
	private void CastleBattleFTE()
	{
		
		if (actionHandler!=null) 
			actionHandler.handleAction (AC_CASTLE_BATTLE_FTE, null, this);
	}
	private void Claim()
	{
		if (actionHandler!=null) 
			actionHandler.handleAction (AC_CLAIM, data, this);
	}

	private void Declare()
	{
		if (actionHandler!=null) 
			actionHandler.handleAction (AC_DECLARE, data, this);
	}

    /// <summary>
    /// In upgrade mode this sends AC_UPGRADE_WALL, and in combat mode AC_FIGHT_WALL, with the
    /// clicked object as sender. In MyselfCombatStatus it does nothing and plays no sound. DealGate
    /// and DealTroop follow the same pattern.
    /// </summary>
    private void DealWall(GameObject clickObject)
    {
        if (actionHandler == null)
        {
            return;
        }
        if (upgradeCombatViewState == UpgradeCombatViewState.UPGRADE)
        {
            actionHandler.handleAction(AC_UPGRADE_WALL, data, clickObject);
            SoundHelper.PlaySFX("SFX/Siege/CastleView/Upgrade/Wall");
            
        }
        else if(upgradeCombatViewState == UpgradeCombatViewState.COMBAT)
        {
            actionHandler.handleAction(AC_FIGHT_WALL, data, clickObject);
            SoundHelper.PlaySFX("SFX/Siege/CastleView/CatapultMove");
        }
    }

    private void DealGate(GameObject clickObject)
    {
        if (actionHandler == null)
        {
            return;
        }
        if (upgradeCombatViewState == UpgradeCombatViewState.UPGRADE)
        {
            actionHandler.handleAction(AC_UPGRADE_GATE, data, clickObject);
            SoundHelper.PlaySFX("SFX/Siege/CastleView/Upgrade/Gate");
        }
        else if(upgradeCombatViewState == UpgradeCombatViewState.COMBAT)
        {
            actionHandler.handleAction(AC_FIGHT_GATE, data, clickObject);
            SoundHelper.PlaySFX("SFX/Siege/CastleView/CatapultMove");
        }

    }

    private void DealTroop(GameObject clickObject)
    {
        if (actionHandler == null)
        {
            return;
        }
        if (upgradeCombatViewState == UpgradeCombatViewState.UPGRADE)
        {
            actionHandler.handleAction(AC_UPGRADE_TROOP, data, clickObject);
            SoundHelper.PlaySFX("SFX/Siege/CastleView/Upgrade/Troops");
        }
        else if(upgradeCombatViewState == UpgradeCombatViewState.COMBAT)
        {
            actionHandler.handleAction(AC_FIGHT_TROOP, data, clickObject);
            SoundHelper.PlaySFX("SFX/Siege/CastleView/LadderLaid");
        }
    }

    /// <summary>
    /// Unlike the wall, gate and troop handlers, this sends this view as sender and plays the gate
    /// sound in every mode, including when no action was sent.
    /// </summary>
    private void DealGarrison()
    {
        if (actionHandler == null)
        {
            return;
        }
        if (upgradeCombatViewState == UpgradeCombatViewState.UPGRADE)
        {
            actionHandler.handleAction(AC_UPGRADE_GARRISON, data, this);
        }
        else if (upgradeCombatViewState == UpgradeCombatViewState.COMBAT)
        {
            actionHandler.handleAction(AC_FIGHT_GARRISON, data, this);
        }
        // 自己勢力的ViewState
        else if (upgradeCombatViewState == UpgradeCombatViewState.MyselfCombatStatus)
        {
            // 在自己的城堡被攻擊時，可進入Garrison介面
            if (data.curCombatLevel == 1)
                actionHandler.handleAction(AC_UPGRADE_GARRISON, data, this);
        }
        SoundHelper.PlaySFX("SFX/Siege/CastleView/GateOpen");
    }

    private void DealBoss()
    {
        if (actionHandler == null)
        {
            return;
        }
        actionHandler.handleAction(AC_FIGHT_BOSS, data, this);
        SoundHelper.PlaySFX("SFX/Siege/CastleView/GateOpen");
    }

    void DealShowStory()
    {
        MainContainer.ShowCastleStory();
    }
	
	/// <summary>
	/// After ResetData this still returns the id of the last castle shown, because castleId is not
	/// cleared.
	/// </summary>
	public int GetCastleId()
	{
		if (data != null)
		{
			return data.castleId;
		}
		return castleId;
	}

    public CastleInfoVO GetData()
    {
        return data;
    }

    public void ResetData()
    {
        data = null;
    }
}
