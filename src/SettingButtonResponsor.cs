using UnityEngine;

public class SettingButtonResponsor : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
	
	}
	
	void OnSettingButtonClick()
	{
        ApplicationFacade.Instance.SendNotification("sideBarClick", "module_setting");
	}
}
