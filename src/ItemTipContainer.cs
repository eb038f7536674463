using UnityEngine;
using Privetor.BoD.Mc.UI.Custom;
using Privetor.BoD.Mc.Commons.Config;
using Privetor.BoD.Mc.Commons.BMUI.UI.GUI;
using Privetor.BoD.Mc.Commons.BMUI.Brokers;
using Privetor.BoD.Mc.P3.Tutorials.BMUI;
using Privetor.BoD.Mc.BMUI.Brokers.P3.Dialogs.CardBrowser;
using Privetor.BoD.Host.UI.Commons.Data.Services.Rpc;
using PrideRo;
using PrideRo.Dispatch;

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
        if (desc.text.StartsWith("@_"))
        {
            desc.text = name.text;
        }
       
        icon.setTexturePath(TextureManager.Instance.GetItemPath(item.itemId.ToString()));

        Privetor.BoD.Mc.BMUI.Brokers.UIEventListener.Get(closeObj).onClick = OnClose;
        Privetor.BoD.Mc.BMUI.Brokers.UIEventListener.Get(UseButton).onClick = OnClose;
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
