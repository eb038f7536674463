/*
 * Password-reset dialog view whose close and confirm clicks go to the assigned action handler,
 * with confirm carrying the typed email.
 */
using UnityEngine;

public class ResetPwdView : MonoBehaviour {
	public PrivetorLab.Core.IActionHandler actionHandler;
	public UIInput inputEmail;
	public UIImageButton buttonConfirm;
	public UILabel labelTip;
	
	void Update ()
	{
		// Rechecks only on every fifth frame (frame counts 5, 10, 15...), enabling confirm once
		// the email field is not empty.
		if (Time.frameCount%5>0){
			return;
		}
		buttonConfirm.isEnabled = inputEmail.text.Length>0;
	}
	
	public void SetContent(){
		inputEmail.text = string.Empty;
		buttonConfirm.isEnabled = false;
		labelTip.text = string.Empty;
	}

	public void OnSelectInput(){
		labelTip.text = string.Empty;
	}
	
	public void OnClickClose(){
		actionHandler.handleAction("ac_close",null,this);
	}
	
	public void OnClickConfirm(){
		actionHandler.handleAction("ac_confirm",inputEmail.text,this);
	}
}
