/*
 * Shows a scrollable list of tournament leagues copied from a hidden template, plus history and
 * ranking dialogs that Awake creates once as hidden children, so Awake must run before the Show
 * methods. SetContent rebuilds the rows from the league data; the Show methods reveal a dialog and
 * fill it.
 */
using UnityEngine;

using System.Collections.Generic;

public class TournamentSelectionView : MonoBehaviour 
{
	public	UITable	listTable;
	public	UIDraggablePanel	dragPanel;
	public	TournamentLeagueListItem	itemTemplate;
	List<TournamentLeagueListItem>	itemList;
	public TournamentHistory historyPrefab;
	private TournamentHistory historyDlg;
	
	public	PVPRankingDialog	rankingPrefab;
	public	PVPRankingDialog	rankingDlg;

	private bool isInited = false; 
	
	
	void Awake()
	{
		if (null == itemList)	itemList = new List<TournamentLeagueListItem>();
		// The template is hidden so only its copies appear in the list.
		itemTemplate.gameObject.SetActive(false);

		this.historyDlg = PrideRo.Utils.AddChild<TournamentHistory>(this.transform,this.historyPrefab,false);
		this.historyDlg.transform.localPosition = new Vector3(200f,-60,-450);
		this.historyDlg.gameObject.SetActive(false);

		this.rankingDlg = PrideRo.Utils.AddChild<PVPRankingDialog>(this.transform,this.rankingPrefab,false);
		this.rankingDlg.transform.localPosition = new Vector3(200f,-60,-500);
		this.rankingDlg.gameObject.SetActive(false);
	}
	
	public	void	SetContent( TournamentLeagueListVO	vo )
	{
		if (null == vo)	return;
		
		PrideRo.Utils.SetListContent<TournamentLeagueListItem,TournamentLeagueItemVO>(itemTemplate, listTable.transform, this.itemList, vo.leagues, 
			(int index, TournamentLeagueListItem item, TournamentLeagueItemVO data )=>
			{
				item.SetContent(data, false);
			});
		
		// These flags ask NGUI to lay out the rebuilt rows again and reset the scroll position.
		listTable.repositionNow = true;
		dragPanel.resetPosition = true;

		// The clip range is sized to screen height only on the first non-null content, not on each
		// refresh.
		if(!this.isInited)
		{
			this.isInited = true;
			
			PrideRo.Utils.InitPanelClipRangeByScreenHeight(this.dragPanel.panel);
		}
	}
	
	public	void	ShowRanking( ArenaRankingListVO rVO )
	{
		this.rankingDlg.gameObject.SetActive(true);

		this.rankingDlg.setList( rVO ,"tournament");
	}

	public void ShowHistoryDlg(TournamentHistoryVO vo)
	{
		if(vo != null)
		{
			this.historyDlg.gameObject.SetActive(true);
			
			this.historyDlg.ShowDlg(vo);
		}
	}

	public void OnHomeClick()
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
}
