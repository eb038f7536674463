/*
 * A scene singleton with three jobs: a development-only on-screen FPS and memory readout, a
 * coroutine-based SetTimeout, and a driver for a DelayEventSystem polled from FixedUpdate. Awake
 * stores the instance that the static SetTimeout uses, so SetTimeout needs an awake instance. The
 * delay system is created in Start, so the delay-event methods need Start to have run.
 */
using UnityEngine;
using System.Collections;
using PrivetorLab.Core;
using Fenverix.DealyEventSystem;

public class FPSDisplay : MonoBehaviour
{
	/// <summary>
	/// The readout is drawn at (5, 450) in a 100 by 100 pixel area.
	/// </summary>
	private Rect drawRect = new Rect(5, 450, 100, 100);
	float timeA;
	public int fps = 0;
	public int frameCount;
	private string drawStr = string.Empty;
	public GUIStyle textStyle;

	private static FPSDisplay _instance;

	public static FPSDisplay Instance {
		get {
			return _instance;
		}
	}
	private void Awake()
	{
		_instance = this;
	}

	#region interface

	/// <summary>
	/// Read by JumpingNumber to turn durations into frame counts; nothing in this class changes it
	/// from 30.
	/// </summary>
	public static int currentFps = 30;
	#endregion
	void Start ()
	{
		timeA = Time.timeSinceLevelLoad;
		delayEventSystem = new DelayEventSystem();
	}

	public void AddAsynJob(int timeoutMs, TimeoutDelegate exec)
	{
		StartCoroutine(AsynExecJob(timeoutMs, exec));
	}

	private IEnumerator AsynExecJob(int timeoutMs, TimeoutDelegate exec)
	{
		// Milliseconds are converted to seconds. WaitForSeconds uses scaled time, so a time scale
		// of 0 holds the job back.
		yield return new WaitForSeconds(timeoutMs / 1000.0f);
		if (exec != null) {
			exec();
		}
	}

	public delegate void TimeoutDelegate();
	#region Display
	public static bool showFPSInDebug = false;
	void OnGUI()
	{
		if(Versions.isDevelop && showFPSInDebug) {
			GUI.Label(drawRect, drawStr, textStyle);
		}
	}
	
	void updateDate()
	{
		if(Versions.isDevelop && showFPSInDebug) {
			// The memory value is divided by 1024 twice and shown with two decimals.
			string strMemory = ((float)KPlatform.MemoryUsage() / 1024.0f / 1024.0f).ToString("0.00");
			// FPS is taken as the inverse of the smoothed frame time, so 0.02 seconds shows 50.
			drawStr = string.Format("FPS:{0:F0} \nMem:{1}", 1f / Time.smoothDeltaTime, strMemory);
		}
	}

	void Update()
	{
		frameCount++;
		
		// The text is refreshed only every 10th frame.
		if (frameCount % 10 == 0) {
			updateDate();
		}

		if (Time.timeSinceLevelLoad - timeA <= 1)
		{  
			fps++;
		} else {  
			timeA = Time.timeSinceLevelLoad;
		} 
	}
	#endregion

	#region DelayEvent
	int curTime = 0;
	int lastTime = 0;
	public delegate void DelayCallBackDelegate(object sender, SimpleEventArgs args);
	DelayEventSystem delayEventSystem;


	void FixedUpdate()
	{
		if (delayEventSystem != null && !delayEventSystem.IsNullorEmty()) {
			UpdateDelayEventTime();
		}
	}

	void UpdateDelayEventTime()
	{
		// The delay system supplies the current time. Lost time is triggered only when the gap
		// since the previous check reaches MilliSecondCount and CheckMinTime also passes.
		curTime = delayEventSystem.GetCurrentTime(0);
		int deltime = curTime - lastTime;
		lastTime = curTime;
		if (deltime >= delayEventSystem.MilliSecondCount && delayEventSystem.CheckMinTime(curTime)) {
			delayEventSystem.TriggerLostTime(curTime);
		}
	}
	
	private bool SafeAddDelayEvent(int id, int second, DelayCallBackHandler delayCallBack)
	{
		
		if (delayEventSystem.PushChecker(id, second)) {
			if (delayEventSystem == null) {
				delayEventSystem = new DelayEventSystem();
			}
			delayEventSystem.PushCallBack(second, delayCallBack);
			
			return true;
		} else {
			delayEventSystem.UpdateDelayEventTime(id, second, delayCallBack);
			return false;
		}
	}
	
	/// <summary>
	/// A zero or negative delay runs the callback at once and returns false. Otherwise the relative
	/// seconds are turned into a time stamp through GetCurrentTime, and the result is true when a
	/// new event was pushed or false when PushChecker sent it to update an existing id.
	/// </summary>
	public bool SafeAddDelayEventWithOutTimeStamp(int id, int second, DelayCallBackHandler delayCallBack)
	{
		
		if (second <= 0) {
			delayCallBack();
			return false;
		}

		int tempSecond = delayEventSystem.GetCurrentTime(second);
		return SafeAddDelayEvent(id, tempSecond, delayCallBack);
		
	}

	/// <summary>
	/// Uses the instance stored in Awake.
	/// </summary>
	public static void SetTimeout(int timeoutMs, TimeoutDelegate exec)
	{
		_instance.AddAsynJob(timeoutMs, exec);
	}

	public void RemoveDelayEvent(int eventId, DelayCallBackHandler delayCallBack)
	{
		delayEventSystem.RemoveEvent(eventId, delayCallBack);
	}

	#endregion
}
