/*
 * Panel that shows what a clean-up returns and lets the player run it or close it. SetContent
 * wires the buttons and fills the shard text, the torches and the clean-up button state from the
 * passed data. The clean-up button calls the equipment proxy directly, whereas closing goes
 * through mActionHandler.
 */
using UnityEngine;
using PrivetorLab.Core;

public class EquipmentCleanUpView : MonoBehaviour
{
    public const string ACTION_CLOSE = "close";

    public GameObject mCloseBtn;
    public GameObject mCleanUpBtn;

    public UILabel mShardReturnTxt;
    public EquipmentTorches mEquipmentTorches;

    public IActionHandler mActionHandler = null;


    public void SetContent(EquipmentCleanUpData vo)
    {
        // Handlers are assigned with = rather than +=, so calling SetContent again replaces them
        // instead of stacking them.
        UIEventListener.Get(mCloseBtn).onClick = OnClickCloseBtn;
        UIEventListener.Get(mCleanUpBtn).onClick = OnClickCleanUpBtn;

        mShardReturnTxt.text = DataStr.getString("eq.clear.shardsReturn", vo.vo.RawMaterialA);
        mEquipmentTorches.SetTorches(vo.vo.torch);

        UIImageButton cleanUpBtn = mCleanUpBtn.GetComponent<UIImageButton>();
        cleanUpBtn.isEnabled = vo.mEnable;
    }

    private void OnClickCloseBtn(GameObject sender)
    {
        Close();
    }

    private void OnClickCleanUpBtn(GameObject sender)
    {
        EquipmentProxy proxy = ApplicationFacade.Instance.RetrieveProxy(EquipmentProxy.NAME) as EquipmentProxy;
        proxy.RequestCleanUp();
    }

    void OnEnable()
    {
        // While the panel is enabled, the escape manager can call Close by name; OnDisable removes
        // that entry again.
        EscapeResponseManager.RegisterResponse(gameObject, "Close", 1);
    }

    void OnDisable()
    {
        EscapeResponseManager.UnRegisterResponse(gameObject);
    }

    void Close()
    {
        if (mActionHandler != null)
        {
            mActionHandler.handleAction(EquipmentCleanUpView.ACTION_CLOSE, null, gameObject);
        }
    }
}
