using UnityEngine;

public class ForgetPwdNew : MonoBehaviour {
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens the reset password module on release, not on press.
	/// </summary>
	void OnPress(bool isDown) {
		if(!isDown) {
			ApplicationFacade.Instance.SendNotification ("module_reset_pwd");
		}
	}
}
