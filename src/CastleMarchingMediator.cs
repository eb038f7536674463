/*
 * Drives the marching screen from CastleSiegeProxy replies. Its own notification pushes the module
 * and fills the view from the shared CastleWorldMapView.castleVo. A march reply advances the
 * marcher: an encounter opens the versus animation, and reaching the player's chosen destination
 * plays a sound and refetches castles with popAndGetCastle. A retreat reply only advances the
 * marcher. After an encounter battle the castles are refetched and the shared castleVo and the
 * view are updated.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Marching on the castle map (module_castle_marching, the world map's march button): each march moves the marcher
 * towards its destination; an enemy met on the road is fought or fled (VersusAnimMediator, rivalCastle); the minimap
 * changes the destination. Reaching the destination goes back to the world map.
 */
public class CastleMarchingMediator : GameModuleMediator
{
	public const string NAME = "CastleMarchingMediator";

	public CastleMarchingMediator(CastleMarchingView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public CastleMarchingView innerView
	{
		get { return ViewComponent as CastleMarchingView; }
	}

	public CastleSiegeProxy innerProxy
	{
		get { return Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_castle_marching;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_castle_marching);
		list.Add("notification_castles_march_response");
		list.Add("notification_get_castles_info_response");
		list.Add("save_dest_response");
		list.Add("notification_castle_retreat_response");
		list.Add("notification_encounter_battle_response");
		return list;
	}

	public override void OnModuleSwitchedIn()
	{
		SoundHelper.PlayBG("MUS/Siege/Map", true, 1);
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_castle_marching:
				if (!isActive)
				{
					Push(false);
				}
				// The castle state is read from the world map's static field, not from this
				// notification.
				innerView.SetContent(CastleWorldMapView.castleVo);
				break;
			case "notification_castles_march_response":
				CastleMoveVO moveVO = notification.Body as CastleMoveVO;
				// The marcher applies the move and returns where it walked, including any castle
				// it reached.
				CastleWalkVO walkVO = innerView.marcher.MarchRequestSucc(moveVO);
				innerView.ShowProgress();
				// An encounter takes precedence: arrival is only checked when no enemy was met.
				if (moveVO.encounter != null)
				{
					SendNotification("module_versus_anim", moveVO.encounter);
				}
				else if (!string.IsNullOrEmpty(walkVO.reachedCastleID) && walkVO.reachedCastleID == innerView.marcher.GetUserDestination())
				{
					SoundHelper.PlaySFX("SFX/Siege/MarchingArriveCastle", 1);
					// popAndGetCastle is the callback the fetched castles are handed to.
					innerProxy.getCastles(innerProxy.popAndGetCastle);
				}
				break;
			case "notification_get_castles_info_response":
				innerView.ShowMinimap(notification.Body as CastleBaseStatusVO);
				break;
			case "save_dest_response":
				innerView.ShowProgress();
				break;
			case "notification_castle_retreat_response":
				// A retreat moves the marcher but never triggers an encounter or an arrival.
				innerView.marcher.MarchRequestSucc(notification.Body as CastleMoveVO);
				innerView.ShowProgress();
				break;
			case "notification_encounter_battle_response":
				innerProxy.getCastles(OnCastlesRefreshed);
				break;
		}
	}

	/** After an encounter battle the marcher's place is asked again. */
	private void OnCastlesRefreshed(CastleSiegeVO vo)
	{
		// A failed refresh leaves the shared state and the view unchanged.
		if (vo.success)
		{
			// Written back so the world map sees the same castle state.
			CastleWorldMapView.castleVo = vo;
			innerView.SetContent(vo);
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "ac_march":
				// The answer arrives later as "notification_castles_march_response".
				innerView.marcher.MarchRequest();
				break;
			case "ac_minimap":
				// The minimap is shown when "notification_get_castles_info_response" arrives.
				innerProxy.openMiniMap();
				break;
		}
	}
}
