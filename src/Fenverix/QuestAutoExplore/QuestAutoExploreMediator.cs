/*
 * A PureMVC mediator for the quest auto-explore module, which registers its proxy when
 * constructed. The first "enter" notification only calls ReqEnter. The server's reply pushes the
 * view, schedules the finish callback and fills the view. While exploring, each game tick counts
 * finishCountDown down on the proxy's EntranceVO and shows it. View events such as area clicks,
 * switch, back and close are passed on to the proxy or the facade.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;

namespace Fenverix.QuestAutoExplore
{
	public class QuestAutoExploreMediator : DynamicModuleMediator<QuestAutoExploreModule>
	{
		private static Dictionary<string, int> sourcesIndex;

		private static Dictionary<string, int> typesIndex;

		protected override string ViewPrefabPath
		{
			get
			{
				return "Prefabs/QuestAutoExplore/QuestAutoExploreModule";
			}
		}

		protected QuestAutoExploreProxy Proxy
		{
			get
			{
				// The proxy is fetched on each access by module name, the same name it was
				// registered under in the constructor.
				return base.Facade.RetrieveProxy(GetModuleName()) as QuestAutoExploreProxy;
			}
		}

		public QuestAutoExploreMediator()
		{
			base.Facade.RegisterProxy(new QuestAutoExploreProxy(GetModuleName()));
		}

		public override string GetModuleName()
		{
			return "module_name_quest_auto_explore";
		}

		public override IList<string> ListNotificationInterests()
		{
			IList<string> list = base.ListNotificationInterests();
			list.Add("quest_auto_explore_enter");
			list.Add("quest_auto_explore_rewards_preview");
			list.Add("quest_auto_explore_rewards_show");
			list.Add("game_tick");
			return list;
		}

		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			string name = notification.Name;
			if (name != null)
			{
				// This nested if chain compares the notification name against each constant in
				// turn, like a switch.
				if (!(name == "quest_auto_explore_enter"))
				{
					if (!(name == "quest_auto_explore_rewards_preview"))
					{
						if (!(name == "quest_auto_explore_rewards_show"))
						{
							if (name == "game_tick")
							{
								// The countdown drops by one per game_tick, but only while the
								// module is active, exploring and not yet finished.
								if (base.isActive && this.Proxy.InExploring(false) && !this.Proxy.IsExploringFinished())
								{
									this.Proxy.EntranceVO.finishCountDown--;
									this.View.UpdateFinishedCountDown(this.Proxy.EntranceVO.finishCountDown);
								}
							}
						}
						else
						{
							this.View.ShowRewardsView(notification.Body as RewardPreviewVO);
						}
					}
					else
					{
						this.View.ShowRewardPreview(notification.Body as RewardBaseVO[]);
					}
				}
				else if (NotificationType.IsServerResponse(notification))
				{
					this.Push(true, false);
					EntranceVO entranceVO = notification.Body as EntranceVO;
					this.EntranceVoHandler(entranceVO);
					this.View.SetContent(entranceVO);
					if (this.Proxy.InExploring(false))
					{
						this.View.UpdateFinishedCountDown(this.Proxy.EntranceVO.finishCountDown);
					}
				}
				else
				{
					this.Proxy.ReqEnter();
				}
			}
		}

		private void EntranceVoHandler(EntranceVO _vo)
		{
			if (_vo.status == 1)
			{
				// With status 1, a delay of finishCountDown is scheduled under this mediator's
				// hash code. At fire time the callback checks isActive, so a mediator that has
				// gone inactive leaves the view and proxy untouched.
				FPSDisplay.Instance.SafeAddDelayEventWithOutTimeStamp(this.GetHashCode(), _vo.finishCountDown, delegate
				{
					if (this.isActive)
					{
						this.View.ExploringFinished();
						this.Proxy.Finished();
					}
				});
			}
		}

		private void CityItemClickHandler(MapItemVO qData)
		{
			// Locked areas only show a confirmation and play a sound. Unlocked ones store the id
			// on the proxy before the view is told about the selection.
			if (qData.IsLocked())
			{
				ConfirmationVO confirmationVO = ConfirmationExtension.GetConfirmationVO("quest.map.lock", null, 1);
				ConfirmationExtension.ShowConfimView(confirmationVO);
				SoundHelper.PlaySFX("UI/Quest/Map/Locked", 1);
			}
			else
			{
				this.Proxy.AreaId = qData.id;
				this.View.AreaSeleced();
			}
		}

		/// <summary>
		/// Returns the id of the first area with progress 100 and NORMAL type, or null when there
		/// is none or the list is empty.
		/// </summary>
		private string GetLastCompleteArea(AreaListVO areaListVO)
		{
			string result = null;
			for (int i = 0; i < areaListVO.areas.Length; i++)
			{
				if (areaListVO.areas[i].progress == 100 && areaListVO.areas[i].questType == QuestType.NORMAL)
				{
					result = areaListVO.areas[i].id;
					break;
				}
			}
			return result;
		}

		protected override void HanlderViewEvent(string msgName, object args)
		{
			string text = msgName;
			if (text != null)
			{
				if (!(text == "command_map_item_click"))
				{
					if (!(text == "quest_auto_explore_switch"))
					{
						if (!(text == "constants_back"))
						{
							if (text == "constants_close")
							{
								// Close pops the module stack, releases the view, and only then
								// runs pending level-up processing.
								ApplicationFacade.Instance.SendNotification("sideBarClick", "module_pop_stack");
								this.ReleaseView();
								PlayerInfoProxy.Instance().LevelUpEventProcess();
							}
						}
						else
						{
							this.Proxy.Back();
						}
					}
					else
					{
						this.Proxy.Switch();
					}
				}
				else
				{
					this.CityItemClickHandler(args as MapItemVO);
				}
			}
		}

		public override void OnModuleSwitchedIn()
		{
			base.OnModuleSwitchedIn();
			MainContainer.SetDefaultBackGround();
			MainContainer.ShowScreeMaskWhitCounter(this, true, false, 0f, 0.7f, null);
		}

		public override void OnModuleSwitchedOut()
		{
			base.OnModuleSwitchedOut();
			MainContainer.ShowScreeMaskWhitCounter(this, false, false, 0f, 0.7f, null);
		}

		public override void OnModulePopup()
		{
			base.OnModulePopup();
		}

		public override void OnModuleReturned(string lastModule)
		{
			base.OnModuleReturned(lastModule);
			// Coming back to this module requests entrance data again, so the view is refreshed
			// from a new server response.
			this.Proxy.ReqEnter();
		}
	}
}
