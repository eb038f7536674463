/*
 * Connects the guild battle entry view to notifications: the entry notification pushes this module
 * and fills the view with the current time id and time list, the completion notification shows a
 * one-button confirmation that pops the module when closed, and view actions close the module or
 * quit the game.
 */
using System.Collections;
using System.Collections.Generic;

public class GuildBattleEntryMedia : GameModuleMediator
{
	
	#region Constant

	public const string NAME = "battle_entry";
	
	#endregion
	
	
	#region Private members
	
	private GuildBattleEntryView m_entryView = null;
	
	#endregion
	
	
	
	#region Public methods
	
	public GuildBattleEntryMedia( GuildBattleEntryView view )
		: base( NAME, view )
	{
		m_entryView = view;
		// The view reports its close and quit actions through this handler, so it must be set
		// before the view is used.
		m_entryView.actionHandler = this;
	}
	
	#endregion


   	
	
	#region Methods of Mediator
	
	override public string GetModuleName()
	{
		return "module_new_guild_battle_entry";
	}
	
	public override IList<string> ListNotificationInterests()
	{	
		IList<string> notificationList = base.ListNotificationInterests();
		notificationList.Add("module_new_guild_battle_entry");
		notificationList.Add("module_new_guild_battle_entry_completed");
		return notificationList;
	}
	
    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
	{
	    base.HandleNotification(notification);
	    switch(notification.Name)
		{
	    case "module_new_guild_battle_entry":
            // The body must be an object array holding the int time id at index 0 and the
            // entry-time array at index 1, or the cast fails.
            object[] datas = notification.Body as object[];
            int currEntryTime = (int)datas[0];
            GVGEntryTime[] timeList = datas[1] as GVGEntryTime[];
		       //switch to this module and show Enroll view
		       Push(true);
		       //set datas to view
		       m_entryView.SetContent(currEntryTime,timeList);
		       break;
		case "module_new_guild_battle_entry_completed":
		       // The result text is built from the view's current selection, so it reflects
		       // SetContent and any later checkbox change.
		       ConfirmationVO vo = new ConfirmationVO(m_entryView.GetEnrollResultContent(),
		                                              string.Empty,
		                                              1,
		                                              delegate(bool yes) { Pop(true); });
		       ApplicationFacade.Instance.SendNotification("showConfirmation",vo);
		       break;
		}
	}
	
	
	#endregion


	#region Methods of IAction
	override public void handleAction( string action, object data, object sender )
	{
		switch ( action )
		{
		case GuildBattleEntryView.ACTION_CLOSE:
			// Data must be a bool; it is passed straight to Pop.
			bool goHome = (bool)data;
			Pop(goHome);
			break;
		case GuildBattleEntryView.ACTION_ESCAPE:
			MainContainer.JNativeQuitGame();
			break;
		}
	}
	#endregion	
}
