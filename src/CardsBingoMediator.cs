/*
 * PureMVC mediator for the cards bingo module, linking view events to proxy calls and proxy
 * replies to the view. Most notifications serve two roles: without a server-response type they
 * make the proxy send a request, and with one they carry the reply body to the view. It also shows
 * or hides side-bar buttons by the current view and checks a cell before asking for capture data.
 * Its cached confirmation dialogs are cleared when the module is popped.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class CardsBingoMediator : ModuleMediator
{
	public const string ENTRANCE_MODULE = "cards_bingo_mediator_entrance_module";

	public const string GET_CAPTURE_DATA = "cards_bingo_mediator_get_capture_data";
	public const string BACK_TOOL_BAR = "cards_bingo_mediator_back_tool_bar";
	public const string GET_REWARD_INFO = "cards_bingo_mediator_get_reward_info";
	public const string CLAIM_REWARD = "cards_bingo_mediator_claim_reward";
	public const string GET_HELP = "cards_bingo_mediator_get_help";

	public new const string NAME = "module_cards_bingo";

	public CardsBingoMediator(object view) : base(NAME, view)
	{
		// The view is cast to CardsBingoModule and its events are subscribed here.
		this.view = view as CardsBingoModule;
		this.view.OnCellItemClickEvent += GetCaptureData;
		this.view.OnCaptureCardSelcedEvent += ExcuteCapture;
		this.view.OnViewChanged += EnableSideBar;

		this.view.OnHideTimeUpEvent += CommonStaticTools.TimeUpAndGoHome;
	}

	private ConfirmationVO claimRewardConfirmVO;
	private ConfirmationVO notLegalCardConfirmVO;
	private ConfirmationVO timeUpConfirmVO;

	private CardsBingoModule view;
	private CardsBingoProxy Proxy
	{
		get
		{
			// Looked up by name on each access rather than stored.
			return Facade.RetrieveProxy("cards_bingo_proxy") as CardsBingoProxy;
		}
	}

	public override string GetModuleName ()
	{
		return NAME;
	}

   public override IList<string> ListNotificationInterests()
	{
		IList<string> retList = base.ListNotificationInterests();

		retList.Add(ENTRANCE_MODULE);
		retList.Add(GET_CAPTURE_DATA);
		retList.Add(BACK_TOOL_BAR);
		retList.Add(GET_REWARD_INFO);
		retList.Add(CLAIM_REWARD);
		retList.Add(GET_HELP);

		return retList;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

		switch (notification.Name)
		{
		case ENTRANCE_MODULE:
			//请求返回入口数据，并推入栈中
			if (NotificationType.IsServerResponse(notification))
			{
				// The module is pushed only on the first reply, so a repeated entrance response
				// just refreshes the view.
				if (!isActive)
				{
					Push(false);
				}

				EnableSideBar();
				view.SetContent(notification.Body as CardsBingoVO.CardsBingoEntranceVO);
			}
			else//发送入口数据请求
			{
				Proxy.GetEntranceData();
			}
			break;
		case GET_CAPTURE_DATA:
			//返回获取交换数据
			if (NotificationType.IsServerResponse(notification))
			{
				view.SetCaptureView(notification.Body as CardsBingoVO.CardsBingoCaptureVO);
			}
			break;
		case BACK_TOOL_BAR:
			BackToolBarClick();
			break;
		case GET_REWARD_INFO:
			if (NotificationType.IsServerResponse(notification))
			{
				view.SetRewardView(notification.Body as CardsBingoVO.CardsBingoRewardsInfoVO);
			}
			else
			{
				Proxy.GetRewardData();
			}
			break;
		case CLAIM_REWARD:
			if (NotificationType.IsServerResponse(notification))
			{
				if (claimRewardConfirmVO == null)
				{
					claimRewardConfirmVO = ConfirmationExtension.GetConfirmationVO("cardBingo.hint.cardClaim", null);
					ConfirmationExtension.SetButtonStatus(claimRewardConfirmVO, 1);
				}
				ConfirmationExtension.ShowConfimView(claimRewardConfirmVO);
			}
			else
			{
				Proxy.ClaimReward();
			}
			break;
		case GET_HELP:
			SendNotification("module_feature_help", HelpPages.HELP_TYPE.CARDS_BINGO);
			break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		SendNotification("showSideToolBar", NAME);
		MainContainer.SetDefaultBackGround();
		//推入时tabs会显示出来，所以跟新完后控制
		EnableSideBar();
	}

	public override void OnModulePopup()
	{
		base.OnModulePopup();
		// Popping clears the cached dialogs here and in the view, then the proxy's state.
		Release();
		Proxy.Release();
	}

	private void Release()
	{
		claimRewardConfirmVO = notLegalCardConfirmVO = timeUpConfirmVO = null;
		view.Release();
	}

	/// <summary>
	/// Gets the capture data.
	/// </summary>
	/// <param name="cellItem">Cell item.</param>
	private void GetCaptureData(CardsBingoCellItem cellItem)
	{
		string errorMsgId = null;
		// Disabled cells report error.10934 and done cells error.10938; only other cells request
		// capture data.
		if (cellItem.CellData.IsDisable())
		{
			errorMsgId = "error.10934";
		}
		else if (cellItem.CellData.IsDone())
		{
			errorMsgId = "error.10938";
		}

		if (!string.IsNullOrEmpty(errorMsgId))
		{
			CaptureNotLegalComfirm(errorMsgId);
			return;
		}

		Proxy.GetCaptureData();
	}

	/// <summary>
	/// Excutes the capture.
	/// </summary>
	/// <param name="pos">Position 坐标.</param>
	/// <param name="gid">Gid 服务器唯一卡牌ID.</param>
	private void ExcuteCapture(int pos, int gid)
	{
		// Forwards the board position and the card's server id to the proxy.
		Proxy.SendCapture(pos, gid);
	}

	private void BackToolBarClick()
	{
		//是否在入口界面
		if (!view.GotoMainView())
		{
			// When GotoMainView returns false, the player is sent to the home menu.
			SendNotification("menu_option_go_home");
		}
	}

	private void EnableSideBar()
	{
		// The claim-reward button shows only on the main view when the entrance data has a reward.
		// The GET_REWARD_INFO button shows whenever the main view is up. The notification names
		// double as side-bar tags.
		bool isShowInit = view.CurViewType == CardsBingoModule.ViewType.Main;
		bool enableReward = isShowInit && Proxy.EntranceVO.HasReward();

		//隐藏显示领取奖励按钮
		string rewardCMD = enableReward ? "showSideToolBarByTag" : "hideSideToolBarByTag";
		SendNotification(rewardCMD, CLAIM_REWARD);

		//隐藏开始按钮
		string startCMD = isShowInit? "showSideToolBarByTag": "hideSideToolBarByTag";
		SendNotification(startCMD, GET_REWARD_INFO);
	}

	private void CaptureNotLegalComfirm(string key)
	{
		// The dialog is built once with the first key; later calls only swap its text key.
		if (notLegalCardConfirmVO == null)
		{
			notLegalCardConfirmVO = ConfirmationExtension.GetConfirmationVO(key,null);
			ConfirmationExtension.SetButtonStatus(notLegalCardConfirmVO,1);
		}
		else
		{
			ConfirmationExtension.SetLocalizationString(notLegalCardConfirmVO, key);
		}

		ConfirmationExtension.ShowConfimView(notLegalCardConfirmVO);
	}
}
