/*
 * Connects the guess-cards screen to notifications. It registers the proxy when constructed and
 * adds ENTER and GUESS_CARD to the base interests. It forwards their bodies to the
 * GuessCardsModule view: ENTER fills the whole board, while GUESS_CARD reveals the claimed cards
 * and refreshes the cost label.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
namespace GuessCards
{
	public class GuessCardsMediator : ModuleMediator
	{
		#region DECLARE
		public const string ENTER = "guesscardsmediatorenter";
		public const string GUESS_CARD = "guess_cards_guess_card";
		#endregion
		public const string NAME = "GuessCardsMediator";
		private GuessCardsModule view;
		public GuessCardsMediator(object view):base(NAME,view)
		{
			Facade.RegisterProxy(new GuessCardsProxy());	
			this.view = view as GuessCardsModule;
		}

		public override string GetModuleName ()
		{
			return NAME;
		}

		public override IList<string> ListNotificationInterests ()
		{
			IList<string> noti = base.ListNotificationInterests ();
			noti.Add(ENTER);
			noti.Add(GUESS_CARD);
			return noti;
		}
		
		public override void HandleNotification (INotification notification)
		{
			base.HandleNotification (notification);
			switch(notification.Name)
			{
				case ENTER:
					// Only the server's reply to ENTER is handled; it hides the previous view with
					// Push(false) and fills the board from the EnterVO.
					if(NotificationType.IsServerResponse(notification))
					{
						Push(false);
						view.SetContent(notification.Body as EnterVO);
					}
					break;
				case GUESS_CARD:
					// ClaimVO.map is keyed by slot index as a string, which the view parses to
					// pick the card.
					ClaimVO claim = notification.Body as ClaimVO;
					view.GuessCard(claim.map);
					view.UpdateCostLable(claim.cost);
					break;
				default:
					break;
			}
		}

		public override void OnModuleSwitchedIn ()
		{
			base.OnModuleSwitchedIn ();
			MainContainer.SetDefaultBackGround();
			SendNotification("showSideToolBar","module_guess_cards");
		}

		private static Dictionary<string,int> toolBarDic = new Dictionary<string, int>{
			{"quest",1},
			{"achievement",0},
			{"bring",1},
			{"top_up",2}
		};
	}

}
