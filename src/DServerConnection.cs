/*
 * Sends game requests to an HTTP API and routes the parsed replies back to callers through one
 * lazily created shared connection. The Get, Put, Post and Delete overloads all lead into
 * SendRequest, which adds common parameters to the dictionary. It then either answers from
 * preloaded FTE data or builds a query string or form and hands it to request. request adds a
 * timeSeq field to forms and starts WaitForRequest on the static container, which fetches the
 * reply, offers retries and passes non-empty text to SuccessReceiveData. There the reply is
 * parsed, connectSuccessCallBack decides between the complete and error callbacks, and
 * DelayCompleteCallBack waits for uncached image bundles before doCallBack runs the caller's
 * callback.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;
using PureMVC.Interfaces;

public class DServerConnection
{
	/// <summary>
	/// Its return value decides where a parsed reply goes: true sends it on to the caller's
	/// complete callback, false to the caller's error callback. The real-server path and the FTE
	/// path both call it without a null check, so it must be assigned before any reply arrives.
	/// </summary>
	public delegate bool ConnectSuccessCallback(System.Object vo);
	public ConnectSuccessCallback	connectSuccessCallBack;
	public delegate void ConnectErrorCallback();
	public ConnectErrorCallback		connectErrorCallBack;
	public delegate void ApiErrorCallback(ErrorVO vo);
	public ApiErrorCallback			 apiErrorCallBack;
	public delegate void ClientException(Exception e, string type);
	public ClientException			  clientException;
	/// <summary>
	/// Every coroutine in this class is started on this MonoBehaviour, so it must be assigned
	/// before the first real request or reply.
	/// </summary>
	public static MonoBehaviour		 container;
	
	public DServerConnection()
	{
		// force compiler to compile those converters
		new Int32Converter();
		new Int64Converter();
		new StringConverter();
		new DecimalConverter();
		new Int16Converter();
	}

	private static DServerConnection _instance;
	/// <summary>
	/// Created on first access with no locking, so creation assumes calls come from one thread,
	/// such as Unity's main thread.
	/// </summary>
	public static DServerConnection instance
	{
		get{
			if (null == _instance)
			{
				_instance = new DServerConnection();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Sent as reqNo. It goes up by one for each request that has no reqNo of its own, and it is
	/// overwritten by any nonzero requsettime in a reply. Example: a reply with requsettime 40
	/// makes the next request send 41.
	/// </summary>
	public double requestNo = 0;

	public static bool bIsConnecting = false;
	
	/// <summary>
	/// When true, SendRequest answers from fteServerData_step first and then from fteServerData,
	/// each keyed by faction id and then by action. It only uses the network for requests that
	/// carry ignoreFakeServer=true.
	/// </summary>
	public static bool enableFTEServer = false;
	public static Dictionary<string, Dictionary<string, object>> fteServerData = null;
	public static Dictionary<string, Dictionary<string, object>> fteServerData_step = null;

	/// <summary>
	/// While false, SendRequest returns at once and no callback of any kind runs.
	/// </summary>
	public static bool connectionEnabled = true;

	public static string lastGdsString = string.Empty;
	public static string lastWWWData = null;

	/// <summary>
	/// The last stamped parameter set, handed to MainContainer.ShowConnecting with each
	/// connecting-state change.
	/// </summary>
	private IDictionary<string, string> mLastDic = null;

	public static string mLastAction = null;

	public void Get<T>(string url, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		SendRequest<T>(url, null, DRequestMethodType.GET, completeCallBack, errorCallBack);
	}

	/// <summary>
	/// Nested dictionaries are flattened by AggregateDic into keys of the form group[key] before
	/// sending.
	/// </summary>
	public void Get<T>(string url, IDictionary<string, IDictionary<string, string>> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		SendRequest<T>(url, AggregateDic(dic), DRequestMethodType.GET, completeCallBack, errorCallBack);
	}

	public void Get<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		SendRequest<T>(url, dic, DRequestMethodType.GET, completeCallBack, errorCallBack);
	}
	
	public void Put<T>(string url, IDictionary<string, IDictionary<string, string>> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		
		SendRequest<T>(url, AggregateDic(dic), DRequestMethodType.PUT, completeCallBack, errorCallBack);
	}
	
	public void Put<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		
		SendRequest<T>(url, dic, DRequestMethodType.PUT, completeCallBack, errorCallBack);
	}

	public void Put<T>(string url, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, null, DRequestMethodType.PUT, completeCallBack, errorCallBack);
	}
	
	public void Post<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		// Only Post passes through DoProdTest, so only POST requests can be redirected by it.
		DoProdTest(ref url, ref dic);
		SendRequest<T>(url, dic, DRequestMethodType.POST, completeCallBack, errorCallBack);
	}

	/**
	 * Peformance Test
	 */ 
	void DoProdTest(ref string url, ref IDictionary<string, string> dic){
		// When both flags are set, url is replaced and code_version is added with Add. dic must
		// therefore be non-null and must not already hold that key.
		if(ApplicationVO.bProdTest && Versions.isDevelop){
			url = "gateway1.php";
			dic.Add ("code_version",ApplicationVO.prod_code_version);
		}
	}
	
	public void Delete<T>(string url, IDictionary<string, IDictionary<string, string>> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		
		SendRequest<T>(url, AggregateDic(dic), DRequestMethodType.DELETE, completeCallBack, errorCallBack);
	}
	
	public void Delete<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		
		SendRequest<T>(url, dic, DRequestMethodType.DELETE, completeCallBack, errorCallBack);
	}
	
	public void Delete<T>(string url, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		
		SendRequest<T>(url, null, DRequestMethodType.DELETE, completeCallBack, errorCallBack);
	}

	public void SendRequestSringToDic<T>(string url, IDictionary<string, IDictionary<string, string>> dic = null, DRequestMethodType method = DRequestMethodType.GET, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, AggregateDic(dic), method, completeCallBack, errorCallBack);
	}
	
	/// <summary>
	/// Each call needs its own dictionary, because keys are added to the caller's object.
	/// fteComplete, uid and loginToken are added with Add and no ContainsKey check, so a dictionary
	/// that already holds them throws ArgumentException. The other keys keep any value the caller
	/// put there.
	/// </summary>
	public void SendRequest<T>(string url, IDictionary<string, string> dic = null, DRequestMethodType method = DRequestMethodType.GET, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null){
		if(!connectionEnabled) {
			return;
		}
		
		if (null == dic)
		{
			dic = new Dictionary<string, string>();
		}
		
		// Read from PlayerPrefs and sent with every request, defaulting to 0 when never stored.
		int fteComplete = PlayerPrefs.GetInt("fteComplete", 0);
		dic.Add("fteComplete", fteComplete.ToString());
		if (!string.IsNullOrEmpty(ApplicationVO.uid))
		{
			dic.Add("uid", ApplicationVO.uid);
		}
		if (!string.IsNullOrEmpty(ApplicationVO.mobileId) && !dic.ContainsKey("mobileId"))
		{
			dic.Add("mobileId", ApplicationVO.mobileId);
		}
		if (!string.IsNullOrEmpty(ApplicationVO.world) && !dic.ContainsKey("world")){
			dic.Add("world", ApplicationVO.world);
		}
		if(!string.IsNullOrEmpty(ApplicationVO.loginToken)){
			dic.Add("loginToken", ApplicationVO.loginToken);
		}
		if (!dic.ContainsKey("gameVersion"))
		{
			dic.Add("gameVersion", ApplicationVO.gameVersion);
		}
		if (!dic.ContainsKey("stringVersion"))
		{
			dic.Add("stringVersion", ApplicationVO.stringVersion);
		}
		if (!dic.ContainsKey("gdsVersion"))
		{
			dic.Add("gdsVersion", ApplicationVO.gdsVersion);
		}
		if (!dic.ContainsKey("platform"))
		{
			// The Windows editor reports 0; every other platform sends the integer value of its
			// RuntimePlatform enum member.
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				dic.Add("platform", "0");
			}
			else
			{
				dic.Add("platform", ((int)Application.platform).ToString());
			}
		}
		if (!dic.ContainsKey("lang"))
		{
			dic.Add("lang", PlayerPrefsProxy.GetAppLanguage());
		}
		if (!dic.ContainsKey("appLang"))
		{
			dic.Add("appLang", PlayerPrefsProxy.GetAppLanguage());
		}
		if (!dic.ContainsKey("sysLang"))
		{
			dic.Add("sysLang", PlayerPrefsProxy.GetSystemLanuage());
		}
		// A reqNo supplied by the caller is kept and does not advance the counter. requestNo is a
		// double, but whole values format without decimals, so 41 is sent as "41".
		if (!dic.ContainsKey("reqNo"))
		{
			requestNo++;
			string reqNoStr = requestNo + "";
			dic.Add("reqNo", reqNoStr);
		}
		
		// Captured before the branch below so that both paths can pass it on for the Lua hook and
		// for the last-action record.
		string action = null;
		if (dic.ContainsKey("action"))
		{
			action = dic["action"];
		}

		mLastDic = dic;


		bool shouldConnectServer = false;
		
		/**
		 *	FTE Server
		 */
		if (enableFTEServer && dic.ContainsKey("action")) 
		{
			// The canned JSON is parsed and both callbacks run synchronously, inside a try whose
			// catch discards every exception. If parsing or either callback throws, the caller
			// receives neither a complete nor an error notification.
			string fteAction = dic ["action"];
			string factionID = FTEProxy.factionID.ToString();
			if(null != fteServerData_step && fteServerData_step.ContainsKey(factionID) && null != fteServerData_step[factionID]
				&& fteServerData_step[factionID].ContainsKey(fteAction))
			{
				try{
					string json = fteServerData_step[factionID][fteAction].ToString();
					T data = default(T);
					data = (T)JsonFx.Json.JsonReader.Deserialize<T>(json);
					// success
					connectSuccessCallBack((System.Object)data);
					completeCallBack(data);
				}catch(Exception){
				}
			}else if(null != fteServerData && fteServerData.ContainsKey(factionID) && null != fteServerData[factionID]
				&& fteServerData[factionID].ContainsKey(fteAction))
			{
				try{
					string json = fteServerData[factionID][fteAction].ToString();
					T data = default(T);
					data = (T)JsonFx.Json.JsonReader.Deserialize<T>(json);
					// success
					connectSuccessCallBack((System.Object)data);
					
					completeCallBack(data);
				}catch(Exception){
				}
			}else if(dic.ContainsKey("ignoreFakeServer") && dic["ignoreFakeServer"].ToLower() == "true"){
				shouldConnectServer = true;
			}
		}
		

		
		/**
		 * Real Server
		 */
		if (!enableFTEServer || shouldConnectServer) {
			// WaitForRequest only tests this value for being above zero, and a retry passes it on
			// unchanged. So 10 turns on the connecting indicator and the retry dialog, and
			// ignoreRetry=true turns them off.
			int tryTime = 10;
			if(dic.ContainsKey("ignoreRetry") && dic["ignoreRetry"].ToLower() == "true"){
				tryTime = 0;
			}
			bool bNeedShowNetErrorNotice = false;
			if(dic.ContainsKey("showErrorNotice") && dic["showErrorNotice"].ToLower() == "true"){
				bNeedShowNetErrorNotice = true;
			} 
			switch (method) {
				case DRequestMethodType.GET:
					// Every entry becomes key=value&, and the trailing & is cut off. Example:
					// {a:1, b:2} gives "a=1&b=2". Values are not URL-escaped. dic always holds
					// fteComplete at this point, so the string is never empty before Substring.
					string queryString = string.Empty;
					foreach (KeyValuePair<string, string> kvp in dic) {
						queryString += kvp.Key + "=" + kvp.Value + "&";
					}
					request<T>(url, null, queryString.Substring(0, queryString.Length - 1), action, completeCallBack, errorCallBack, tryTime,bNeedShowNetErrorNotice);
					break;
				case DRequestMethodType.POST:
					// PUT and DELETE are sent as POST forms with an extra _method field naming the
					// verb; POST itself has no _method field.
					request<T>(url, ConvertDicToForm(dic), null, action, completeCallBack, errorCallBack, tryTime,bNeedShowNetErrorNotice);
					break;
				case DRequestMethodType.PUT:
					request<T>(url, ConvertDicToForm(dic, "PUT"), null, action, completeCallBack, errorCallBack, tryTime,bNeedShowNetErrorNotice);
					break;
				case DRequestMethodType.DELETE:
					request<T>(url, ConvertDicToForm(dic, "DELETE"), null, action, completeCallBack, errorCallBack, tryTime,bNeedShowNetErrorNotice);
					break;
			}
		}
	}
	
	/// <summary>
	/// Flattens one level of nesting. Example: {"user": {"name": "x"}} becomes {"user[name]": "x"}.
	/// A key repeated across groups throws on Add.
	/// </summary>
	IDictionary<string, string> AggregateDic(IDictionary<string, IDictionary<string, string>> dic)
	{
		IDictionary<string, string> dic1 = new Dictionary<string, string>();
		foreach (KeyValuePair<string, IDictionary<string, string>> kvp in dic)
		{
			foreach (KeyValuePair<string, string> kvp1 in kvp.Value)
			{
				dic1.Add(string.Format("{0}[{1}]", kvp.Key, kvp1.Key), kvp1.Value);
			}
		}
		return dic1;
	}
	
	/// <summary>
	/// Null values are sent as empty strings. _method, when given, is added after all data fields.
	/// </summary>
	WWWForm ConvertDicToForm(IDictionary<string, string> dic, string method = null){
		WWWForm form = new WWWForm ();
		foreach (KeyValuePair<string, string> kvp in dic) {
			if(kvp.Key == null) continue;
			string value = kvp.Value;
			if(kvp.Value == null){
				value = string.Empty;
			}
			form.AddField(kvp.Key, value);
		}
		
		if (null != method) {
			form.AddField("_method", method);
		}
		return form;
	}

	void request<T>(string url, WWWForm form, string query_string, string action, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null, int retryTimes = 0, bool bNeedShowNetErrorNotice = false)
	{
		if(null != form)
		{
			// KEncode fills a 32-byte buffer from the form body encoded at this point, including
			// _method. The bytes before the first zero, at most 32, are added back as timeSeq, so
			// this must be the last field added.
			byte[] vkeyArray = new byte[32];
			KEncode.Encode(1, System.Text.Encoding.UTF8.GetString(form.data), "ENCODE_KEY_PLACEHOLDER", vkeyArray);

			int vkeyLength = 0;
			for(int i = 0; i < 32; i++){
				if(vkeyArray[i] == 0) break;
				vkeyLength++;
			}
			form.AddField("timeSeq", System.Text.Encoding.UTF8.GetString(vkeyArray, 0, vkeyLength));
		}

		container.StartCoroutine(WaitForRequest<T>(url, form, query_string, action, completeCallBack, errorCallBack, retryTimes, bNeedShowNetErrorNotice));
	}

	IEnumerator WaitForRequest<T>(string url, WWWForm form, string query_string, string action, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null, int retryTimes = 0, bool bNeedShowNetErrorNotice = false)
	{ 
		string url_with_query_string = url;
		if (query_string != null)
		{
			url_with_query_string = url + "?" + query_string;
		}

		// The retry restarts the whole coroutine with the same arguments and ignores the dialog's
		// ok value. The same form is reused, so its timeSeq is not recomputed.
		ConfirmationVO.ConfirmCallback retryCallback = (ok) => {
			container.StartCoroutine(WaitForRequest<T>(url, form, query_string, action, completeCallBack, errorCallBack, retryTimes,bNeedShowNetErrorNotice));
		};

		// With retries on, the connecting indicator is shown first. If ShowConnecting returns
		// false, the request is dropped without any callback.
		if(retryTimes > 0 && !MainContainer.ShowConnecting(true, retryCallback, mLastDic))
		{
			yield break;
		}

		string response = string.Empty;
		// disablePinning picks Unity's WWW; otherwise SSLRequest is polled once per frame until
		// the connection finishes.
		if(ApplicationVO.disablePinning == true)
		{
			WWW www = new WWW(ApplicationVO.apiServer + url_with_query_string, form == null ? null : form.data);

			yield return www;

			if(retryTimes > 0 && !MainContainer.ShowConnecting(false, retryCallback, mLastDic))
			{
				yield break;
			}

			// A WWW error leaves response empty, which the code below treats as a network failure.
			if(string.IsNullOrEmpty(www.error))
			{
				response = www.text;
			}
			
			if(null != www)
			{
				www.Dispose();
				www = null;
			}
		}
		else
		{
			long connId1 = SSLRequest.StartRequest (ApplicationVO.apiServer + url_with_query_string, form == null ? null : form.data);
			while (!SSLRequest.IsSSLRequestFinished (connId1)) {
				yield return 1;
			}

			if(retryTimes > 0 && !MainContainer.ShowConnecting(false, retryCallback, mLastDic))
			{
				yield break;
			}
	
			response = SSLRequest.GetSSLResponseContent (connId1);
			
			SSLRequest.CloseSSLConnection (connId1);
		}
		
		// On an empty response no error callback runs. A retry dialog appears whenever retries are
		// on, and otherwise only when showErrorNotice=true was sent.
		if(!string.IsNullOrEmpty(response))
		{
			SuccessReceiveData<T>(response, action, completeCallBack, errorCallBack, retryCallback);
		}
		else
		{
			if(retryTimes > 0)
			{
				ConfirmationVO vo = new ConfirmationVO(DataStr.getLocalString("common.network.retry"), "Error", 1
				                                       , retryCallback, false);
				ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			}else
			{
				if(bNeedShowNetErrorNotice)
				{
					ConfirmationVO vo = new ConfirmationVO(DataStr.getLocalString("common.network.retry"), "Error", 1
					                                       , retryCallback, false);
					ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
				}
			}
		}
		}

	/// <summary>
	/// Stores the body and action in the static last-data fields first, so later exception reports
	/// can refer to them. The body is parsed as T, and when T is not a BaseVO it is parsed a second
	/// time as BaseVO to read shared fields such as requsettime. Parse failures and null results
	/// are reported with code 101 and the request ends there.
	/// </summary>
	void SuccessReceiveData<T>(string s, string action, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null, ConfirmationVO.ConfirmCallback retryCallBack = null)
	{
		string body = s;
		
		lastWWWData = body;
		mLastAction = action;
		
		// Lua
		if(LuaCfg.HasLuaCatch(action))
		{
			// The raw reply text goes to Lua before any parsing, for actions that LuaCfg has
			// registered.
			LuaSystem.LuaManager.Instance.CallLua("server_response", s);
		}

		T vo;
		BaseVO _baseVo;
		Func<BaseVO> FuncGetBase;
		try
		{
			vo = JsonFx.Json.JsonReader.Deserialize<T>(body);
			if(!(vo is BaseVO))
			{
				_baseVo = JsonFx.Json.JsonReader.Deserialize<BaseVO>(body);
				FuncGetBase = () =>
				{
					return (BaseVO)_baseVo;
				};
			}
			else
			{
				FuncGetBase = () =>
				{
					return (BaseVO)((object)vo as BaseVO);
				};
			}
		}
		catch(Exception e)
		{
			ServerProxy.ReportClientException(e, "101", true, false);
			return;
		}
		
		if(null == vo)
		{
			ServerProxy.ReportClientException(new Exception("JsonReader.Deserialize() returned null"), "101", true, false);
			return;
		}
		
		try
		{
			// Cache the GDS
			if(vo.GetType() == typeof(UpgradeVO))
			{

				// For upgrade replies the body is parsed again with MiniJSON, and gds.context is
				// stored as JSON text. Missing keys throw into the code-102 handler below.
				Hashtable tmp = (Hashtable)MiniJSON.jsonDecode(body);
				string gdsString = MiniJSON.jsonEncode(((Hashtable)tmp["gds"])["context"]);
				GDSProxy.lastGdsString = gdsString;
			}

			// A nonzero server requsettime resets the request counter, so the next reqNo continues
			// from it.
			if(FuncGetBase().requsettime != 0)
			{
				requestNo = FuncGetBase().requsettime;
			}

			if(connectSuccessCallBack(FuncGetBase()))
			{
				container.StartCoroutine(DelayCompleteCallBack<T>(vo, completeCallBack, body, action, FuncGetBase()));
			}else if(null != errorCallBack)
			{
				// The error callback receives the parsed reply of type T, not an ErrorVO.
				errorCallBack(vo);
			}
		}
		catch (Exception e)
		{
			HDebug.LogError("fatal error, message:" + e.Message);
			ServerProxy.ReportClientException(e, "102", true, true);
		}
	}

	void SubmitGoogleEvent(GoogleEventVO[] events)
	{
		// Null entries in the event array are skipped.
		foreach(GoogleEventVO evVO in events)
		{
			if(evVO != null)
			{
				PrivetorLab.Social.KGoogleService.getInstance().SubmitEvent(evVO.eventId, evVO.count);
			}
		}
	}

	/// <summary>
	/// Collects each image listed in the reply whose bundle is not cached at its OTA version, using
	/// the id and type code passed to GetOTAResVersion. If none is missing, the callback runs at
	/// once. Otherwise the routine waits for any running download, asks for the missing bundles,
	/// waits until that download ends and then runs the callback.
	/// </summary>
	IEnumerator DelayCompleteCallBack<T>(T data, CompleteCallBack<T> completeCallBack, string body = null, string action = null, BaseVO _baseVO = null)
	{
		List<OTABundleVO> missBundles = new List<OTABundleVO>();
		BaseVO vo = (BaseVO)_baseVO;

		// Events
		if(vo.googleEvents != null)
		{
			SubmitGoogleEvent(vo.googleEvents);
		}
		if(vo.fbEventName != null)
		{
			var eventParam = new Hashtable();
			eventParam["uid"] = PlayerInfoProxy.Instance().data.uid;
			// Whenever fbEventName is set, the fixed event name "Gem_Spend" is logged with
			// fbEventValue and the player's uid. The name in fbEventName is not sent.
			FBEventLogger.logEvent("Gem_Spend", vo.fbEventValue, eventParam);
		}

		if(vo.images != null)
		{
			if (vo.images.card != null)
			{
				if(vo.images.card.size0 != null)
				{
					for(int i = 0; i < vo.images.card.size0.Length; i++)
					{
						int cid = vo.images.card.size0[i];
						// size0 ids use the 126x126 card resource and size1 ids use the 195x293
						// one, but both use the same version lookup.
						string url = OTA_UITexture.GetCardResURL(cid.ToString(), Card.CardSizeT.SIZE_126_126);
						int version = GDSProxy.Instance.GetOTAResVersion(cid.ToString(), "0");
						if (!Caching.IsVersionCached(url, version))
						{
							OTABundleVO bundle = new OTABundleVO();
							bundle.url = url;
							bundle.version = version;
							
							missBundles.Add(bundle);
						}
					}
				}
				
				if(vo.images.card.size1 != null)
				{
					for(int i = 0; i < vo.images.card.size1.Length; i++)
					{
						int cid = vo.images.card.size1[i];
						string url = OTA_UITexture.GetCardResURL(cid.ToString(), Card.CardSizeT.SIZE_195_293);
						int version = GDSProxy.Instance.GetOTAResVersion(cid.ToString(), "0");
						if (!Caching.IsVersionCached(url, version))
						{
							OTABundleVO bundle = new OTABundleVO();
							bundle.url = url;
							bundle.version = version;
							
							missBundles.Add(bundle);
						}
					}
				}
			}

			if (vo.images.boss != null && vo.images.boss.size3 != null)
			{
				for(int i = 0; i < vo.images.boss.size3.Length; i++)
				{
					int bid = vo.images.boss.size3[i];
					string url = OTA_UITexture.GetBossResURL(bid.ToString());
					int version = GDSProxy.Instance.GetOTAResVersion(bid.ToString(), "1");
					if (!Caching.IsVersionCached(url, version))
					{
						OTABundleVO bundle = new OTABundleVO();
						bundle.url = url;
						bundle.version = version;
						
						missBundles.Add(bundle);
					}
				}
			}

			if(vo.images.misc != null)
			{
				for(int i = 0; i < vo.images.misc.Length; i++){
					string id = vo.images.misc[i];
					string url = OTA_UITexture.GetMiscResURL(id);
					int version = GDSProxy.Instance.GetOTAResVersion(id, "4");
					if (!Caching.IsVersionCached(url, version))
					{
						OTABundleVO bundle = new OTABundleVO();
						bundle.url = url;
						bundle.version = version;
						
						missBundles.Add(bundle);
					}
				}
			}

			if(vo.images.scene != null)
			{
				for(int i = 0; i < vo.images.scene.Length; i++){
					string id = vo.images.scene[i];
					string url = OTA_UITexture.GetSceneResURL(id);
					int version = GDSProxy.Instance.GetOTAResVersion(id, "5");
					if (!Caching.IsVersionCached(url, version))
					{
						OTABundleVO bundle = new OTABundleVO();
						bundle.url = url;
						bundle.version = version;
						
						missBundles.Add(bundle);
					}
				}
			}

		}
		if(missBundles != null && missBundles.Count == 0)
		{
			// Call back
			doCallBack(completeCallBack, data);
			yield break;
		}

		// Both loops poll once per frame. The first waits for a download that is already running
		// before this batch is requested.
		while(OTADownloadingMediator.IsDownloading)
		{
			yield return null;
		}

		ApplicationFacade.Instance.SendNotification("game_download_ingame_ota_resource", missBundles);

		while(OTADownloadingMediator.IsDownloading)
		{
			yield return null;
		}

		doCallBack<T>(completeCallBack, data, body, action);
	}

	/// <summary>
	/// Exceptions thrown by the caller's callback are caught here, logged and reported with code
	/// 102. When body and action are given, they are stored again as the last data so the report
	/// refers to this reply.
	/// </summary>
	void doCallBack<T>(CompleteCallBack<T> completeCallBack, T data, string body = null, string action = null)
	{
		try
		{
			if ( null != completeCallBack )
			{
				completeCallBack(data);
			}
		}
		catch(Exception ex)
		{
			if(!string.IsNullOrEmpty(body))
			{
				lastWWWData = body;
			}
			
			if(!string.IsNullOrEmpty(action))
			{
				mLastAction = action;
			}
			Debug.LogError("fatal error, message:" + ex.Message);
			ServerProxy.ReportClientException(ex, "102", true, true);
		}
	}
}
