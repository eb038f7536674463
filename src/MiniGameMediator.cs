/*
 * Connects the mini-game view to MiniGameProxy. Notifications from the facade update the view, and
 * the view's button actions come back through handleAction and become proxy calls. A shared status
 * field decides whether a "select" action may start a play: a play result sets it to 1, and the
 * info, seed and reward notifications set it back to 0. When a result-error popup closes with code
 * 10152, the mediator sends open_minigame again to reload the game.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class MiniGameMediator : GameModuleMediator
{
	public const string NAME = "MiniGameMediator";

	/// <summary>
	/// 0 lets a "select" action call PlayMiniGame. 1 is set once a minigame_play result arrives and
	/// blocks further plays until another notification resets it.
	/// </summary>
	private int status = 0;

	public MiniGameMediator(MiniGameView view) : base(NAME, view)
	{
		// The view reports its button actions through this handler, and they arrive in
		// handleAction.
		view.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return "module_minigame";
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override IList<string> ListNotificationInterests()
	{
		// Starts from the base list so the base mediator's interests are kept; the names added
		// here are the ones the switch below handles.
		IList<string> notiList = base.ListNotificationInterests();
		notiList.Add("open_minigame");
		notiList.Add("module_minigame");
		notiList.Add("minigame_play");
		notiList.Add("minigame_receive_seed");
		notiList.Add("minigame_receive_reward");
        notiList.Add("result_error_pop_finished");
		return notiList;
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("Bg/bg_deck");
		MainContainer.HideSideBar(true);
    }

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			// 開啟小遊戲
			case "open_minigame":
				{
					// The proxy is asked only when a game ID is set; with miniGameID at 0 or
					// below, the notification does nothing.
					if (MiniGameProxy.miniGameID > 0)
					{
						MiniGameProxy proxy = ApplicationFacade.Instance.RetrieveProxy(MiniGameProxy.NAME) as MiniGameProxy;
						proxy.GetMiniGame();
					}
				}
				break;
			// 小遊戲資訊
			case "module_minigame":
				{
					// Pushes the module only when it is not already active, so a repeated info
					// notification refreshes the open view in place.
					if (!isActive)
						Push(false);
                    MiniGameVO vo = notification.Body as MiniGameVO;
					miniGameView.Begin(vo, true, true);
                    miniGameView.ResetPumpkinSeedAnim();
					// Resetting to 0 lets the next "select" start a new play.
					status = 0;
				}
				break;
			// 小遊戲隨機結果
			case "minigame_play":
				{
					MiniGameVO vo = notification.Body as MiniGameVO;
					miniGameView.SetContent(vo);
                    status = 1;
					SoundHelper.PlaySFX("SFX/Minigame/Receive");
                }
				break;
			// 小遊戲給種子
			case "minigame_receive_seed":
				{
					MiniGameVO vo = notification.Body as MiniGameVO;
					miniGameView.Begin(vo, false, false);
					// A non-empty notification Type skips the seed-opening animation, but the view
					// is still refreshed.
					if (string.IsNullOrEmpty(notification.Type))
						miniGameView.OpenSeed();
					status = 0;
				}
				break;
			// 小遊戲給道具
			case "minigame_receive_reward":
				{
					MiniGameVO vo = notification.Body as MiniGameVO;
					miniGameView.Begin(vo, true, false);
					status = 0;
                    // The confirmation text comes from the "mg.harvestKeep.desc3" string key.
                    ConfirmationVO _vo = new ConfirmationVO(DataStr.getString("mg.harvestKeep.desc3"), string.Empty, 1);

                    SendNotification("showConfirmation", _vo);
                }
				break;
            case "result_error_pop_finished":
            // Only an active module reacts. Re-sending open_minigame reaches the case above, which
            // fetches the game again only if miniGameID > 0.
            if (isActive)
            {
                BaseVO _vo = notification.Body as BaseVO;
                if (_vo.code == 10152)
                {
                    SendNotification("open_minigame");
                    break;
                }
            }
            break;
		}
	}

	public MiniGameView miniGameView
	{
		// The `as` cast yields null when the view component is not a MiniGameView.
		get { return ViewComponent as MiniGameView; }
	}

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "close":
                {
                    Pop();
									  miniGameView.ReleaseBundle();
									  SoundHelper.PlaySFX("UI/Button/Tap");
                }
                break;
            case "select":
                {
                    // data must be a boxed int; null or any other type makes this cast throw.
                    int index = (int)data;
                    // With status 1, a select does nothing but play the tap sound.
                    if (status == 0)
                    {
                      MiniGameProxy proxy = ApplicationFacade.Instance.RetrieveProxy(MiniGameProxy.NAME) as MiniGameProxy;
                        proxy.PlayMiniGame(index);
                    }
                    else if (status == 1)
                    {
                  
                    }

										SoundHelper.PlaySFX("UI/Button/Tap");
                }
                break;
            case "keep":
                {
                    MiniGameProxy proxy = ApplicationFacade.Instance.RetrieveProxy(MiniGameProxy.NAME) as MiniGameProxy;
                    // Keep and discard go to the proxy whatever the current status is.
                    proxy.KeepReward();
                   
										SoundHelper.PlaySFX("UI/Button/Tap");
                }
                break;
            case "discard":
                {
                    MiniGameProxy proxy = ApplicationFacade.Instance.RetrieveProxy(MiniGameProxy.NAME) as MiniGameProxy;
                    proxy.DiscardReward();
                   
										SoundHelper.PlaySFX("UI/Button/Tap");
                }
                break;
            default:
                break;
        }
    }
}
