using System;
using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

/**
 * The scene's root: it holds the panels, the camera and the screen-wide widgets, and on start sets the facade going.
 */
public class MainContainer : MonoBehaviour
{
	public static MainContainer _instance;

	/** The server's address, from the player's setting "serverUrl" (see ApplicationVO.serverDict). */
	public const string SERVER_SETTING = "serverUrl";

	public UIPanel RootPanel;
	public Camera mCamera;
	public Camera rootCamera;
	public UITexture background;
	public GameObject screenMask;
	public GameObject touchMask;
	public GameObject connecting;
	public GameObject apBp;
	public UILabel loadPercentLabel;
	public UILabel hintLabel;

	public IActionHandler actionHandler;

	public static bool ignoreConnecting;
	public static string lastBGPath;
	public static Texture2D screenCapture;

	static int connectingCount;
	static HashSet<object> maskOwners = new HashSet<object>();

	void Awake()
	{
		_instance = this;
		DServerConnection.container = this;
		string server = PlayerPrefs.GetString(SERVER_SETTING, string.Empty);
		if (!string.IsNullOrEmpty(server))
		{
			ApplicationVO.serverDict[ApplicationVO.serverSelected] = server;
		}
	}

	void Start()
	{
		ApplicationFacade.Instance.Startup(this);
	}

	void onSecondTick()
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("ac_second_tick", null, this);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("ac_pause", pause, this);
		}
	}

	void OnApplicationQuit()
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("ac_quit_op", null, this);
		}
	}

	public void initPanel(MonoBehaviour panel, string name, bool active)
	{
		panel.transform.parent = RootPanel.transform;
		panel.name = name;
		panel.gameObject.SetActive(active);
	}

	public void setLoadPercent(int percent)
	{
		loadPercentLabel.text = Mathf.Min(percent, 100) + "%";
	}

	public void ShowHintMsg(ServerTipMsg msg)
	{
		hintLabel.text = msg.param == null ? DataStr.getString(msg.msg) : DataStr.getString(msg.msg, msg.param);
	}

	/** The terms of service: once the player agrees, the loading goes on. */
	public void ShowToSView()
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("tos.content"), DataStr.getString("tos.title"), ConfirmationVO.BUTTON_OK,
			yes => ApplicationFacade.Instance.SendNotification("PRE_GDS_STRING_OK"));
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}

	/** Asks whether the player's data moves to the world tarWorldId. */
	public void ShowServerMigration(int tarWorldId, ConfirmationVO.ConfirmCallback callback)
	{
		ShowMigration(tarWorldId, ConfirmationVO.BUTTON_OK_CANCEL, callback);
	}

	/** Tells that the player's data must move to the world tarWorldId. */
	public void ShowForceServerMigration(int tarWorldId, ConfirmationVO.ConfirmCallback callback = null)
	{
		ShowMigration(tarWorldId, ConfirmationVO.BUTTON_OK, callback);
	}

	void ShowMigration(int tarWorldId, int buttons, ConfirmationVO.ConfirmCallback callback)
	{
		string world = DataStr.getString("world.name." + tarWorldId);
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("datamigration.window.01", world), string.Empty, buttons, callback);
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}

	/** Shows the connecting sign while requests wait; false when the requests are to be dropped. */
	public static bool ShowConnecting(bool show = true, ConfirmationVO.ConfirmCallback retry = null, IDictionary<string, string> dic = null)
	{
		connectingCount = Mathf.Max(0, connectingCount + (show ? 1 : -1));
		if (_instance != null)
		{
			_instance.connecting.SetActive(connectingCount > 0 && !ignoreConnecting);
		}
		return DServerConnection.connectionEnabled;
	}

	public static void ShowScreenMask(bool show, bool a = false, bool b = false, object c = null, object d = null, float alpha = 0.6f)
	{
		ShowScreeMaskWhitCounter(_instance, show, a, 0f, alpha);
	}

	/** The mask stays while any owner still asks for it. */
	public static void ShowScreeMaskWhitCounter(object owner, bool show, bool a, float delay, float alpha, object e = null)
	{
		if (show)
		{
			maskOwners.Add(owner);
		}
		else
		{
			maskOwners.Remove(owner);
		}
		if (_instance != null)
		{
			_instance.screenMask.SetActive(maskOwners.Count > 0);
		}
	}

	public static void DisableTouch(bool disable)
	{
		if (_instance != null)
		{
			_instance.touchMask.SetActive(disable);
			if (_instance.actionHandler != null)
			{
				_instance.actionHandler.handleAction("ac_touch_enabled", disable, _instance);
			}
		}
	}

	public static void DisableTouchForAWhile(float seconds)
	{
		DisableTouch(true);
		_instance.CancelInvoke("EnableTouch");
		_instance.Invoke("EnableTouch", seconds);
	}

	void EnableTouch()
	{
		DisableTouch(false);
	}

	public static void SetBackground(string path)
	{
		lastBGPath = path;
		_instance.background.mainTexture = path == null ? null : Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}

	public static void SetOTABackground(string name, bool show)
	{
		lastBGPath = name;
		_instance.background.gameObject.SetActive(show);
	}

	public static void ActiveApBp(bool active)
	{
		_instance.apBp.SetActive(active);
	}

	public static void AddLog(string log)
	{
		Debug.Log(log);
	}

	public static class BuildTargetPlatform
	{
		public static string GetStreamingPath()
		{
			return Application.streamingAssetsPath + "/";
		}
	}
}
