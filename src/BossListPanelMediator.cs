/*
 * Drives the boss list module. A request notification stores the quest type, map id and optional
 * clear notification, then pushes the module. On switch-in it asks the boss proxy for the list
 * using that stored state. The reply either fills the view or, if the list is empty, leaves by
 * sending a notification. The view's fight event marks the quest panel dirty and starts a versus
 * boss battle.
 */
using System.Collections.Generic;

public class BossListPanelMediator : ModuleMediator {
	public const string NAME = "BossListPanelMediator";
	private QuestType mQuestType;
	private string mMapId;
	private string onBossClearNotification;

	public BossListPanelMediator(BossListPanelView view) : base(NAME, view) {}

	public override void OnRegister() {
		base.OnRegister();
		innerView.bossFightHandler += this.OnBossFighting;
	}

	#region implemented abstract members of ModuleMediator
	public override string GetModuleName() {
		return "module_boss_list";
	}
	#endregion

	#region implemented abstract members of Mediator
	public override IList<string> ListNotificationInterests() {
		IList<string> ret = base.ListNotificationInterests();
		ret.Add("getBossList");
		ret.Add("getBossListOk");
		ret.Add("getCityEventBossListOfMap");
		return ret;
	}

	public override void HandleNotification(PureMVC.Interfaces.INotification notification) {
		base.HandleNotification(notification);
		switch (notification.Name) {
		case "getBossList":
			if (notification.Body != null && notification.Body is GetBossListTypeVO) {
				GetBossListTypeVO vo = notification.Body as GetBossListTypeVO;
				this.onBossClearNotification = vo.onBossClearNotification;
				this.mQuestType = vo.questType;
			} else {
				this.mQuestType = QuestType.normal;
				this.onBossClearNotification = null;
			}
			Push(false);
			break;
		// mMapId is set only here; a later getBossList keeps whatever map id was stored before.
		case "getCityEventBossListOfMap":
			this.mMapId = notification.Body as string;
			this.mQuestType = QuestType.cityEvent;
			Push(false);
			break;
		case "getBossListOk":
			BossListVO vom = notification.Body as BossListVO;
			// City event end and hide errors show the timeout alert and stop; other non-OK codes
			// fall through to the list check below.
			if (vom.logicCode != ELogicCode.OK) {
				switch(vom.logicCode) {
				case ELogicCode.CITY_EVENT_END_ERROR:
					CityEventCityDetailsView.ShowTimeOutAlert(false, false);
					return;
				case ELogicCode.CITY_EVENT_HIDE_ERROR:
					CityEventCityDetailsView.ShowTimeOutAlert(true, false);
					return;
				default:
					break;
				}
			}
			// An empty or missing list means no boss is left. The stored clear notification is
			// sent if one is set; otherwise the side bar switches to the quest module.
			if (vom.bossList == null || vom.bossList.Length == 0) {
				if(string.IsNullOrEmpty(this.onBossClearNotification)) {
					SendNotification("sideBarClick", "module_quest");
				} else {
					SendNotification(this.onBossClearNotification);
				}
			} else {
				this.innerView.SetContent(vom);
			}
			break;
		}
	}

	public override void OnModuleSwitchedIn() {
		MainContainer.SetBackground("Bg/bg_boss");
		MainContainer.SetOTABackground("bg_battle", true);
		(Facade.RetrieveProxy("BossProxy") as BossProxy).GetBossList(this.mQuestType, this.mMapId);
	}

	public override void OnModuleSwitchedOut() {
		base.OnModuleSwitchedOut();
	}
	#endregion

	public void OnBossFighting(object sender, SimpleEventArgs args) {
		BossItemVO vo = args.data as BossItemVO;
		if (vo != null) {
			QuestPanelMediator quest = Facade.RetrieveMediator("QuestPanelMediator") as QuestPanelMediator;
			quest.SetDirty();
			VersusProxy versus = Facade.RetrieveProxy("VersusProxy") as VersusProxy;
			versus.EnterVersusBoss(new object[2] { vo.battleId.ToString(), "bossList" });
		}
	}

	public BossListPanelView innerView
	{
		get { return this.ViewComponent as BossListPanelView; }
	}

}
