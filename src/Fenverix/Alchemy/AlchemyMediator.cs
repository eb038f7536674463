/*
 * Links the alchemy view and proxy to module notifications. Entering arrives twice: the local
 * request shows the transition and, after 500 ms, asks the proxy for entrance data and builds the
 * view. The server response pushes the module, fills the view with the scroll position reset, and
 * hides the transition one second later. Compose results refresh the view in place, and a compose
 * click from the view is turned into a proxy request by mapping the clicked index to a formula's
 * synthetizeId.
 */
using System.Collections;
using System.Collections.Generic;

namespace Fenverix.Alchemy
{
	public class AlchemyMediator : BaseMediator
	{
		public AlchemyMediator( object view )
			: base( view )
		{
		}

		AlchemyView m_alcemyView
		{
			get
			{
				// The as cast yields null when the view is not an AlchemyView.
				return View != null ? View as AlchemyView : null;
			}
		}

		AlchemyProxy m_alchemyProxy
		{
			get
			{
				// Looked up from the facade on each access instead of being cached.
				return Facade.RetrieveProxy<AlchemyProxy>( );
			}
		}

		public override IList<string> ListNotificationInterests()
		{
			var interestList = base.ListNotificationInterests( );

			interestList.Add( "module_alchemy_enter" );
			// These strings must match the notification names exactly; the compose name is also
			// the event name AlchemyView raises.
			interestList.Add( "moudle_alchemy_compose" );

			return interestList;
		}

		public override void HandleNotification( PureMVC.Interfaces.INotification notification )
		{
			base.HandleNotification( notification );

			switch ( notification.Name )
			{
				case "module_alchemy_enter":
					if ( NotificationType.IsServerResponse( notification ) )
					{
						// Keeps the transition on screen for one second after the data arrives
						// while the view is pushed and filled.
						FPSDisplay.SetTimeout( 1000, ( ) =>
						{
							MainContainer.ShowTransition( false );
						} );
						SafePush( false );
						m_alcemyView.SetContent( notification.Body as AlchemyVO.EntranceVO, true );

					}
					else
					{
						MainContainer.ShowTransition( true );
						// The request and view setup wait 500 ms after the transition starts.
						FPSDisplay.SetTimeout( 500, ( ) =>
						{
							m_alchemyProxy.ReqEntranceInfo( );
							InitView( );
						} );

					}
					break;
				case "moudle_alchemy_compose":
					if ( NotificationType.IsServerResponse( notification ) )
					{
						// A compose result refreshes the list without resetting the scroll
						// position, unlike entering.
						m_alcemyView.SetContent( notification.Body as AlchemyVO.EntranceVO, false );
					}
					break;
				default:
					break;
			}
		}

		public override void OnModuleSwitchedIn()
		{
			base.OnModuleSwitchedIn( );

			SendNotification( "showSideToolBar", "module_alchemy" );

			// Sets the module's background when it becomes active.
			MainContainer.SetOTABackground( "bg_alchemy_xmas", true );
		}

		protected override void ViewEventHandler( string _msgName, object _msgBody )
		{
			switch ( _msgName )
			{
				case "constants_close":
					// The view's close event removes this module.
					SafePop( true, true );
					break;
				default:
					break;

			}
		}

		protected override void ViewEventHandler( object _sender, NotificationArgs _args )
		{
			switch ( _args.EventName )
			{
				case "moudle_alchemy_compose":
					ComposeItem( ( int )_args.EventBody );
					break;
				default:
					break;
			}
		}

		private void ComposeItem( int _index )
		{
			var data = m_alchemyProxy.Data as AlchemyVO.EntranceVO;
			// The int raised by the view is not a key itself: slot 2, for example, reads
			// ConfigIdMapper[2], and that value is the key looked up in data.config.
			var index = m_alchemyProxy.ConfigIdMapper[ _index ];
			var formularVo = data.config[ index ];

			m_alchemyProxy.ReqComposeItem( formularVo.synthetizeId );
		}
	}
}
