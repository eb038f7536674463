/*
 * A clickable cell in the material grid that holds one DeckItemVO. SetContent shows either the
 * card icon or the empty background. Single clicks on empty cells are ignored, and a double click
 * broadcasts showCardBrowser with the cell's data.
 */
using PrideRo;
using UnityEngine;

public class TrashCard : UIClicker
{

    public UITexture icon;
    public GameObject bgCon;
    public DeckItemVO data;
    void Awake()
    {

    }

    void OnEnable()
    {
    }

    void Start()
    {

    }
    public void SetContent(DeckItemVO vo)
    {
        data = vo;
        // The background shows only for an empty cell, and the icon is either set from imgID or
        // cleared.
        bgCon.SetActive(vo == null);

        if (data != null)
        {
            CardUtils.SetCard_126(icon, data.imgID);
        }
        else
        {
            CardUtils.SetCardNull(icon);
        }
    }

    public override void OnSingleClick()
    {
        // Empty cells ignore single clicks before base handling runs.
        if (data == null)
        {
            return;
        }
        base.OnSingleClick();
        MergePanelView view = NGUITools.FindInParents<MergePanelView>(this.gameObject);
        if (view != null)
        {
        }
    }

    public override void OnDbClick()
    {
        base.OnDbClick();
        // Unlike a single click, a double click sends its notification even when data is null.
        ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
    }

}
