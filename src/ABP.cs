using UnityEngine;

/** The AP / BP bars of the chrome (home, guild boss) for the current quest mode, with the time to the next point; also the checks before using an AP / BP potion. */
public class ABP : MonoBehaviour
{
	public UILabel lb_ap;
	public UISlider slider_ap;
	public UILabel lb_apTime;
	public UILabel lb_bp;
	public UISlider slider_bp;
	public UILabel lb_bpTime;

	/// <summary>
	/// Time.realtimeSinceStartup at the last RefreshABP. Update subtracts the seconds since then
	/// from the recover times read at that moment.
	/// </summary>
	private float refreshTime;

	public void SetContent()
	{
		RefreshABP();
	}

	/** Shows the player's current AP / BP again (after they changed). */
	public void RefreshABP()
	{
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		if (info == null)
			return;
		SetBar(lb_ap, slider_ap, info.APFromQuestMode, info.MaxAPFromQuestMode);
		SetBar(lb_bp, slider_bp, info.BPFromQuestMode, info.MaxBPFromQuestMode);
		refreshTime = Time.realtimeSinceStartup;
		// Called at once so the time labels match the new values without waiting a frame.
		Update();
	}

	private static void SetBar(UILabel label, UISlider slider, int cur, int max)
	{
		if (label != null)
			label.text = cur + "/" + max;
		if (slider != null)
			slider.sliderValue = max <= 0 ? 1f : Mathf.Clamp01(cur / (float)max);
	}

	void Update()
	{
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		if (info == null)
			return;
		// Truncated to whole seconds.
		int passed = (int)(Time.realtimeSinceStartup - refreshTime);
		SetTime(lb_apTime, info.APFromQuestMode, info.MaxAPFromQuestMode, info.APRecoverFromQuestMode - passed, info.APRecoverSpeedFromQuestMode);
		SetTime(lb_bpTime, info.BPFromQuestMode, info.MaxBPFromQuestMode, info.BPRecoverFromQuestMode - passed, info.BPRecoverSpeedFromQuestMode);
	}

	/** left: seconds to the next point when RefreshABP ran, minus the time since; the points recover every speed seconds. */
	private static void SetTime(UILabel label, int cur, int max, int left, int speed)
	{
		if (label == null)
			return;
		// The countdown shows only while points are below the max.
		label.gameObject.SetActive(cur < max);
		if (cur >= max)
			return;
		if (left < 0)
			left = speed > 0 ? speed - (-left % speed) : 0;
		label.text = ComputeTimeString(left);
	}

	/** Seconds as hh:mm:ss, or mm:ss under an hour. */
	public static string ComputeTimeString(int t)
	{
		if (t < 0)
			t = 0;
		int h = t / 3600;
		int m = t % 3600 / 60;
		int s = t % 60;
		// e.g. 3725 gives "01:02:05" and 125 gives "02:05".
		return h > 0 ? string.Format("{0:00}:{1:00}:{2:00}", h, m, s) : string.Format("{0:00}:{1:00}", m, s);
	}

	/** Before a BP potion is used: with checkFull, a full BP stops it (showFullTip tells the player); with showUseItemDialog the use-item prompt asks, else callback(true) goes on at once. */
	public static void TryToUseBPItem(bool showUseItemDialog, bool checkFull, ConfirmationVO.ConfirmCallback callback, bool showFullTip, QuestMode mode)
	{
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		bool nightmare = mode == QuestMode.EQM_Nightmare;
		// Nightmare mode checks the NBP fields; other modes check BP.
		TryToUseItem(showUseItemDialog, checkFull && (nightmare ? info.curNBP >= info.maxNBP : info.curBP >= info.maxBP), callback, showFullTip,
			nightmare ? UseItemConfirmationVO.nbpItemID : UseItemConfirmationVO.bpItemID, "chrome.bp.full");
	}

	/** As TryToUseBPItem, for an AP potion. */
	public static void TryToUseAPItem(bool showUseItemDialog, bool checkFull, ConfirmationVO.ConfirmCallback callback, bool showFullTip, QuestMode mode)
	{
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		bool nightmare = mode == QuestMode.EQM_Nightmare;
		TryToUseItem(showUseItemDialog, checkFull && (nightmare ? info.curNAP >= info.maxNAP : info.curAP >= info.maxAP), callback, showFullTip,
			nightmare ? UseItemConfirmationVO.napItemID : UseItemConfirmationVO.apItemID, "chrome.ap.full");
	}

	private static void TryToUseItem(bool showUseItemDialog, bool full, ConfirmationVO.ConfirmCallback callback, bool showFullTip, int itemId, string fullKey)
	{
		// When full, the callback still runs, with false, after the optional tip.
		if (full)
		{
			if (showFullTip)
			{
				// An OK-only dialog.
				ConfirmationVO confirmVO = new ConfirmationVO(DataStr.getString(fullKey), string.Empty, ConfirmationVO.BUTTON_OK, null, false);
				ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_CONFIRMATION, confirmVO);
			}
			if (callback != null)
				callback(false);
			return;
		}
		if (showUseItemDialog)
		{
			// Asks to use one item. The prompt gets the callback.
			UseItemConfirmationVO useVO = new UseItemConfirmationVO(string.Empty, itemId, 1, true, callback, UseItemConfirmationVO.UseItemType.PlayInfoType);
			ApplicationFacade.Instance.SendNotification(ViewNotification.SHOW_USE_ITEM, useVO);
		}
		else if (callback != null)
		{
			callback(true);
		}
	}
}
