/*
 * Turns maze view events into MazeProxy server requests and feeds the proxy's replies, which
 * arrive as the MAZE_MODULE_* notifications, back into MazeModuleView. Entrance and enter replies
 * also store the reply's hasBoss flag. They then recompute the side tool bars from that flag plus
 * BossProxy's count. Remaining notifications update the top bar, confirm a refresh, open help or
 * request the boss list.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class MazeMediator : ModuleMediator {
	public new const string NAME = "module_maze";

	public const string MAZE_MODULE_ENTRANCE = "maze_module_entrance";
	public const string MAZE_MODULE_ENTER = "maze_module_enter";
	public const string MAZE_MODULE_ROOM = "maze_module_room";
	public const string MAZE_MODULE_REFRESH = "maze_module_refresh";

	public const string MAZE_MODULE_TOP_BAR_UPDATE = "maze_module_top_bar_update";
	public const string MAZE_MODULE_TOP_BAR_ADD = "maze_module_top_bar_add";
	public const string MOUDLE_MAZE_RULES = "moudle_maze_rules";
	public const string MOUDLE_MAZE_GET_BOSS_LIST = "moudle_maze_get_boss_list";

	private MazeModuleView mazeView;
	/// <summary>
	/// Added to BossProxy's count in CheckSideBarState; set from entrance and enter replies,
	/// cleared after returning from the boss list.
	/// </summary>
	private int hasBoss = 0;
	private System.Action OnRetrunSidebar;

	public MazeMediator(MazeModuleView view) : base(NAME, view) {
		this.mazeView = view;
		this.RegisterEvent();
	}

	private MazeProxy mazeProxy {
		get {
			if (ApplicationFacade.Instance == null) {
				return null;
			}
			return (ApplicationFacade.Instance.RetrieveProxy(MazeProxy.NAME) as MazeProxy);
		}
	}

	public override string GetModuleName() {
		return NAME;
	}

	public override IList<string> ListNotificationInterests() {
		IList<string> list = base.ListNotificationInterests();
		list.Add(MAZE_MODULE_ENTRANCE);
		list.Add(MAZE_MODULE_ROOM);
		list.Add(MAZE_MODULE_ENTER);
		list.Add(MAZE_MODULE_REFRESH);
		list.Add(MAZE_MODULE_TOP_BAR_UPDATE);
		list.Add(MAZE_MODULE_TOP_BAR_ADD);
		list.Add(MOUDLE_MAZE_RULES);
		list.Add(MOUDLE_MAZE_GET_BOSS_LIST);

		return list;
	}

	public override void HandleNotification(INotification notification) {
		base.HandleNotification(notification);
		switch (notification.Name) {
			// Without a server response this case only asks the proxy for the entrance; the
			// proxy's reply arrives here again under the same name and fills the view.
			case MAZE_MODULE_ENTRANCE:
				if (NotificationType.IsServerResponse(notification)) {
					MazeEntranceVO content = notification.Body as MazeEntranceVO;
					mazeView.SetMazeContent(content);
					if (!isActive) {
						this.Push(false);
					}
					hasBoss = content.hasBoss;
					CheckSideBarState();
				} else {
					mazeProxy.GetMazeEntrance();
				}
				break;
			// Entering a room refreshes the boss flag and side bars and replays the fade; ordinary
			// moves (MAZE_MODULE_ROOM) only update the room content.
			case MAZE_MODULE_ENTER:
				if (NotificationType.IsServerResponse(notification)) {
					MazeRoomVO roomVO = SetMazeRoomContent(notification);
					hasBoss = roomVO.hasBoss;
					CheckSideBarState();
					mazeView.PlayFadeInTween();
				}
				break;
			case MAZE_MODULE_ROOM:
				if (NotificationType.IsServerResponse(notification)) {
					SetMazeRoomContent(notification);
				}
				break;
			case MAZE_MODULE_REFRESH:
				MazeRefresh();
				break;
			case MAZE_MODULE_TOP_BAR_UPDATE:
				mazeView.UpdateTopBarItemCount();
				break;
			case MAZE_MODULE_TOP_BAR_ADD:
				// The body is converted through ToString and int.Parse, so a non-numeric body
				// throws FormatException.
				mazeView.AddTopBarItem(int.Parse(notification.Body.ToString()));
				break;
			case MOUDLE_MAZE_RULES:
				SendNotification("module_feature_help", HelpPages.HELP_TYPE.MAZE);
				break;
			case MOUDLE_MAZE_GET_BOSS_LIST:
				GetMazeBoss();
				break;
		}
	}

	public override void OnModuleSwitchedOut() {
		base.OnModuleSwitchedOut();
		mazeProxy.Release();
	}

	public override void OnModuleReturned(string lastModule) {
		base.OnModuleReturned(lastModule);
		// Returning from the boss list zeroes the local flag, so the boss bar then depends on
		// BossProxy's count alone.
		if ("module_boss_list".Equals(lastModule)) {
			hasBoss = 0;
		}
	}

	public override void OnModuleSwitchedIn() {
		base.OnModuleSwitchedIn();
		CheckSideBarState();
	}

	private void RegisterEvent() {
		if (mazeView == null) {
			return;
		}
		mazeView.OnMazeRoomMove += MazeMove;
		mazeView.OnMazeTypeSeleceted += MazeTypeSelecet;
	}

	private void MazeMove(int direction) {
		mazeProxy.MazeMove(direction);
	}

	private void MazeTypeSelecet(int mazeType) {
		mazeProxy.SelectMazeRoom(mazeType);
	}

	/// <summary>
	/// Example: view in Room, BossProxy count 0, hasBoss 1 gives 1, so both bars show; on the
	/// entrance view both are hidden whatever the count.
	/// </summary>
	private void CheckSideBarState() {
		bool show = (mazeView.CurMazeView == MazeModuleView.MazeViewType.Room);
		int bossCount = (Facade.RetrieveProxy("BossProxy")as BossProxy).GetBossCount();
		bossCount += hasBoss;
		SetSideBarStatus(show, bossCount>0);
	}

	private void SetSideBarStatus(bool show, bool showBoss = false) {
		//Boss bar
		SetSliderBarAtive("bossList", show && showBoss);
		//Refresh bar
		SetSliderBarAtive("refresh", show);
	}

	/// <summary>
	/// Maps a bar tag to the show or hide by-tag notification; an empty or null tag sends nothing.
	/// </summary>
	private void SetSliderBarAtive(string sliderbarName, bool show) {
		if (string.IsNullOrEmpty(sliderbarName)) {
			return;
		}
		string notification = show ? "showSideToolBarByTag" : "hideSideToolBarByTag";
		SendNotification(notification, sliderbarName);
	}

	private void MazeRefresh() {
		// The refresh request is sent only after the player confirms; its reply comes back as an
		// entrance notification.
		ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("destiny.Information.refresh", null, 3);
		vo.confirmCallBack = delegate(bool yes) {
			if (yes) {
				mazeProxy.MazerRefresh();
			}
		};
		ConfirmationExtension.ShowConfimView(vo);
	}

	private MazeRoomVO SetMazeRoomContent(INotification notification) {
		// Returns null and leaves the view untouched when the body is missing or not a MazeRoomVO.
		if (notification == null || notification.Body == null || !(notification.Body is MazeRoomVO)) {
			return null;
		}
		MazeRoomVO roomVO = notification.Body as MazeRoomVO;
		mazeView.SetMazeContent(roomVO);
		return roomVO;
	}

	private void GetMazeBoss() {
		// The request carries the maze boss quest type and the notification name to send once the
		// boss is cleared.
		SendNotification("getBossList", new GetBossListTypeVO() { questType = QuestType.mazeBoss, onBossClearNotification = "module_pop_stack_multi_gacha" });
	}
}
