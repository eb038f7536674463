/*
 * Fills a five-column description table for a server-migration entry and keeps the side toolbar's
 * apply and delete options in step with whether the player has applied in their current world.
 * SetContent is the entry point. It sets the countdown, stores the entry type and picks one of two
 * fixed string tables by that type. It then drives the toolbar through facade notifications. The
 * stored type is sent back when apply is clicked, so SetContent must run before OnApplyClick for
 * the request to carry a real type.
 */
using UnityEngine;

namespace Fenverix.Migration
{
	public class ServerMigrationVie_New : MonoBehaviour
	{	
		/// <summary>
		/// Renders the flat string tables below as a grid; SetContent passes 5 as the column count.
		/// </summary>
		[SerializeField]
		private DataForm dataForm;
		
		/// <summary>
		/// Receives the entry's remaining seconds each time SetContent runs.
		/// </summary>
		[SerializeField]
		private CountDown countDown;
		
		/// <summary>
		/// Copy of the entry's type; it stays 0 until SetContent runs, and OnApplyClick forwards it
		/// as is.
		/// </summary>
		private int migrationType;
		
		/// <summary>
		/// Table shown for type 2, read in groups of five. The first five keys are the header.
		/// Every later row is a type key, a sub key, two cells of which at most one holds a check
		/// mark, and then a remarks key or an empty cell. Adding a row means adding exactly five
		/// entries so the later rows stay aligned.
		/// </summary>
		private readonly string[] config_type_s = new string[] { 
				"Description.Title.1",
				"Description.Title.2",
				"Description.Title.3",
				"Description.Title.4",
				"Description.Title.5",
		
				"Description.Type.13",
				"Description.Subkey.34",
				string.Empty,
				string.Empty,
				"Description.Remarks.22",
				
				"Description.Type.13",
				"Description.Subkey.36",
				string.Empty,
				string.Empty,
				"Description.Remarks.23",
				
				"Description.Type.13",
				"Description.Subkey.37",
				string.Empty,
				string.Empty,
				"Description.Remarks.25",
					
				"Description.Type.1",
				"Description.Subkey.2",
				string.Empty,
				"√",
				"Description.Remarks.1",	
					
				"Description.Type.1",
				"Description.Subkey.3",
				string.Empty,
				"√",
				"Description.Remarks.2",
				
				"Description.Type.1",
				"Description.Subkey.4",
				string.Empty,
				"√",
				string.Empty,
				
				"Description.Type.1",
				"Description.Subkey.5",
				string.Empty,
				"√",
				"Description.Remarks.3",
				
				"Description.Type.1",
				"Description.Subkey.6",
				string.Empty,
				"√",
				string.Empty,
				
				"Description.Type.1",
				"Description.Subkey.7",
				string.Empty,
				"√",
				"Description.Remarks.4",
				
				"Description.Type.2",
				"Description.Subkey.8",
				"√", 
				string.Empty,
				string.Empty,
				
				"Description.Type.2",
				"Description.Subkey.9",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.2",
				"Description.Subkey.10",
				string.Empty, 
				"√",
				string.Empty,
					
				"Description.Type.3",
				"Description.Subkey.11",
				string.Empty, 
				"√",
				string.Empty,
					
				"Description.Type.4",
				"Description.Subkey.12",
				"√", 
				string.Empty,
				string.Empty,	
					
				"Description.Type.5",
				"Description.Subkey.13",
				string.Empty, 
				"√",
				"Description.Remarks.5",
					
				"Description.Type.5",
				"Description.Subkey.14",
				string.Empty, 
				"√",
				"Description.Remarks.6",
					
				"Description.Type.5",
				"Description.Subkey.15",
				string.Empty, 
				"√",
				"Description.Remarks.7",
					
				"Description.Type.5",
				"Description.Subkey.16",
				string.Empty, 
				"√",
				"Description.Remarks.8",
					
				"Description.Type.5",
				"Description.Subkey.17",
				string.Empty, 
				"√",
				"Description.Remarks.9",
					
				"Description.Type.5",
				"Description.Subkey.18",
				string.Empty, 
				"√",
				"Description.Remarks.10",
					
				"Description.Type.5",
				"Description.Subkey.19",
				string.Empty, 
				"√",
				"Description.Remarks.11",
					
				"Description.Type.6",
				"Description.Subkey.20",
				string.Empty, 
				"√",
				"Description.Remarks.12",
					
				"Description.Type.6",
				"Description.Subkey.21",
				string.Empty, 
				"√",
				"Description.Remarks.13",
					
				"Description.Type.6",
				"Description.Subkey.22",
				string.Empty, 
				"√",
				"Description.Remarks.14",
					
				"Description.Type.6",
				"Description.Subkey.23",
				string.Empty, 
				"√",
				"Description.Remarks.15",
					
				"Description.Type.6",
				"Description.Subkey.24",
				"√", 
				string.Empty,
				"Description.Remarks.16",
					
				"Description.Type.6",
				"Description.Subkey.25",
				"√", 
				string.Empty,
				"Description.Remarks.17",
					
				"Description.Type.6",
				"Description.Subkey.26",
				string.Empty, 
				"√",
				"Description.Remarks.18",
				
				"Description.Type.7",
				"Description.Subkey.27",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.8",
				"Description.Subkey.28",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.9",
				"Description.Subkey.29",
				string.Empty, 
				"√",
				"Description.Remarks.19",
				
				"Description.Type.10",
				"Description.Subkey.30",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.11",
				"Description.Subkey.31",
				string.Empty, 
				"√",
				"Description.Remarks.20",
				
				"Description.Type.12",
				"Description.Subkey.32",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.12",
				"Description.Subkey.33",
				string.Empty, 
				"√",
				string.Empty
			};
			
			/// <summary>
			/// Table shown for type 1, laid out the same way with the same row order. It differs in
			/// some sub key and remarks keys of its opening rows, moves the check mark between the
			/// two middle cells in several rows and leaves some remarks empty.
			/// </summary>
			private readonly string[] config_type_x = new string[] { 
				"Description.Title.1",
				"Description.Title.2",
				"Description.Title.3",
				"Description.Title.4",
				"Description.Title.5",
		
				"Description.Type.13",
				"Description.Subkey.35",
				string.Empty,
				string.Empty,
				"Description.Remarks.21",
				
				"Description.Type.13",
				"Description.Subkey.36",
				string.Empty,
				string.Empty,
				"Description.Remarks.23",
				
				"Description.Type.13",
				"Description.Subkey.37",
				string.Empty,
				string.Empty,
				"Description.Remarks.24",
					
				"Description.Type.1",
				"Description.Subkey.2",
				"√", 
				string.Empty,
				string.Empty,
					
				"Description.Type.1",
				"Description.Subkey.3",
				string.Empty, 
				"√",
				"Description.Remarks.2",
				
				"Description.Type.1",
				"Description.Subkey.4",
				string.Empty,
				"√",
				string.Empty,
				
				"Description.Type.1",
				"Description.Subkey.5",
				"√", 
				string.Empty,
				string.Empty,
				
				"Description.Type.1",
				"Description.Subkey.6",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.1",
				"Description.Subkey.7",
				string.Empty, 
				"√",
				"Description.Remarks.4",
				
				"Description.Type.2",
				"Description.Subkey.8",
				"√", 
				string.Empty,
				string.Empty,
				
				"Description.Type.2",
				"Description.Subkey.9",
				"√", 
				string.Empty,
				string.Empty,
				
				"Description.Type.2",
				"Description.Subkey.10",
				"√", 
				string.Empty,
				string.Empty,
				
				"Description.Type.3",
				"Description.Subkey.11",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.4",
				"Description.Subkey.12",
				"√", 
				string.Empty,
				string.Empty,
				
				"Description.Type.5",
				"Description.Subkey.13",
				"√", 
				string.Empty,
				"Description.Remarks.5",
				
				"Description.Type.5",
				"Description.Subkey.14",
				string.Empty, 
				"√",
				"Description.Remarks.6",
				
				"Description.Type.5",
				"Description.Subkey.15",
				string.Empty, 
				"√",
				"Description.Remarks.7",
				
				"Description.Type.5",
				"Description.Subkey.16",
				string.Empty, 
				"√",
				"Description.Remarks.8",
				
				"Description.Type.5",
				"Description.Subkey.17",
				string.Empty, 
				"√",
				"Description.Remarks.9",
				
				"Description.Type.5",
				"Description.Subkey.18",
				string.Empty, 
				"√",
				"Description.Remarks.10",
				
				"Description.Type.5",
				"Description.Subkey.19",
				"√", 
				string.Empty,
				"Description.Remarks.11",
				
				"Description.Type.6",
				"Description.Subkey.20",
				"√", 
				string.Empty,
				"Description.Remarks.12",
				
				"Description.Type.6",
				"Description.Subkey.21",
				string.Empty, 
				"√",
				"Description.Remarks.13",
				
				"Description.Type.6",
				"Description.Subkey.22",
				"√", 
				string.Empty,
				"Description.Remarks.14",
				
				"Description.Type.6",
				"Description.Subkey.23",
				"√", 
				string.Empty,
				"Description.Remarks.15",
				
				"Description.Type.6",
				"Description.Subkey.24",
				"√", 
				string.Empty,
				string.Empty,
					
				"Description.Type.6",
				"Description.Subkey.25",
				"√", 
				string.Empty,
				string.Empty,
					
				"Description.Type.6",
				"Description.Subkey.26",
				string.Empty, 
				"√",
				"Description.Remarks.18",
				
				"Description.Type.7",
				"Description.Subkey.27",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.8",
				"Description.Subkey.28",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.9",
				"Description.Subkey.29",
				string.Empty, 
				"√",
				"Description.Remarks.19",
				
				"Description.Type.10",
				"Description.Subkey.30",
				"√", 
				string.Empty,
				string.Empty,
				
				"Description.Type.11",
				"Description.Subkey.31",
				"√", 
				string.Empty,
				string.Empty,
				
				"Description.Type.12",
				"Description.Subkey.32",
				string.Empty, 
				"√",
				string.Empty,
				
				"Description.Type.12",
				"Description.Subkey.33",
				string.Empty, 
				"√",
				string.Empty
			};
			
		public ServerMigrationVie_New ()
		{}
		
		/// <summary>
		/// Looked up from the facade on every read rather than cached; the as cast yields null when
		/// what is registered under that name is not a MigrationProxy.
		/// </summary>
		private MigrationProxy proxy{
			get{
				MigrationProxy mp = ApplicationFacade.Instance.RetrieveProxy("module_migration") as MigrationProxy;
				return mp;
			}
		}
		
		/// <summary>
		/// Each time the view becomes active, it asks the side toolbar to hide its close option.
		/// </summary>
		private void OnEnable(){
			ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "option_close");
		}
		
		/// <summary>
		/// The countdown and type are set first, then the table is rebuilt, then the toolbar is
		/// updated. A type other than 1 or 2 leaves whatever table the form already shows. For
		/// example, a vo with type 1 and countDown 120 shows the type 1 table with a 120-second
		/// countdown.
		/// </summary>
		public void SetContent(MigrationItemVO vo, bool _appliedInOtherType){
			countDown.CountDownSecond = vo.countDown;
			migrationType = vo.type;
			if(vo.type == 2){
				dataForm.CreateFrom(config_type_s, 5);
			}else if(vo.type == 1){
				dataForm.CreateFrom(config_type_x, 5);
			}
			// Applied state is judged against the player's current world id, and the same flag
			// drives both the options and the ring.
			bool appliedInCurrentWorld = vo.IsCurrentWorld(PlayerInfoProxy.Instance().data.worldId);
			ShowApplySideToolBar(appliedInCurrentWorld);
			ShowApplyRingEffect(appliedInCurrentWorld);
		}
		
		/// <summary>
		/// The mediator receives the type stored by the last SetContent call: for example 2 after a
		/// type 2 entry, or 0 if SetContent never ran.
		/// </summary>
		private void OnApplyClick(){
			ApplicationFacade.Instance.SendNotification("migrationmediator_apply", migrationType);
		}
		
		/// <summary>
		/// Only one of the two options is left shown. When already applied, delete is shown and
		/// apply hidden; when not applied, delete is hidden and apply shown. The ternaries only
		/// swap which event each tag gets.
		/// </summary>
		private void ShowApplySideToolBar(bool _alreadyApplied){
			string applyEvent = "showSideToolBarByTag";
			string cancelEvent = "hideSideToolBarByTag";
			ApplicationFacade.Instance.SendNotification(_alreadyApplied ? applyEvent : cancelEvent, "option_delete");
			ApplicationFacade.Instance.SendNotification(_alreadyApplied ? cancelEvent : applyEvent, "option_apply");
		}
		
		/// <summary>
		/// The ring on the delete option follows the applied flag, so it appears together with the
		/// delete option and is turned off when apply is the one shown.
		/// </summary>
		private void ShowApplyRingEffect(bool _show){
			ApplicationFacade.Instance.SendNotification("set_side_bar_ring", new SideButtonCountdownVO("option_delete", 0, _show, false));
		}
	}
}
