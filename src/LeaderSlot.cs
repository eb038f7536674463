/*
 * Holds one DeckItemVO for the leader position. Whether data is set decides which of the lock,
 * hint and card visuals are shown. The slot listens for clicks through a UIClicker, and a double
 * click broadcasts showCardBrowser with the current data.
 */
using PrideRo;
using UnityEngine;


/// <summary>
/// 作合成时承载出戏的部分
/// </summary>
public class LeaderSlot : MonoBehaviour
{

    public GameObject go_lock;
    public GameObject go_shine;
    public Card leaderCard;
    public DeckItemVO data;
    public GameObject go_tip;	// 没有放置卡牌时的提示

    public UIClicker clicker;
    void Start()
    {
        // Handlers are attached in Start, so clicker has to be assigned before the slot starts.
        clicker.singleClickHandler += OnSingleClick;
        clicker.doubleClickHandler += OnDbClick;
    }

    public bool IsEmpty()
    {
        return data == null;
    }

    public void Clear()
    {
        SetContent(null);
    }

    public void SetContent(DeckItemVO vo)
    {
        data = vo;
        // A null vo clears data, hides the lock and card, and shows the hint.
        if (vo == null)
        {
            go_lock.SetActive(false);
            go_tip.SetActive(true);
            leaderCard.SetActive(false);
            return;
        }
        go_lock.SetActive(true);
        go_tip.SetActive(false);
        leaderCard.SetActive(true);

        // The card image is chosen by the data's imgID, and the rest of the data is passed to
        // SetDecroator.
        leaderCard.CardId = data.imgID.ToString();
        leaderCard.SetDecroator(data);
    }

    public void OnSingleClick(object sender, SimpleEventArgs args)
    {

        MergePanelView view = NGUITools.FindInParents<MergePanelView>(this.gameObject);
        if (view != null)
        {
        }
    }

    public void OnDbClick(object sender, SimpleEventArgs args)
    {
        // data is sent as is, even when the slot is empty.
        ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
    }

    public void SetActive(bool bActive)
    {
        // Only the shine is toggled, and it is optional.
        if (go_shine != null)
        {
            go_shine.SetActive(bActive);
        }
    }
}
