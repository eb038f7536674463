/*
 * Holds the client side of the tournament screens as a PureMVC proxy. Each request method posts an
 * action name and form fields to the server through DServerConnection, and its completion handler
 * stores what later calls need and raises a notification for the views. Entering, refreshing or
 * enrolling all end in one handler that records lastArenaId, which refresh, wheel-war saving and
 * archive editing then send back. The wheel-war and 3v3 editors share card state with DeckProxy:
 * the proxy loads cards into DeckProxy.cardMap and moves each group's slots in and out of
 * DeckProxy.cardSlots.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using JsonFx.Json;
using Fenverix.RandomAreana;

public class TournamentProxy : Proxy
{
	public new const string NAME = "TournamentProxy";	
	
    public TournamentProxy() : base(NAME) { }

    public static TournamentProxy Instance
    {
        get
        {
            // Looks the proxy up in the facade by NAME on every access; the cast yields null if no
            // TournamentProxy is registered under that name.
            return ApplicationFacade.Instance.RetrieveProxy(NAME) as TournamentProxy;
        }
    }
	
	/// <summary>
	/// Optional hooks: when set, RefreshTournament and EnrollTournamentArena call them and post
	/// nothing. Both stay set until ReleaseEvent runs, which happens when the tournament list
	/// arrives.
	/// </summary>
	public Action<bool> RefreshEvent;
	public Action<string> EnrollPartyEvent;
	
	public void GetTournamentArena()
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.getTournamentArena");
		DServerConnection.instance.Post<TournamentLeagueListVO>("api/arena/gettournamentarena.php", variables, GetTournamentArenaCompleteHandler);
	}
	
	/// <summary>
	/// Last league list from the server. EnterTournamentArenaCompleteHandler reads it to fill a
	/// missing requires value, and it stays null until the first list arrives.
	/// </summary>
	public TournamentLeagueItemVO[] curList;
	private void GetTournamentArenaCompleteHandler(TournamentLeagueListVO vo)
	{
		curList = vo.leagues;
		// Clears the refresh and enroll hooks before the views hear of the new list, so later
		// refresh and enroll calls post to the server unless a hook is set again.
		ReleaseEvent();
		SendNotification("get_tournament_list_reply", vo);
	}
	
	public void RefreshTournament(bool bGetNewRival = true)
	{
		if(RefreshEvent != null)
		{
			RefreshEvent(bGetNewRival);
			return;
		}
		
		// With bGetNewRival false this re-enters the arena in lastArenaId. That id must already be
		// set by an earlier enter, refresh or enroll reply, since enterTournamentArena calls
		// Equals on it.
		if(!bGetNewRival)
		{
			enterTournamentArena(lastArenaId);
			return;
		}
		
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.refreshGlobalArena");
		variables.Add("arenaId", lastArenaId);
		
		DServerConnection.instance.Post<TournamentArenaVO>("api/arena/refreshglobalarena.php", variables, EnterTournamentArenaCompleteHandler);
	}
	
	/// <summary>
	/// Set only from a reply's id in EnterTournamentArenaCompleteHandler; the random-arena branch
	/// of enterTournamentArena does not change it.
	/// </summary>
	public string lastArenaId;
	public void enterTournamentArena(string id)
	{
		// The id must not be null. The random arena is handled by the proxy registered as
		// module_random_arena, and no request is posted.
		if(id.Equals(Fenverix.Tournament.TournamentType.RANDOM_ARENA))
		{
			// 打开随机斗士比赛
			RandomArenaProxy entity = Facade.RetrieveProxy("module_random_arena") as RandomArenaProxy;
			entity.Enter();
			return;
		}		
		
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.enterTournamentArena");
		variables.Add("arenaId", id);
		
		DServerConnection.instance.Post<TournamentArenaVO>("api/arena/entertournamentarena.php", variables, EnterTournamentArenaCompleteHandler);
	}
	public void EnrollTournamentArena(string id)
	{
		if(EnrollPartyEvent != null)
		{
			EnrollPartyEvent(id);
			return;
		}
		
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.enrollParty");
		variables.Add("arenaId", id);
		
		DServerConnection.instance.Post<TournamentArenaVO>("api/arena/enrollparty.php", variables, EnterTournamentArenaCompleteHandler);
	}
	/// <summary>
	/// Shared reply handler for entering, refreshing and enrolling. When the reply has no requires,
	/// it is copied from the league in curList with the same id; if several match, the last one
	/// wins, and with no match it stays null.
	/// </summary>
	public void EnterTournamentArenaCompleteHandler(TournamentArenaVO vo)
	{
		lastArenaId = vo.id;
		if(curList != null && vo.requires == null)
		{
			foreach(var item in curList)
			{
				if(item.id == vo.id)
				{
					vo.requires = item.requires;
				}
			}
		}
		
		SendNotification("enter_tournament", vo);
	}	
	
	
	public void ResetTournamentBattleTimeCount(string id)
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.clearCountTime");
		variables.Add("arenaId", id);
		
		DServerConnection.instance.Post<TournamentResetTimeCountVO>("api/arena/clearcounttime.php", variables, ResetTournamentBattleTimeCountHandler);
	}

	public void ResetTournamentBattleTimeCountHandler(TournamentResetTimeCountVO vo)
	{
		SendNotification("tournament_reset_battle", vo);
	}
	
	
	
	public void getGlobalArenaRankList(string smallArenaId)
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.getGlobalArenaRankList");
		variables.Add("arenaId",""+smallArenaId);
		
		DServerConnection.instance.Post<ArenaRankingListVO>("gateway.php", variables, rankList_complteHandler);
	}
	
	private void rankList_complteHandler(ArenaRankingListVO vo)
	{
		// The notification is sent even when vo is null; only the self-data merge is skipped.
		if(vo != null)
		{
		    vo.mergeSelfData();
		}
		SendNotification("tournament_ranking_loaded", vo);
	}
	
	public void GetTournamentHistory()
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.getAllGolbalArena");
		
		DServerConnection.instance.Post<TournamentHistoryVO>("gateway.php", variables, GetTournamentHistory_completeHandler);
	}
	
	private void GetTournamentHistory_completeHandler(TournamentHistoryVO vo)
	{
		SendNotification("tournament_history_loaded", vo);
	}

	#region wheel_war
	
	/// <summary>
	/// Editor state for the wheel-war groups, created by GetWheelWarParty's reply; the other
	/// wheel-war methods read it, so that reply must arrive first.
	/// </summary>
	public WheelWarDeckEditVO curWheelWarEdit;
	
	public void GetWheelWarParty(string id)
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.getRoundParty");
		variables.Add("arenaId", id);
		
		DServerConnection.instance.Post<WheelWarPartyVO>("api/arena/getroundparty.php", variables, GetWheelWarParty_completeHandler);
	}
	private void GetWheelWarParty_completeHandler(WheelWarPartyVO vo)
	{
		curWheelWarEdit = new WheelWarDeckEditVO();
		// The fixed second arguments here take the place that LoadArchive fills with the archive
		// index.
		curWheelWarEdit.EditAtkParty(vo.atkParty, -2);
		curWheelWarEdit.EditDefParty(vo.defParty, -1);
		
		
		DeckProxy.maxSquadIndex = 2;
		// The card pool is rebuilt from the reply, keyed by gid, so a later card with the same gid
		// replaces an earlier one.
		DeckProxy.cardMap.Clear();
		for(int i = 0;i < vo.cards.Length;i++)
		{
			DeckProxy.cardMap[vo.cards[i].gid] = vo.cards[i];
		}
		
		// Puts the current group's slots in the editor before the multi-deck editor module opens.
		SyncWheelWarSlots();

        ApplicationFacade.Instance.SendNotification("module_new_deck_multi_editor");
	}
	
	
	public void SaveWheelWarParty()
	{
		// Editor slots must be copied back first, so the checks and the parsed result include the
		// group still on screen.
		SaveWheelWarSlots();
		
		string msg = string.Empty;
		if(curWheelWarEdit.IsLeadersEmpty(ref msg))
		{
			ConfirmationVO vo = new ConfirmationVO(msg, string.Empty, 1, null, false);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			return;
		}
		
		curWheelWarEdit.ParseResult();
		// When nothing changed, the request is skipped and the completion handler runs at once
		// with null, leaving the editor the same way as after a save.
		if(curWheelWarEdit.origin.IsEqual(curWheelWarEdit.result))
		{
			SetWheelWarParty_complteHandler(null);
			return;
		}
		
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.editRoundParty");
		variables.Add("arenaId", lastArenaId);
		variables.Add("party", JsonWriter.Serialize(curWheelWarEdit.result));
		
		DServerConnection.instance.Post<BaseVO>("api/arena/editroundparty.php", variables, SetWheelWarParty_complteHandler);
	}
	
	private void SetWheelWarParty_complteHandler(BaseVO vo)
	{
		SendNotification("menu_option_deck_editor_back");
	}
	
	
	public void SwitchWheelWarGroup(int group)
	{
		// Saving before changing curGroup keeps the edits of the group being left; syncing
		// afterwards loads the new group's slots into the editor.
		SaveWheelWarSlots();
		curWheelWarEdit.curGroup = group;
		SyncWheelWarSlots();
	}
	public void SwitchWheelWarParty()
	{
		SaveWheelWarSlots();
		// Switching between attack and defence always restarts at group 0.
		curWheelWarEdit.isAttack = !curWheelWarEdit.isAttack;
		curWheelWarEdit.curGroup = 0;
		SyncWheelWarSlots();
	}
	
	/// <summary>
	/// Copies the editor's slots into curParty index by index. Positions past the end of
	/// DeckProxy.cardSlots become null and extra editor slots are dropped. For example, with five
	/// party positions and three slots, positions 3 and 4 are cleared.
	/// </summary>
	public void SaveWheelWarSlots()
	{
		for(int i = 0;i < curWheelWarEdit.curParty.Length;i++)
		{
			if(i < DeckProxy.cardSlots.Count && DeckProxy.cardSlots[i] != null)
			{
				curWheelWarEdit.curParty[i] = DeckProxy.cardSlots[i];
			}
			else
			{
				curWheelWarEdit.curParty[i] = null;
			}
		}
	}
	
	private void SyncWheelWarSlots()
	{
		// The editor gets a new list built from curParty, so editing the slots does not change
		// curParty until SaveWheelWarSlots runs.
		DeckProxy.cardSlots = new List<DeckItemVO>(curWheelWarEdit.curParty);
	}
	

    /// <summary>
    /// Reports whether a card with this baseId sits in any group other than the current one. The
    /// current group is skipped, so a repeat within it is not reported.
    /// </summary>
    public bool IsDuplicated(int id)
    {
		for(int i = 0;i < curWheelWarEdit.curParties.Length;i++)
		{
			if(i == curWheelWarEdit.curGroup)
			{
				continue;
			}
			for(int j = 0;j < curWheelWarEdit.curParties[i].Length;j++)
			{
				if(curWheelWarEdit.curParties[i][j] != null && curWheelWarEdit.curParties[i][j].baseId == id)
				{
					return true;
				}
			}
		}
		
		return false;
    }
	
	/// <summary>
	/// Returns the cards in DeckProxy.cardMap whose gid is not placed in any group, in the map's
	/// enumeration order. Mirror items are not counted as placed, so their gids stay in the result.
	/// </summary>
	public List<DeckItemVO> GetCardInList()
	{
		List<int> ids = new List<int>();
		for(int i = 0;i < curWheelWarEdit.curParties.Length;i++)
		{
			for(int j = 0;j < curWheelWarEdit.curParties[i].Length;j++)
			{
				if(curWheelWarEdit.curParties[i][j] != null && !(curWheelWarEdit.curParties[i][j] is MirrorDeckItemVO))
				{
					ids.Add(curWheelWarEdit.curParties[i][j].gid);
				}
			}
		}
		
		List<DeckItemVO> vos = new List<DeckItemVO>();
		foreach(var kvp in DeckProxy.cardMap)
		{
			if(!ids.Contains(kvp.Key))
			{
				vos.Add(kvp.Value);
			}
		}
		
		return vos;
	}

	
	#region war archive
	/// <summary>
	/// Archives loaded by GetWheelWarArchives; the archive edit reply and LoadArchive both need it
	/// loaded first. m_archivesVO is followed by m_archiveIndex, the index of the latest edit
	/// request, which the reply is written back to.
	/// </summary>
	private WheelWarArchivesVO m_archivesVO;
	private int m_archiveIndex;
	
	public void GetWheelWarArchives()
	{
        Dictionary<string, string> variables = new Dictionary<string, string>();
        variables.Add("action", "ArenaService.getRoundPartyArchives");

        DServerConnection.instance.Post<WheelWarArchivesVO>("api/arena/getroundpartyarchives.php", variables, OnGetWheelWarArchives);
	}
	private void OnGetWheelWarArchives(WheelWarArchivesVO vo)
	{
        m_archivesVO = vo;
		SendNotification("module_wheel_war_archive", vo);
	}
	
	public void EditWheelWarArchive(int index)
	{
		SaveWheelWarSlots();
		m_archiveIndex = index;
		
		// ParseResult runs after the slots are saved so the sent side reflects the editor. Only
		// the side being edited is sent, with its matching depend value.
		curWheelWarEdit.ParseResult();
		
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "ArenaService.editRoundPartyArchive");
		variables.Add("arenaId", lastArenaId);
		variables.Add("index", index.ToString());		
		variables.Add("party", JsonWriter.Serialize(curWheelWarEdit.isAttack ? curWheelWarEdit.result.attack : curWheelWarEdit.result.defence));
		variables.Add("depend", (curWheelWarEdit.isAttack ? curWheelWarEdit.result.attackDepend : curWheelWarEdit.result.defenceDepend).ToString());
		
        DServerConnection.instance.Post<WheelWarArchiveEditVO>("api/arena/editroundpartyarchive.php", variables, OnEditWheelWarArchive);
	}
	
	private void OnEditWheelWarArchive(WheelWarArchiveEditVO vo)
	{
		m_archivesVO.Set(m_archiveIndex, vo.archive);
		SendNotification("module_wheel_war_archive_saved");
	}
	
	public void LoadArchive(int index)
	{
		// Loading an archive restarts at group 0 and replaces the edited side without saving the
		// editor slots first, so slot changes still on screen are discarded.
		curWheelWarEdit.curGroup = 0;
		if(curWheelWarEdit.isAttack)
		{			
			curWheelWarEdit.EditAtkParty(m_archivesVO.Get(index), index);
		}
		else
		{
			curWheelWarEdit.EditDefParty(m_archivesVO.Get(index), index);
		}
		SyncWheelWarSlots();
	}

	#endregion
	
	#endregion

	#region 3v3

	public void Enter3v3()
	{		
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.getEnrollInfo");
		
		DServerConnection.instance.Post<Tournament3v3EnrollVO>("api/pvpfightingservice/getenrollinfo.php", 
			variables, OnEnroll3v3);
	}

	public void Enroll3v3(string name)
	{		
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.enroll");
		variables.Add("name", name);

		DServerConnection.instance.Post<Tournament3v3EnrollVO>("api/pvpfightingservice/enroll.php", 
			variables, OnEnroll3v3);
	}

	public void Accept3v3Invite(int uid)
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.acceptInvite");
		variables.Add("inviteUid", uid.ToString());
	
		DServerConnection.instance.Post<Tournament3v3EnrollVO>("api/pvpfightingservice/acceptinvite.php", 
																variables, OnEnroll3v3);
	}
	
	/// <summary>
	/// Entering, enrolling and accepting an invite all reply with the same enrollment data and
	/// share this handler.
	/// </summary>
	private void OnEnroll3v3(Tournament3v3EnrollVO vo)
	{
		Facade.SendNotification("tournament_3v3_enroll", vo);
	}
	
	
	public void Invite3v3(int uid)
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.invite");
		variables.Add("inviteUid", uid.ToString());
		
		DServerConnection.instance.Post<Tournament3v3InviteVO>("api/pvpfightingservice/invite.php", 
			variables, OnInvite3v3);
	}
	
	public void CancelInvite3v3(int uid)
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.cancelInvite");
		variables.Add("inviteUid", uid.ToString());
		
		DServerConnection.instance.Post<Tournament3v3InviteVO>("api/pvpfightingservice/cancelinvite.php", 
			variables, OnInvite3v3);
	}
	
	/// <summary>
	/// Inviting and cancelling an invite share this handler and its notification.
	/// </summary>
	private void OnInvite3v3(Tournament3v3InviteVO vo)
	{
		Facade.SendNotification("tournament_3v3_invite", vo);
	}
	
	
	/// <summary>
	/// Party data from Get3v3Party after FixData. Its editIndex picks the squad that Edit3v3Party
	/// and Save3v3Party work on, so it must be loaded before either.
	/// </summary>
	private Tournament3v3PartyVO m3v3Party;
	
	public void Get3v3Party()
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.getParty");
		
		DServerConnection.instance.Post<Tournament3v3PartyVO>("api/pvpfightingservice/getparty.php", 
		                                                   variables, OnGet3v3Party);
	}
	
	private void OnGet3v3Party(Tournament3v3PartyVO vo)
	{
		m3v3Party = vo;
		m3v3Party.FixData();
		
		Facade.SendNotification("tournament_3v3_party", m3v3Party);
	}

	
	private Tournament3v3EditVO m3v3Edit;
	
	public void Edit3v3Party()
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.editParty");
		
		DServerConnection.instance.Post<Tournament3v3EditVO>("api/pvpfightingservice/editparty.php", 
																	variables, OnEdit3v3Party);
	}
	
	private void OnEdit3v3Party(Tournament3v3EditVO vo)
	{
		m3v3Edit = vo;
		m3v3Edit.FixData(m3v3Party.editIndex);
		
		// The editor's slots come from the edit reply, and the card pool is rebuilt keyed by gid.
		DeckProxy.cardSlots = m3v3Edit.slots;
		DeckProxy.cardMap.Clear();
		for(int i = 0;i < m3v3Edit.cards.Length;i++)
		{
			DeckProxy.cardMap[m3v3Edit.cards[i].gid] = m3v3Edit.cards[i];
		}
		
		// Marks each of the three squads as saved except the one being edited; with editIndex 1
		// the array is true, false, true.
		bool[] savedSquadsInDeckEditor = new bool[3];
		for (int i = 0; i < savedSquadsInDeckEditor.Length; i++)
		{
			savedSquadsInDeckEditor[i] = i != m3v3Party.editIndex;
		}
		SendNotification("module_new_deck_editor",		                 
		                                            new DeckEditVO(DeckEditMode.Arena3v3, m3v3Party.editIndex, savedSquadsInDeckEditor));
	}
	
	public void Save3v3Party()
	{
		// Squad 0 cannot be saved without a card in its first slot; an error confirmation is shown
		// and nothing is posted.
		if(m3v3Party.editIndex == 0)
		{
			if(DeckProxy.cardSlots.Count <= 0 || DeckProxy.cardSlots[0] == null)
			{
				ConfirmationVO vo = new ConfirmationVO(DataStr.getString("error.10015"), string.Empty, 1, null, false);
				SendNotification("showConfirmation", vo);
				return;
			}
		}
		
		// A false ParseResult skips the request and returns to the previous menu as if the save
		// had finished.
		if(!m3v3Edit.ParseResult(DeckProxy.cardSlots, m3v3Party.editIndex))
		{
			OnSave3v3Party(null);
			return;
		}
		
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.saveParty");
		variables.Add("squad", m3v3Party.editIndex.ToString());
		variables.Add("party", m3v3Edit.resultSerialization);
		
		DServerConnection.instance.Post<BaseVO>("api/pvpfightingservice/saveparty.php", 
																variables, OnSave3v3Party);
	}
	
	public void OnSave3v3Party(BaseVO vo)
	{
		SendNotification("menu_option_deck_editor_back");
	}

	
	public void Get3v3Reward()
	{
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "PvpFightingService.getRewards");
		
		DServerConnection.instance.Post<Tournament3v3RewardsVO>("api/pvpfightingservice/getrewards.php", 
																variables, OnGet3v3Reward);
	}
	
	public void OnGet3v3Reward(Tournament3v3RewardsVO vo)
	{
		// FixData runs on the reply before the views receive it.
		vo.FixData();
		SendNotification("tournament_3v3_rewards_show", vo);
	}
	#endregion
	
	/// <summary>
	/// Called from the tournament list reply; clears both hooks.
	/// </summary>
	public void ReleaseEvent()
	{
		RefreshEvent = null;
		EnrollPartyEvent = null;
	}
}
