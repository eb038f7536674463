/*
 * Modal popup for the secret area map that lists item rewards. Every content setter starts from
 * SetDefaultContent, which fills the item slots, blanks the labels, shows the close button and
 * makes confirm just close the popup. Each setter then overrides the texts and the confirm action.
 * Both buttons report back through actionHandler, which SecretAreaMapMediator sets to itself.
 */
using UnityEngine;

using PrivetorLab.Core;

public class SecretAreaMapPopup : MonoBehaviour
{
    public IActionHandler actionHandler;
    public UILabel labelTop;
    public UILabel labelTip;
    public UILabel labelBot;
    public OTA_UITexture[] itemsIcon;
    public UILabel[] itemsLabel;

    public GameObject buttonClose;

    private string actionConfirm;

    private void OnEnable()
    {
        // The screen mask follows the popup's active state, so deactivating the game object is
        // enough to remove it.
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
    }

    private void OnDisable()
    {
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
    }

    public void SetTreasurePreviewContent(System.Collections.Generic.Dictionary<string, int> items)
    {
        SetDefaultContent(items);
        // The preview keeps the default confirm action, so confirming only closes it.
        labelTop.text = DataStr.getString("SecretArea.window.11");
    }

    public void SetTreasureClaimContent(System.Collections.Generic.Dictionary<string, int> items)
    {
        SetDefaultContent(items);
        labelTop.text = DataStr.getString("SecretArea.window.11");
        labelTip.text = DataStr.getString("common.progresssummon.popupdec1");
        labelBot.text = DataStr.getString("common.progresssummon.popupdec2");
        // Confirm asks for a map refresh, and the close button is hidden, so confirming is the
        // only way out.
        actionConfirm = "ac_map_refresh";
        buttonClose.SetActive(false);
    }

    public void SetKickOutContent(System.Collections.Generic.Dictionary<string, int> items)
    {
        SetDefaultContent(items);
        labelTop.text = DataStr.getString("SecretArea.window.07");
        labelTip.text = DataStr.getString("SecretArea.window.05");
        labelBot.text = DataStr.getString("SecretArea.window.09");
        // Kick-out and settlement both confirm with the settlement request; only the kick-out
        // hides the close button.
        actionConfirm = "ac_map_refresh_req";
        buttonClose.SetActive(false);
    }

    public void SetSettlementContent(System.Collections.Generic.Dictionary<string, int> items)
    {
        SetDefaultContent(items);
        labelTop.text = DataStr.getString("SecretArea.window.06");
        labelTip.text = DataStr.getString("SecretArea.window.05");
        labelBot.text = DataStr.getString("SecretArea.window.08");
        actionConfirm = "ac_map_refresh_req";
    }

    private void SetDefaultContent(System.Collections.Generic.Dictionary<string, int> items)
    {
        SetItemsContent(items);
        labelTop.text = string.Empty;
        labelTip.text = string.Empty;
        labelBot.text = string.Empty;
        actionConfirm = "ac_map_prompt_pop";
        buttonClose.SetActive(true);
    }

    private void SetItemsContent(System.Collections.Generic.Dictionary<string, int> items)
    {
        // i counts every entry, including ones whose key is not an integer or that go past the
        // arrays. Such a key still takes a slot and gets its label, while its icon is left as it
        // was.
        int i = 0;
        foreach (System.Collections.Generic.KeyValuePair<string, int> item in items)
        {
            int itemId = 0;
            if (int.TryParse(item.Key, out itemId) && i < itemsIcon.Length)
            {
                itemsIcon[i].gameObject.SetActive(true);
                UISprite useless = null;
                Image_Helper.SetItemTexture(itemId, ref itemsIcon[i], ref useless);
            }
            if (i < itemsLabel.Length)
            {
                itemsLabel[i].gameObject.SetActive(true);
                itemsLabel[i].text = item.Value.ToString();
            }
            i++;
        }
        // Hides leftover slots up to the shorter array. With 3 entries and 5 icons and labels,
        // slots 3 and 4 are hidden.
        for (int j = i; j < itemsIcon.Length && j < itemsLabel.Length; j++)
        {
            itemsIcon[j].gameObject.SetActive(false);
            itemsLabel[j].gameObject.SetActive(false);
        }
    }

    public void OnClickButtonClose()
    {
        actionHandler.handleAction("ac_map_prompt_pop", null, this);
    }

    public void OnClickButtonConfirm()
    {
        actionHandler.handleAction(actionConfirm, null, this);
    }
}
