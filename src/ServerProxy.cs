/*
 * Registers itself as DServerConnection's connect-success callback, so server replies are checked
 * here. Failures are sorted into fatal, silent and popup cases. Successes fan out into chat,
 * player, warning, tip and item updates. The return value is the callback's verdict: false for
 * fatal errors, a verification challenge, unfiltered failures or a thrown exception.
 * ReportClientError builds a message from the error, the last action and the response body, posts
 * it to the server and can restart the game.
 */
using System.Collections.Generic;

public class ServerProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "ServerProxy";
	private static DServerConnection serverConnection;

	public static PlayerInfo playerInfo; // used for activation

	private Dictionary<string, int> mRequestFilters;

	public ServerProxy() : base(NAME)
	{
		DServerConnection.instance.connectSuccessCallBack = new DServerConnection.ConnectSuccessCallback(connectSuccessCallBack);

		// A non-fatal failure of any listed action, or of any action containing BIService, returns
		// true without a popup; the int values are never read.
		mRequestFilters = new Dictionary<string, int>();
		mRequestFilters.Add("UserService.signupPrivetor", 1);
		mRequestFilters.Add("UserService.loginPrivetor", 1);
		mRequestFilters.Add("UserService.signin", 1);
		mRequestFilters.Add("ArenaService.enterSmallArena", 1);
		mRequestFilters.Add("UserService.changeName", 1);
		mRequestFilters.Add("CastleService.garrison", 1);
		mRequestFilters.Add("MessageService.getMsg",1);
	}

	public bool connectSuccessCallBack(object obj)
	{
		bool result = true;
		try
		{
			BaseVO vo = obj as BaseVO;

			result = vo.success;

			if(!vo.success)
			{
				// Fatal codes stop here with false. Other failures go on to the popups and then
				// return vo.success, which is false.
				if(ServerErrorCode.GetErrorLevel(vo.code) == ErrorLevel.Fatal)
				{
					SendNotification("result_error", vo);
					return false;
				}
				else
				{
					if(this.mRequestFilters.ContainsKey(vo.action) || vo.action.Contains("BIService"))
						return true;

					// Code 10324 shows the endurance notice in place of the general popup and
					// 20000 shows nothing; 10199 also sends the fte break notice on top of the
					// popup.
					if(vo.code == 10324)
					{// special for 100 arena
						SendNotification("notification_enduracce_not_enough");
					}else if(vo.code != 20000)
					{
						SendNotification("result_error_pop", vo);
					}
					
					if(vo.code == 10199){
						SendNotification("fte_break_current_stage");
					}
				}
			}else
			{
				if(vo.limitOpInfo != null)
				{
					SendNotification("module_verifycode_show", vo.limitOpInfo);
					return false;
				}

				if(vo.chatInfo != null)
				{
					ApplicationVO.chatInfo = vo.chatInfo;
					SendNotification("chat_sign_msg_updated");
				}

				// assign playerInfo (activation)
				if(vo.playerInfo != null)
				{
					playerInfo = vo.playerInfo;
					SendNotification("userInfoUpdate", vo.playerInfo);
				}

				if(vo.warnings != null && vo.warnings.Length > 0)
				{
					SendNotification("result_warning", vo);
				}

				// Sign-in replies stop after the chat, player and warning updates, so tracking,
				// tips, item updates and server_response_ok are not sent for them.
				if(vo.action == "UserService.signin")
				{
					return true;
				}

				if(vo.track != null)
				{
					SendNotification("game_track", vo);
				}

				if(vo.tip != null && vo.tip.Length > 0)
				{
					SendNotification("server_msg_to_client", vo.tip);
				}

				// update new items
				if(vo.items_new != null && vo.items_new.Length > 0)
				{
					ItemProxy proxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
					proxy.UpdateItemList(vo.items_new);
				}

				UpdateItemChanged(vo); // update items changed

				SendNotification("server_response_ok");
			}
			
		}catch(System.Exception e)
		{
			// CLIENT ERROR
			ReportClientException(e, "103", true, true);
			// Any exception while handling, including the null reference from an object that is
			// not a BaseVO, is reported as type 103 with the full exception text and a restart,
			// and the reply counts as failed.
			result = false;
		}
		
		return result;
	}

	public static void ReportClientException(System.Exception e, string type, bool bNeedRestart = true, bool bAllMsg = false)
	{
		// The full exception text is used only when bAllMsg is set; otherwise only the message is
		// used.
		ReportClientError(e!=null ? (bAllMsg?e.ToString():e.Message) : "NO EXCEPTION CONTENT", type, bNeedRestart);
	}

	public static void ReportClientError(string msg, string type, bool bNeedRestart = true)
	{
		if(msg == null || type == null)
		{
			return;
		}
		string lastAction = DServerConnection.mLastAction;

		string lastWWWData = DServerConnection.lastWWWData;
		
		// Numeric types above 999 drop the last-action prefix; for example, type "1001" sends the
		// bare msg, while "103" gets "[action]" in front.
		int typenum = 0;
		if(int.TryParse(type, out typenum))
		{
			if(typenum > int.Parse("999"))
			{
				lastAction = null;
			}
		}
		
		// Type 101 wraps msg in parentheses before the prefix is added, giving "[action](msg)".
		if(type == "101")
		{
			msg = "(" + msg + ")";
		}
		if(!string.IsNullOrEmpty(lastAction))
		{
			msg = "[" + lastAction + "]" + msg;
		}
		if(type == "103" || type == "102") // append error body if error code is 102, 103
		{
			if (!string.IsNullOrEmpty(lastWWWData))
			{
				msg += lastWWWData;
			}
		}
		
		if(type == "101")
		{
			if(!string.IsNullOrEmpty(JsonFx.Json.JsonReader.LastError))
			{// JSON parser error
				msg += JsonFx.Json.JsonReader.LastError;
			}
			// An Illegal JSON message also gets the raw response body appended.
			if(msg.Contains("Illegal JSON"))
			{// JSON parser error
				msg += lastWWWData;
			}
		}
		
		// Cuts the message to 5120 characters and tags it, so the text sent is at most 5129
		// characters long.
		if(msg.Length>5120)
		{//TOO LONG!
			msg = msg.Substring(0, 5120);
			msg+= "[TOOLONG]";
		}
		
		// This runs after truncation, so the text must fall within the kept part to turn the type
		// into 106, which the fatal-message lookup below then uses.
		if(msg.Contains("Unterminated JSON"))
		{
			type = "106";
		}

		var dic = new Dictionary<string, string> ();
		dic.Add("action", "GameService.clientError");
		dic.Add("msg", msg);
		dic.Add("type", type);
		dic.Add("ignoreRetry", "true");
		dic.Add("reportErrorToServer", "false");
		dic.Add("version", Versions.game_version);

		if (ApplicationProxy.GAME_SERVICE_POST)
			DServerConnection.instance.Post<ErrorVO> ("api/game/clienterror.php", dic, _errorReport_complteHandler);
		else
			DServerConnection.instance.Post<ErrorVO> ("gateway.php", dic, _errorReport_complteHandler);

		if(bNeedRestart)
		{
			// The localized fatal text is looked up by type, with type itself as the fallback; a
			// result starting with @ switches to the default fatal text.
			string typemsg = DataStr.getString("error.fatal." + type, type);
			if(typemsg.StartsWith("@"))
			{
				typemsg = DataStr.getString("error.fatal.default", type);
			}
			ApplicationFacade.Instance.SendNotification("restart_game", typemsg);
		}
		
	}
	
	protected static void _errorReport_complteHandler (ErrorVO vo)
	{
		
	}
	
	// WARNING
	public static void ReportClientWarning(WarningVO[] warnings)
	{
		var dic = new Dictionary<string, string> ();
		dic.Add("action", "WarningConfirmService.confirmWarning");
		dic.Add("warnings", JsonFx.Json.JsonWriter.Serialize (warnings));

		DServerConnection.instance.Post<BaseVO> ("api/warningconfirm/confirmwarning.php", dic, null);
	}

	private void UpdateItemChanged(BaseVO _vo)
	{
		if(_vo == null)
			return;

		// The BaseVO items_changed list wins; only when it is null or empty is the
		// ItemChangedBaseVO cast tried.
		if( _vo.items_changed != null && _vo.items_changed.Length > 0)
		{
			UpdateItems(_vo.items_changed);
			return;
		}

		if( _vo is ItemChangedBaseVO )
		{
			UpdateItems((_vo as ItemChangedBaseVO).items_changed);
		}
	}

	private void UpdateItems(ItemVO[] items)
	{
		ItemProxy proxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
		proxy.UpdateItemChangedList(items);
	}
}
