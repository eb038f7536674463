/*
 * Shows a tournament history list split into tabs. Awake builds a fixed pool of nMax rows, ShowDlg
 * stores a TournamentHistoryVO and shows type 1, and each tab handler redraws the pool from the
 * entries of its type. Picking a row hides the dialog and asks TournamentProxy for that arena's
 * global ranking. While enabled it hides chat and shows the screen mask, and it restores both on
 * disable.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

public class TournamentHistory : MonoBehaviour {
    public IActionHandler actionHandler;
    public GameObject go_list;
    public UIDraggablePanel dragPanel;
    public TournamentHistoryItem itemPrefab;
    public int nMax = 100;
    private List<TournamentHistoryItem> itemList = new List<TournamentHistoryItem>();
    public TournamentHistoryVO tvo;
    /// <summary>
    /// The row pool is created once. Rows stack downward 63 units apart, so row 3 sits at y -189;
    /// every odd-indexed row gets a transparent background to stripe the list, and all rows start
    /// hidden. nMax must be set before Awake, because later changes don't resize the pool.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < nMax; i++)
        {
            TournamentHistoryItem item = Instantiate(itemPrefab) as TournamentHistoryItem;
            item.actionHander = actionHandler;
            item.transform.parent = go_list.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(0, (-i * 63), -1f);
            itemList.Add(item);
            if ((i + 1) % 2 == 0)
            {
                item.bg.alpha = 0f;
            }
            item.gameObject.SetActive(false);
        }
    }

	void Start () {
	
	}

    private void OnEnable ()
    {
        ApplicationFacade.Instance.SendNotification ("show_chat", false);
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
    }

    private void OnDisable ()
    {
        ApplicationFacade.Instance.SendNotification ("show_chat", true);
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}
	
	public void setList()
    {
        UITabList.MarkAsSelected (this.transform, 0);
    }

    public void onCloseClick()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// The tab name "solo" maps to index 0 and any other name to index 1; bEnabled false disables
    /// that tab.
    /// </summary>
    public void EnableTab(string name, bool bEnabled = true)
    {
        int type = name.Equals("solo") ? 0 : 1;
        UITabList.DisableTab(this.transform, type, !bEnabled);
    }
    /// <summary>
    /// Must run before any tab handler, because ShowListByType reads tvo without a null check.
    /// </summary>
    public void ShowDlg(TournamentHistoryVO vo)
    {
        tvo = vo;
        ShowListByType(1);
    }

    public void OnViewTournament(TournamentHistoryItem item)
    {
        this.gameObject.SetActive(false);
        TArenaItem td = item.data;
        TournamentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("TournamentProxy") as TournamentProxy;
        proxy.getGlobalArenaRankList(td.arenaid.ToString());
    }
    public void OnSelectTab1()
    {
        OnSelectTab(1);
    }
    public void OnSelectTab2()
    {
        OnSelectTab(2);
    }
    public void OnSelectTab3()
    {
        OnSelectTab(3);
    }
    public void OnSelectTab4()
    {
        OnSelectTab(4);
    }
    private void OnSelectTab(int _type)
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        ShowListByType(_type);
    }

    /// <summary>
    /// Types outside 1 to 4 are ignored, and the tab index is the type minus one. At most nMax
    /// entries are shown, and rows past the count are hidden, e.g. 5 entries leave rows 0 to 4
    /// visible. The drag panel's position is then reset.
    /// </summary>
    private void ShowListByType(int _type)
    {
        if (_type < 1 || _type > 4)
        {
            return;
        }
        UITabList.MarkAsSelected (this.transform, _type-1);
        List<TArenaItem> tList = tvo.GetArenaByType(_type);
        int count = Mathf.Min(tList.Count, nMax);
        for (int i = 0; i < nMax; i++)
        {
            if (i < count && tList[i] != null)
            {
                itemList[i].SetContent(tList[i]);
            }
            itemList[i].gameObject.SetActive(i < count);
        }
        dragPanel.resetPosition = true;
    }
}
