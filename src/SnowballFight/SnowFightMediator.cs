/*
 * PureMVC mediator linking the snowball fight view to a proxy it creates and registers itself. It
 * listens for enter, rank list, attack, HP and purchase notifications and forwards server
 * responses to the view. A non-response ENTER asks the proxy to enter, and the response fills the
 * view. Background selection is shared by entering and by switching in.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace SnowballFight
{
	public class SnowFightMediator : ModuleMediator
	{
		public const string NAME = "snowball_fight_module";

		public const string ENTER = "snowball_fight_enter";

		public const string GET_RANK_LIST = "snowball_fight_get_Rank_List";

		public const string ATTACK = "snowball_fight_attack";

		public const string UPDATA_HP = "snowball_updata_hp";

		private SnowballFightModule view;

		private SnowballFightProxy proxy;

		public SnowFightMediator (object view) : base(NAME, view)
		{
			this.view = view as SnowballFightModule;
			// The proxy is registered under the same NAME as the mediator.
			this.proxy = new SnowballFightProxy (NAME);
			Facade.RegisterProxy (proxy);
		}
		
		public override string GetModuleName ()
		{
			return NAME;
		}
		
		public override IList<string> ListNotificationInterests ()
		{
			IList<string> notifications = base.ListNotificationInterests ();
			notifications.Add (ENTER);
			notifications.Add (GET_RANK_LIST);
			notifications.Add (ATTACK);
			notifications.Add (UPDATA_HP);
			notifications.Add ("buy_item_ok");
			return notifications;
		}
		
		public override void HandleNotification (INotification notification)
		{
			base.HandleNotification (notification);
			switch (notification.Name)
			{
			case ENTER:
					// The same notification name carries both the request and the server reply,
					// and IsServerResponse tells them apart.
					if (NotificationType.IsServerResponse (notification))
					{
						if (!isActive)
						{
							// Pushes the module only if it is not already active, then resets the
							// attack positions before filling in the content.
							Push (false);
						}
						view.ResetAtkPos ();
						view.SetContent (notification.Body as SnowballFightVO);
						UpdateMainBG();
					}
					else
					{
						proxy.Enter ();
					}
					break;
				case UPDATA_HP:
					if (NotificationType.IsServerResponse (notification))
					{
						view.UpdateHP (notification.Body as PlayerHpVO);
					}
					break;
				case ATTACK:
					if (NotificationType.IsServerResponse (notification))
					{
						view.AttackHandler (notification.Body as RoundsVO);
					}
					break;
				case "buy_item_ok":
					// Purchases refresh the top bar only while this module is active.
					if(isActive)
					{
						view.RefreshTopBar();
					}
					break;
			}
		}
		
		public override void OnModuleSwitchedIn ()
		{
			base.OnModuleSwitchedIn ();
			SendNotification ("hideSideToolBar", new HideSideBarParam() { bNow = true});
			UpdateMainBG();
		}
		
		private void UpdateMainBG()
		{
			var bg = proxy.GetMainBG();

			// A null or empty background name falls back to a local background image.
			if (string.IsNullOrEmpty(bg))
            {
				MainContainer.SetBackground("Bg/snow_fight_dead");
			}
			else
			{
				MainContainer.SetOTABackground(bg);
			}
		}
		
		/// <summary>
		/// On returning to this module the view checks HP and hides the timer.
		/// </summary>
		public override void OnModuleReturned (string lastModule)
		{
			base.OnModuleReturned (lastModule);
			view.CheckHP ();
			view.HideTime ();
		}
		
		public override void OnModuleSwitchedOut ()
		{
			base.OnModuleSwitchedOut ();
			view.FocusOut ();
		}
	}
}
