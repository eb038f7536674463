/*
 * Runs the loading sequence and the app lifecycle. Notifications move curStaus from PRE_INIT
 * through sign-in, GDS/string loading and the OTA resource check to PRE_END, and send a load
 * percent at each step. The ac_second_tick action advances game time, registers the chat proxy
 * shortly after fte_complete_fte, calls updateSeed at intervals, and counts down maintenance.
 * Every restart path ends in confirmRestartGame, which reloads LoadingScene, either at once or
 * from a confirmation dialog. Coming back from the background after the daily 4 o'clock boundary
 * also restarts the game.
 */
using System;
using PrivetorLab.Core;
using UnityEngine;
using PrivetorLab.ADS;
using Newtonsoft.Json;
using PureMVC.Patterns;
using System.Collections.Generic;
using System.Collections;
using PrivetorLab.Util;
using PureMVC;
using PureMVC.Interfaces;

public class MainMediator : GameModuleMediator, IActionHandler
{
	/// <summary>
	/// Number of second ticks in the updateSeed interval; the counter has to exceed it, so one call
	/// happens every 31 ticks.
	/// </summary>
	public const int ALARM_TIME = 30;
	public const string NAME = "main_mediator";
	
	protected PRE_STATUS curStaus;
	/// <summary>
	/// Set when the mediator is created; needStart compares the current local time against it.
	/// </summary>
	protected DateTime loginDTime = DateTime.Now;
	
	protected bool fte_completed;
    protected int upgradeTime;
    protected bool isMaintainance;
    protected int maintainanceRemain;
    protected long maintainanceEnd;
    /// <summary>
    /// OTA resource count from pre_check_ota_resource_start; a positive value makes the OK step
    /// call reportOTAComplete.
    /// </summary>
    private int nOtaResource = 0;

	
	protected int checkIndex;

	//---tick--
	protected bool _isSignIn;

	/// <summary>
	/// Counts ticks after PRE_END and fte completion until it passes ALARM_TIME, then resets to 0.
	/// </summary>
	private int _sdTick;

	/// <summary>
	/// Counts ticks after fte completion, up to 3; the chat proxy is registered when it reaches 2.
	/// </summary>
	private int _chatTick;

	private KBChatProxy _chatProxy;

	public MainMediator(MainContainer con)
		: base(NAME, con)
	{
		con.actionHandler = this;
		// The container calls onSecondTick every second, starting one second from now.
		con.InvokeRepeating("onSecondTick", 1f, 1f);
		// Picks the server key from ApplicationVO.serverDict using serverSelected, so it assumes
		// the selected entry exists.
		initServer();
	}

	public MainContainer mainContainer
	{
		get { return this.ViewComponent as MainContainer; }
	}

	public override void OnRegister()
	{
		base.OnRegister();
		MainContainer.ShowConnecting(false);	//30秒~1分钟的快闪....跟Loading Bar一起显示
		MainContainer.ignoreConnecting = true;

		curStaus = PRE_STATUS.PRE_INIT;
		appProxy.getURL();
		PlayerPrefsProxy pp = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		// The argument is true when the stored Naid is empty.
		KADS.InitMAT(pp.Naid == string.Empty);
		KADS.InitFacebook();
	}

	//ServerTime & server code == 0  => PRE_SIGN_OK

	public override IList<string> ListNotificationInterests()
	{
		var list = base.ListNotificationInterests();

		list.Add("server_time_loaded");
		list.Add("pre_sign_up");
		list.Add("PRE_GDS_STRING_OK");
		list.Add("PRE_PRIVETOR_ID_OK");
		list.Add("game_track");
		
		list.Add("restart_game");
		list.Add("module_change_realms");
		list.Add("fte_complete_fte");
		list.Add("result_error");
		list.Add("loadInfoOk");
		list.Add("kid_close");
		
		list.Add("start_laod_info");
		list.Add("pre_check_ota_resource_ok");
		list.Add("server_msg_to_client");

		list.Add("load_percent");
		list.Add("pre_check_ota_resource_start");

		
		list.Add("beging_check");
		list.Add("end_check");

		list.Add("pre_loading_finished");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

		var body = notification.Body;
		switch (notification.Name)
		{
			case "fte_complete_fte":
				fte_completed = true;
				PlayerPrefsProxy pp = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
				if (pp.FTEStatus == 0)
				{
					pp.FTEStatus = 1;
					PlayerPrefs.Save();
					Debug.Log("FeatureStatus(): FTE_COMPLETE = true");
				}
				// The body must be a bool; a non-bool body makes this cast throw.
				var needInGame = ((bool)body);
				// False returns to the home flow: it shows the background animation, hides chat
				// and reloads home info. True stays in game: it unlocks messages and may request
				// an interstitial.
				if (!needInGame)
				{
					HomePanelMediator.ShowBackgroundAni();
                    SendNotification("show_chat", false);
					HomeProxy hp = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
					hp.loadInfo();
				}
				else
				{
					GameMessageProxy gmp = Facade.RetrieveProxy("GameMessageProxy") as GameMessageProxy;
					gmp.unLock();

					if (FTEProxy.currFteFlag == (int)StageFTETagType.k_Hero_Get_Done)
					{
						//停滞在Loading背景时的插页式广告调用点
						SendNotification("notification_interstitial_ads_type",INTERSTITIALADS_TRIGGERTYPE.Pass_FTE);
					}
				}
				break;

			case "server_time_loaded":
				// Acts only while still in PRE_INIT, so a later server_time_loaded does not sign
				// in again; signIn also guards itself with _isSignIn.
				if (curStaus == PRE_STATUS.PRE_INIT)
				{
					curStaus = PRE_STATUS.PRE_SIGN_OK;
					
					SendNotification("load_percent", 65);

					//signIn
					signIn();
				}
				break;

			case "pre_sign_up":
				// Sets PRE_SIGN_OK without checking the current state, then requests GDS and
				// strings.
				this.curStaus = PRE_STATUS.PRE_SIGN_OK;
				
				SendNotification("load_percent", 70);

				this.appProxy.getGDSAndString();
				break;

			case "PRE_GDS_STRING_OK":
				// These progress steps act only while the loading screen is showing.
				if (LoadingScene.IsInLoadingScreen == true)
				{
					SendNotification("load_percent", 75);
					SettingSignUpMediator.CheckPrivetorId(SignUpPrivetorIdCheckType.LOGIN_CHECK);
				}
				break;

			case "PRE_PRIVETOR_ID_OK":

				if (LoadingScene.IsInLoadingScreen == true)
				{
					SendNotification("load_percent", 101);
				}
				
				
				break;
				
			case "pre_loading_finished":

					UIRoot.Broadcast("OnLocalize",true);//加载处理文本本地化


				    appProxy.CheckOTAResource();

				break;

				
			case "pre_check_ota_resource_start":

				// The body must be an int. The count also tells reportLoadingComplete whether any
				// OTA resources exist.
				nOtaResource = (int)body;
				appProxy.reportLoadingComplete(nOtaResource>0);

				
				
				break;

				
			case "pre_check_ota_resource_ok":

				// The state passes through PRE_GDS_STRING_OK and ends at PRE_END in the same call.
				// PRE_END is what enables the updateSeed timer and ac_sync_time.
				this.curStaus = PRE_STATUS.PRE_GDS_STRING_OK;
				appProxy.preLoadEnd ();		//预加载资源结束

				if(nOtaResource > 0)
				    appProxy.reportOTAComplete();


				this.curStaus = PRE_STATUS.PRE_END;

				break;

			case "restart_game":
				// The body is shown as the tip text without translation; a null body restarts with
				// no dialog.
				restartGameWithTip(body as string);

				break;

			case "module_change_realms":
				// the account now plays on the picked realm: sign in there again
				restartGameWithTip(null);
				break;

			case "result_error":

				BaseVO _vo = body as BaseVO;
				handlerError(_vo);

				break;
			case "server_msg_to_client":
				// The body must be a ServerTipMsg array; each tip is shown on its own.
				ServerTipMsg[] tips = body as ServerTipMsg[];
				foreach (var item in tips)
				{
					mainContainer.ShowHintMsg(item);
				}
				break;
			case "load_percent":
				mainContainer.setLoadPercent ((int)body);
				break;
			default:
				handleNTF(notification.Name, body);
				break;
		}
	}

	#region bottomBar
	protected void handleNTF(string name, object body)
	{
		KDebug.Log("MainMediator handleNTF  name:{0}  body:{1}", name, body);
	}

	#endregion

	#region handler error

	

	protected void handlerError(BaseVO vo)
	{
		// Error code 2002 turns on maintenance mode. Example: gameTime 5000 and maintainanceRemain
		// 600 give an end time of 5600.
		if (vo.code == 2002)
		{
			isMaintainance = true;
			maintainanceEnd = appProxy.gameTime + vo.extra.maintainanceRemain;
		}
	}
	#endregion

	#region restart game
	protected void restartGameWithTip(string tipstr, bool trans = false)
	{
		// With trans set, tipstr is treated as a string key and resolved through DataStr before it
		// is shown.
		if (trans && tipstr != null)
		{
			tipstr = DataStr.getString(tipstr);
		}
		RestartGame(tipstr);
	}

	protected void RestartGame(string tip)
	{
		KDebug.Log("==============restartGameWithTip: {0}==================", tip);
		// Disables the server connection before the restart so no further requests go out.
		DServerConnection.connectionEnabled = false;
		MainContainer.ShowConnecting(false);
		if (tip != null)
		{
			// The dialog calls confirmRestartGame when it is dismissed, which reloads the scene.
			var vo = new ConfirmationVO(tip, String.Empty, 1, confirmRestartGame);
			
			SendNotification("showConfirmation", vo);
		}
		else
		{
			confirmRestartGame(true);
		}
	}
	
	protected void confirmRestartGame(bool yes)
	{
		// The yes argument is not read, so every call reloads LoadingScene after notifying
		// game_will_restart and stopping the background sound.
		SendNotification("game_will_restart");
		SoundHelper.StopBG();
		Application.LoadLevel("LoadingScene");
	}
	
	
	#endregion

	protected void initServer()
	{
		string k = ApplicationVO.serverDict[ApplicationVO.serverSelected];
		this.appProxy.initServer(k);
			
	}


	protected void signIn()
	{
		// Sign-in runs at most once per mediator instance.
		if (_isSignIn == true) return;
		_isSignIn = true;

		PlayerPrefsProxy ppp = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		// When Naid login is not used, the flow moves to the new-login module instead of signing
		// in.
		if (ppp.useNaidLogin())
		{
			appProxy.signIn();
		}
		else
		{
			SendNotification("module_new_login");
		}
	}

	#region handler action

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "ac_touch_enabled":
				SendNotification("touch_disabled", data);
				break;
			case "ac_second_tick":
				appProxy.onSecondTick();
				SendNotification("game_tick", appProxy.gameTime);
             
                // The counter is 1 on the first tick after fte_completed becomes true and 2 on the
                // second, which registers the proxy. After reaching 3 it stops changing.
                if (fte_completed && _chatTick <= 2)
                {
                    ++_chatTick;
                    if (_chatTick == 2 && _chatProxy == null)
                    {
                        _chatProxy = new KBChatProxy();
                        Facade.RegisterProxy(_chatProxy);
                    }
                }

				if (curStaus == PRE_STATUS.PRE_END)
				{
					if (fte_completed)
					{
						// Example: _sdTick climbs 1, 2, ... 31; at 31 it resets to 0 and
						// updateSeed may run, so this happens once every 31 ticks.
						_sdTick++;
						if (_sdTick > ALARM_TIME)
						{
							_sdTick = 0;
							//当在维护倒计时状态下和游戏循环失败时，便不再去获取服务器时间
							if (false == isMaintainance || (isMaintainance && maintainanceRemain <= 0))
							{
								appProxy.updateSeed();
							}
						}
					}
				}

				if (isMaintainance)
				{
					// Example: maintainanceEnd 5600 and gameTime 5540 give 60, so the dialog shows
					// the time left. The restart happens only once the value is negative, at
					// gameTime 5601; at exactly 0 the dialog is still shown.
					maintainanceRemain = (int) (maintainanceEnd - appProxy.gameTime);
					if (maintainanceRemain < 0)
					{
						//重启游戏
						confirmRestartGame(true);
					}
					else
					{
						ConfirmationVO vo = new ConfirmationVO(DataStr.getString("game.maintainance", PrideRo.Utils.ts2HMS(maintainanceRemain)),null,0,null,false);
						// The dialog is sent again every tick so the remaining time stays current.
						SendNotification("showConfirmation", vo);
					}
				}
				break;
			case "ac_sync_time":
				if (curStaus == PRE_STATUS.PRE_END && fte_completed)
				{
					appProxy.getServerTime(true);
				}
				break;
			case "ac_pause":
				SendNotification("app_pause", data);
				// The data must be a bool: true means the app went to the background, false means
				// it came back.
				if ((bool) data)
				{                   
					appEnterBackGround();
				}
				else
				{
					appBecameActive();
				}
				break;
			case "ac_fatal_error":
				//重启游戏
				restartGameWithTip("game.restart.fatal_error", true);
				break;
			case "ac_quit_op":
				if (_chatProxy!=null) _chatProxy.closeConnect();
				break;
		}
	}

	protected void appBecameActive()
	{
		if (needStart())
		{
			// The restart is scheduled through FPSDisplay.SetTimeout with the value 50, not run at
			// once.
			FPSDisplay.SetTimeout(50, () => restartGameWithTip("game.restart.dayloop", true));
		}
		else
		{
			SoundHelper.ContineBG();
		}
	}
	
	protected void appEnterBackGround()
	{
		SoundHelper.PauseBG();
	}

	protected bool needStart()
	{
		bool _isNeedStart = false;
		DateTime now = System.DateTime.Now;
        // Restarts when at least a full day has passed, or when it is now 4 o'clock or later and
        // either the day changed or the login was before 4. Examples: login 23:00 and now 04:30
        // the next day gives true; login 02:00 and now 05:00 the same day gives true; login 10:00
        // and now 15:00 the same day gives false.
        _isNeedStart = (now - loginDTime).Days >= 1 || (now.Hour >= 4 && (now.Day != loginDTime.Day || loginDTime.Hour < 4));
		
		return _isNeedStart;
	}

	#endregion
}
