/*
 * Connects the tutorial step flow to the overlay view through notifications. fte_begin_step stores
 * the step and rebuilds the view unless the step draws its own UI; the pong notifications add
 * highlights, hole masks or direct click hooks; command notifications pass through to FTEProxy.
 * The paths that complete a step end in FinishStep, which resets the view and reports the stored
 * step ID to FTEProxy. The static bIsInFTEScreen is true between a step's begin and end
 * notifications.
 */
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FTEMediator : PureMVC.Patterns.Mediator {
	
	public const string MODULE_NAME = "FTEMediator";
	
	private string currFTEStepID = string.Empty;
	
	FTEStepVO currStepData_ = null;

	/// <summary>
	/// Every click the view forwards goes straight to FinishStep.
	/// </summary>
	public FTEMediator( FTEContextView view ): base(MODULE_NAME, view ) {
		fteContexView.clickHandler = FinishStep;
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public static bool bIsInFTEScreen = false;

	private static Dictionary<string,int> aid;

	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> notificationList = base.ListNotificationInterests();

		notificationList.Add("fte_begin_step");
		notificationList.Add("fte_end_step");
		notificationList.Add("fte_finish_draging");

		notificationList.Add("fte_command_msg");
		notificationList.Add("fte_command_replay_msg");

		notificationList.Add("fte_add_hint_msg");

		notificationList.Add("fte_pong_hint_object");
		notificationList.Add("fte_pong_hint_object_drag");
		notificationList.Add("fte_pong_hint_flash");
		notificationList.Add("fte_pong_hint_object_no_click");
		notificationList.Add("fte_pong_hint_object_no_click_no_border");
		notificationList.Add("fte_pong_hint_no_change_pos");
		notificationList.Add("fte_highlight_MSG_OK_BUTTON");
		notificationList.Add("fte_click_hint_object");
		notificationList.Add("fte_pong_no_hint_object_click");

		notificationList.Add("fte_pong_hole_mask_object");

		notificationList.Add("fte_pong_hint_object_click_finish");

		notificationList.Add("fte_break_current_stage");
		return notificationList;
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		// Reset, then SetLayout, then ShowComponent: SetLayout needs a cleared view and sets the
		// step data that later hint notifications read.
		case "fte_begin_step":
			FTEStepVO stepdata = notification.Body as FTEStepVO;
			currFTEStepID = stepdata.stepID;
			currStepData_ = stepdata;
			bIsInFTEScreen = true;

			if (!stepdata.independentUI) {
				fteContexView.Reset();
				fteContexView.SetLayout(stepdata);
				fteContexView.ShowComponent(true);
			}

			// A card lock step is skipped while card locking is unavailable; triggerEvents must
			// have at least one entry.
			if (!CardBrowserMediator.canToogleLockCard && stepdata.triggerEvents[0] == "fte_command_card_lock") {
				FTEProxy fteProxy = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
				fteProxy.SkipStep(currFTEStepID);
			}
			
			break;

		case "fte_end_step": {
			fteContexView.ShowComponent(false);
			currStepData_ = null;
			bIsInFTEScreen = false;
			} break;

		// Both finish the current step only while one is active; fte_finish_draging also requires
		// a drag step.
		case "fte_click_hint_object":
			if (currStepData_ != null) {
				FinishStep(null);
			}
			break;

		case "fte_finish_draging":
			if (currStepData_ != null && currStepData_.IsDraging) {
				FinishStep(null);
			}
			break;
			
		case "fte_command_msg":
			FTEProxy ftePrx = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
			ftePrx.ProcessFTEMsg(notification.Body as string);
			break;

		case "fte_command_replay_msg":
			FTEProxy ftePrx2 = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
			ftePrx2.ReplayFTEMsg(notification.Body as string);
			break;

		// Arrives from SetLayout's own notification, so the text is shown only after the layout is
		// set.
		case "fte_add_hint_msg":
			string msgString = notification.Body as string;
			fteContexView.SetGuideText(msgString);
			SendNotification("fte_hint_msg_showed");
			break;
			
		// Highlights the view's OK button as clickable, with bChangeZ off.
		case "fte_highlight_MSG_OK_BUTTON":
			fteContexView.AddHighLightObject(fteContexView.OKButton.gameObject, true, true, false);
			break;
			
		// The pong cases differ only in the flags passed to AddHighLightObject; a null or
		// non-GameObject body is ignored.
		case "fte_pong_hint_object":
		{
			GameObject hintObject3 = notification.Body as GameObject;
			if (hintObject3) {
				fteContexView.AddHighLightObject(hintObject3, true);
			}
		} break;

		case "fte_pong_hint_flash":
		{
			GameObject hintObject3 = notification.Body as GameObject;
			if (hintObject3) {
				fteContexView.AddHighLightObject(hintObject3, false, false, true, false, true);
			}
		} break;
			
		case "fte_pong_hint_object_drag":
		{
			GameObject hintObject3 = notification.Body as GameObject;
			if (hintObject3) {
				fteContexView.AddHighLightObject(hintObject3, false, true, true, true);
			}
		} break;

		case "fte_pong_hint_object_no_click":
		{
			GameObject hintObject3 = notification.Body as GameObject;
			if (hintObject3) {
				fteContexView.AddHighLightObject(hintObject3, false);
			}
		} break;

		case "fte_pong_hint_object_no_click_no_border":
		{
			GameObject hintObject3 = notification.Body as GameObject;
			if (hintObject3) {
				fteContexView.AddHighLightObject(hintObject3, false, false);
			}
		} break;

		case "fte_pong_hint_no_change_pos":
		{
			GameObject hintObject3 = notification.Body as GameObject;
			if (hintObject3) {
				fteContexView.AddHighLightObject(hintObject3, true, true, false);
			}
		} break;
			
		// Hooks FinishStep to the object's own clicks and hides the overlay; the body must be a
		// GameObject. FinishStep removes the hook when called with that object.
		case "fte_pong_no_hint_object_click":
		{
			GameObject obj = notification.Body as GameObject;
			UIEventListener l = obj.GetComponent<UIEventListener>();
			if (l == null) l = obj.AddComponent<UIEventListener>();
			l.onClick += FinishStep;

			fteContexView.ShowComponent(false);
		} break;
		
		// Same hook as above, but the overlay stays visible.
		case "fte_pong_hint_object_click_finish":
		{
			GameObject obj = notification.Body as GameObject;
			UIEventListener l = obj.GetComponent<UIEventListener>();
			if (l == null) l = obj.AddComponent<UIEventListener>();
			l.onClick += FinishStep;
		} break;
		
		case "fte_pong_hole_mask_object":
		{
			// The body must be a boxed Vector4, or the unboxing cast throws.
			Vector4 vector4 = (Vector4)notification.Body;
			fteContexView.ShowHoleMask(vector4);
		} break;

		case "fte_break_current_stage":
			FTEProxy ftePrx3 = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
			ftePrx3.BreakCurrentStage();
			break;
		}
	}

	public FTEContextView fteContexView {
		get {
			return ViewComponent as FTEContextView;
		}
	}
	
	/// <summary>
	/// Picks the step by the stored currFTEStepID, not by obj; obj serves only to drop the click
	/// hook added by the two click-hook cases. A null obj, as from fte_click_hint_object, leaves
	/// any such hook attached.
	/// </summary>
	public void FinishStep(GameObject obj)
	{
		fteContexView.Reset();

		FTEProxy fteProxy = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
		fteProxy.FinishStep(currFTEStepID);
		
		if(obj != null && obj.GetComponent<UIEventListener>() != null)
			obj.GetComponent<UIEventListener>().onClick -= FinishStep;
	}
}
