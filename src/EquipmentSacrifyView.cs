/*
 * Sacrify panel. SetContent fills the value comparison, lights torches up to the current torch
 * level, and enables the sacrify button from vo.mEnable. The sacrify button calls
 * EquipmentProxy.RequestSacrify. The close button and the back button both send the close
 * notification with false, which the mediator uses as its go-home flag.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;

public class EquipmentSacrifyView : MonoBehaviour {
    public GameObject mSacrifyBtn;
    public GameObject mCloseBtn;
    public GameObject mBg;
    public  EquipmentTorches mEquipmentTorches;

    public EquipmentSacrifyAttriChanged mSacrifyChanged;
    public EquipmentSacrifyView(){}
    // Use this for initialization
    void Start () {
        // Button handlers are bound in Start, so they exist from the first frame the panel is
        // active.
        UIEventListener.Get(mSacrifyBtn).onClick = OnClickSacrifyBtn;
				UIEventListener.Get(mCloseBtn).onClick = OnClickBg;
    }

	public void SetContent(EquipmentSacrifyData vo,EquipmentSacrifyData nextvo){
        mSacrifyChanged.SetContent(vo,nextvo);
		mEquipmentTorches.SetTorches(vo.vo.torch);
        mSacrifyBtn.GetComponent<UIImageButton>().isEnabled = vo.mEnable;
    }

    private void OnClickSacrifyBtn(GameObject sender) {
        EquipmentProxy proxy = (EquipmentProxy)ApplicationFacade.Instance.RetrieveProxy("EquipmentProxy") as EquipmentProxy;
        proxy.RequestSacrify();
    }


    private void OnClickCleanupBtn(GameObject sender)
    {
        EquipmentProxy proxy = (EquipmentProxy)ApplicationFacade.Instance.RetrieveProxy("EquipmentProxy") as EquipmentProxy;
        proxy.RequestCleanUp();
    }

	private void OnClickBg(GameObject sender){
		ApplicationFacade.Instance.SendNotification("module_equipment_sacrify_close",false);
	}

    private bool IsEanbleSacrify()
    {
        return true;
    }

    private bool IsEnableCleanUp()
    {
        return true;
    }

	void OnEnable()
	{
		// While active, the back button calls Close with priority 0.
		EscapeResponseManager.RegisterResponse(gameObject, "Close", 0);
	}
	
	private void Close() {
		ApplicationFacade.Instance.SendNotification("module_equipment_sacrify_close",false);
	}
	
	void OnDisable()
	{
		EscapeResponseManager.UnRegisterResponse(gameObject);
	}
}
