/*
 * Confirmation popup. ShowConfirmDialog sets the caller's handler on the continue button, sets the
 * clan avatar and text, shows the dialog, and registers cancel as the escape response. OnEnable
 * wires cancel and the "don't show" toggle, and OnDisable unregisters the escape response.
 * DontShow keeps the toggle's last reported state.
 */
using UnityEngine;

public class MergeConfirmDialog : MonoBehaviour
{
    public UIEventListener ContinueButton;
    public UIEventListener CancelButton;
    public EXT_UITexture ClanAvatar;
    public UILabel ConfirmContent;
    public ToggleButton toggle_dontShow;
    /// <summary>
    /// Set only by the toggle's state changes; it is not reset when the dialog is shown again.
    /// </summary>
    public bool DontShow { get; private set; }
    void OnEnable()
    {
        CancelButton.onClick = OnCancel;
        toggle_dontShow.onStateChange = DontShowBoxHandler;
        toggle_dontShow.SetCheckSprite = false;
    }

    void OnDisable()
    {
        // Pairs with the registration in ShowConfirmDialog, so escape stops pointing at a hidden
        // dialog.
        EscapeResponseManager.UnRegisterResponse(CancelButton.gameObject);
    }
    private void DontShowBoxHandler(bool state)
    {
        DontShow = state;
    }

    void OnCancel(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    // call it from external classes
    public void ShowConfirmDialog(UIEventListener.VoidDelegate confirmHandler, string des, bool needShowToggle = false)
    {
        ContinueButton.onClick = confirmHandler;
        ClanAvatar.setTexturePath("FTE/head_" + PlayerInfoProxy.GetPlayerInfo().clan);
        ConfirmContent.text = des;
        // The dialog is activated before the escape response is registered, so OnEnable has
        // already wired the buttons.
        this.gameObject.SetActive(true);
        EscapeResponseManager.RegisterResponse(CancelButton.gameObject, "OnClick", 1);
        toggle_dontShow.gameObject.SetActive(needShowToggle);
    }
    /// <summary>
    /// Returns false when no toggle is assigned, and otherwise the last state the toggle reported.
    /// </summary>
    public bool IsDiableShow()
    {
        if (toggle_dontShow == null)
        {
            return false;
        }
        return DontShow;
    }
}
