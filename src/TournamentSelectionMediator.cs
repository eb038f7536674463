/*
 * PureMVC mediator for the tournament selection module: it turns requests into TournamentProxy
 * calls and replies into view updates. A list reply pushes the module when it is not active, then
 * fills the view and sends an fte_command_msg. The ranking and exit-ranking notes act only while
 * this module is on top, and the last history VO is kept so that leaving the ranking can reopen
 * the history dialog.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using PrivetorLab.Core;
using UnityEngine;

public class TournamentSelectionMediator : GameModuleMediator
{
    public new const string NAME = "TournamentSelectionView";

    public TournamentSelectionMediator(TournamentSelectionView view)
        : base(NAME, view)
    {
    }

    /// <summary>
    /// Adds to the base interest list, so base notes still reach HandleNotification, which the base
    /// handles first.
    /// </summary>
    override public IList<string> ListNotificationInterests()
    {
        IList<string> notes = base.ListNotificationInterests();
        notes.Add("get_tournament_list");
        notes.Add("get_tournament_list_reply");
        notes.Add("tournament_menu_option_history");
        notes.Add("tournament_history_loaded");
        notes.Add("tournament_ranking_loaded");
        notes.Add("notification_exit_pvp_ranking");
        notes.Add("result_error_pop_finished");
        notes.Add("tournament_rules");
        return notes;
    }
    /// <summary>
    /// Last history VO loaded; notification_exit_pvp_ranking reopens the dialog from it, and it is
    /// null until a history has arrived.
    /// </summary>
    TournamentHistoryVO tvo;

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        TournamentSelectionView view = (this.ViewComponent as TournamentSelectionView);
        TournamentProxy tp = ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy;
        switch (notification.Name)
        {
            case "get_tournament_list":
                {
                    tp.GetTournamentArena();
                    break;
                }
            case "get_tournament_list_reply":

                // When the list arrives while this module is not active, the module is pushed and
                // any open ranking dialog is hidden before the fresh data is shown.
                if (!isActive)
                {
                    this.Push(false);
                    view.rankingDlg.gameObject.SetActive(false);
                }
                view.SetContent(notification.Body as TournamentLeagueListVO);
                SendNotification("fte_command_msg", "fte_command_ga_rules");
                break;
            case "tournament_menu_option_history":
                {
                    tp.GetTournamentHistory();
                    break;
                }
            case "tournament_history_loaded":
                {
                    view.ShowHistoryDlg((tvo = notification.Body as TournamentHistoryVO));
                    break;
                }
            case "tournament_ranking_loaded":
                if (this.isPeek())
                {
					ArenaRankingListVO vo = notification.Body as ArenaRankingListVO;
                    view.ShowRanking(vo);
                }
                break;
            case "notification_exit_pvp_ranking":
                if (this.isPeek())
                {
                    view.ShowHistoryDlg(tvo);
                }
                break;
            case "result_error_pop_finished":
                {
                    BaseVO error = notification.Body as BaseVO;
                    // Error code 10405 while the module is inactive sends the player to the home
                    // module.
                    if (error.code == 10405 && !isActive)
                    {
                        this.SendNotification("sideBarClick", "module_home");
                    }
                }
                break;
            case "tournament_rules":
                SendNotification("module_feature_help", HelpPages.HELP_TYPE.TOURNAMENT);
                break;
        }
    }

    /// <summary>
    /// Returns the same string that TournamentLeagueListItem compares with PeekModule before
    /// reloading the list.
    /// </summary>
    public override string GetModuleName()
    {
        return "get_tournament_list";
    }

    /// <summary>
    /// On switch-in, sets both backgrounds and calls ReleaseEvent on TournamentProxy.
    /// </summary>
    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("bg/bg_ota");
        MainContainer.SetOTABackground("bg_pvp", true);
        (Facade.RetrieveProxy("TournamentProxy") as TournamentProxy).ReleaseEvent();
    }
}
