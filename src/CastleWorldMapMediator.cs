using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The castle siege world map: the castles, the player's marcher and the event's PvP points and time.
 * It opens on module_castle_world_map (after the castle story, the first time) and shows each getCastles answer;
 * from it the marcher marches (module_castle_marching) or enters the castle it stands at (castle_worldmap_enter).
 */
public class CastleWorldMapMediator : GameModuleMediator
{
	public const string NAME = "CastleWorldMapMediator";

	/** the castle to centre the map on once the castles come (focus_city_on_castle_map) */
	private string focusCastleId;

	public CastleWorldMapMediator(CastleWorldMapView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public CastleWorldMapView innerView
	{
		get { return ViewComponent as CastleWorldMapView; }
	}

	public CastleSiegeProxy innerProxy
	{
		get { return Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_castle_world_map;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_castle_world_map);
		list.Add("notification_get_castles_response");
		list.Add(NameHelper.focus_city_on_map);
		list.Add(NameHelper.notification_focus_city_on_castle_map);
		list.Add("castle_worldmap_enter");
		list.Add("module_castle_siege_rank_response");
		return list;
	}

	public override void OnModuleSwitchedIn()
	{
		SoundHelper.PlayBG("MUS/Siege/Map", true, 1);
		// the march and enter buttons that CastleMarcher shows by tag
		MainContainer.MoveUpSideBar("castle_worldmap");
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_castle_world_map:
				if (!playerProxy.CastleStoryRead)
				{
					MainContainer.ShowCastleStory();
				}
				else
				{
					innerProxy.getCastles();
				}
				break;
			case "notification_get_castles_response":
				innerView.SetContent(notification.Body as CastleSiegeVO);
				if (!isActive)
				{
					if (isPeek())
					{
						moduleStackProxy.ShowModule(true);
					}
					else
					{
						Push(false);
					}
				}
				if (!string.IsNullOrEmpty(focusCastleId))
				{
					innerView.FocusCastle(focusCastleId);
					focusCastleId = null;
				}
				break;
			case NameHelper.focus_city_on_map:
				innerView.FocusMarcher();
				break;
			case NameHelper.notification_focus_city_on_castle_map:
				focusCastleId = (notification.Body as OpenModuleWithParameterVO).parameter;
				innerProxy.getCastles();
				break;
			case "castle_worldmap_enter":
				innerView.marcher.EnterCastle();
				break;
			case "module_castle_siege_rank_response":
				innerView.ShowRanking(notification.Body as ArenaRankingListVO);
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "ac_rank":
				innerProxy.getCastleRank();
				break;
		}
	}
}
