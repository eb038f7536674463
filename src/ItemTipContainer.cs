/*
 * Each time it is enabled, the panel fills itself with the localized name and description and the
 * icon for item id 24. It wires both the close and use buttons to hide it, and turns on the screen
 * mask, which OnDisable turns off again.
 */
using UnityEngine;
using PrideRo;

public class ItemTipContainer : MonoBehaviour {

    public EXT_UITexture icon;
    public UILabel name;
    public UILabel desc;
    public UILabel num;
    public GameObject UseButton;
    public GameObject closeObj;

    void OnEnable()
    {
        UseButton.SetActive(true);
        ItemVO item = new ItemVO();
        item.itemId = 24;

        name.text = DataStr.getString("item.name." + item.itemId);
        desc.text = DataStr.getString("item.desc." + item.itemId);
        // A description that begins with "@_" is replaced by the item name.
        if (desc.text.StartsWith("@_"))
        {
            desc.text = name.text;
        }
       
        icon.setTexturePath(TextureManager.Instance.GetItemPath(item.itemId.ToString()));

        UIEventListener.Get(closeObj).onClick = OnClose;
        // The use button is wired to the same handler as close, so here it only dismisses the
        // panel.
        UIEventListener.Get(UseButton).onClick = OnClose;
        MainContainer.ShowScreenMask(true);
        
    }

    void OnDisable()
    {
        MainContainer.ShowScreenMask(false);
    }

    void OnClose(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
