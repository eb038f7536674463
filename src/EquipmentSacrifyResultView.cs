/*
 * Shared popup comparing old and new sacrify values. Only the first Show loads the prefab under
 * the root panel; later calls reactivate the same instance, store the new action and refill it.
 * Pressing OK hides the popup before the stored action runs, so the action can show it again.
 */
using UnityEngine;
using System;

public class EquipmentSacrifyResultView : MonoBehaviour {
    public EquipmentSacrifyAttriChanged mSacrifyChanged;
	public GameObject mOkBtn;
	private static EquipmentSacrifyResultView _instance;
	public Action mOkAction;
    public EquipmentSacrifyResultView(){}

	private void SetContent(EquipmentSacrifyData vo,EquipmentSacrifyData nextvo){
        mSacrifyChanged.SetContent(vo,nextvo);
				UIEventListener.Get(mOkBtn).onClick = OnClickOkBtn;
	}
		
		private void OnClickOkBtn(GameObject sender){
			Close();
			if(mOkAction != null){
				mOkAction();
			}
		}


	public static void Show(EquipmentSacrifyData vo,EquipmentSacrifyData nextvo,Action action){
				if(_instance == null){
					UnityEngine.Object actionPool = UnityEngine.Resources.Load("Prefabs/Equipment/EquipmentSacrifyResultView");
					GameObject go = (GameObject)GameObject.Instantiate(actionPool);
					go.transform.parent = MainContainer._instance.RootPanel.transform;
					go.transform.localScale = Vector3.one;
					// z of -350 places the popup in front of the root panel's other content.
					go.transform.localPosition = new Vector3(0,0,-350);
					_instance = go.GetComponent<EquipmentSacrifyResultView>();
            }
            
				_instance.gameObject.SetActive (true);
				_instance.mOkAction = action;
        _instance.SetContent(vo,nextvo);
    }
	private void Close(){
        gameObject.SetActive(false);
	}

	void OnEnable()
	{
			// While visible, the back button calls Close with priority 1.
			EscapeResponseManager.RegisterResponse(gameObject, "Close", 1);
	}
	
	void OnDisable()
	{
			EscapeResponseManager.UnRegisterResponse(gameObject);
	}
}
