/*
 * Entrance screen view that shows the lose count as lose_times/can_lose, the owned ticket count
 * and the ticket icon. It reports a click as AC_ENTRANCE_CLICK_BG to the actionHandler set by the
 * mediator.
 */
using UnityEngine;

public class SecretAreaEntranceView : MonoBehaviour
{
    public PrivetorLab.Core.IActionHandler actionHandler;

    [Header("Background")]
    public OTA_UITexture otaBackground;

    [Header("Top")]
    public UILabel labelTip;
    public UILabel labelItemNum;
    public OTA_UITexture otaItemIcon;

    [Header("SubUI")]
    public SecretAreaCostPrompt costPrompt;

    public void SetContent(SecretAreaEntranceVO vo)
    {
        labelTip.text = DataStr.getString("SecretArea.window.02", string.Format("{0}/{1}", vo.lose_times, vo.can_lose));
        labelItemNum.text = vo.have_ticket.ToString();

        // The helper takes a sprite by reference as well. The sprite it fills in is discarded,
        // since only the texture is used.
        UISprite _tmp_item_sprite = null;
        Image_Helper.SetItemTexture(vo.ticket_id, ref otaItemIcon, ref _tmp_item_sprite);
    }

    private void OnEnterClick()
    {
        actionHandler.handleAction(SecretAreaConstants.AC_ENTRANCE_CLICK_BG, null, this);
    }
}
