/*
 * On click, sends the chrome command notification, then hides and releases ParentView.
 */
using UnityEngine;

public class FTECardRewardIntroViewTrigger : MonoBehaviour {
	public FTECardRewardIntroView ParentView;
	public void OnSingleClick()
	{
		ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_chrome");
		ParentView.Release();
	}
	
     
}
