/*
 * Shows a ranking for a special item, with a header that changes height, up to 120 rows, the
 * player's own row and a countdown. Awake creates every row up front and subscribes OnBeat to the
 * timer. setList fills the header first, because its height decides where the rows go, then fills
 * the rows, the own row and the countdown. OnRewardsClick hides this dialog and asks the parent
 * BigArenaView to show rewards from the data stored by setList.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRo;


public class DummyRankingDialog : MonoBehaviour
{
    public const string AC_SHOW_DUMMY_REWARDS = "ac_show_dummy_rewards";

	public GameObject go_list;
	
	public UIDraggablePanel dragPanel;

    public DummyRankingItem itemPrefab;

    public GameObject go_myself;
    private DummyRankingItem myself;

    public UILabel lb_title;
    public UILabel lb_day;
    public UILabel lb_downcount;
    public UILabel lb_desc;

    public UISprite sp_bg;

    public DownCounting go_timer;

    public GameObject go_header;
	
	private List<DummyRankingItem> itemList = new List<DummyRankingItem> ();
	
	/// <summary>
	/// Caps the number of rows. Entries past this count are never shown.
	/// </summary>
	private int nMax = 120;

    /// <summary>
    /// Set by setList and read by OnRewardsClick. It is null until setList has run.
    /// </summary>
    public ArenaRankingListVO data;


    void Awake()
    {
        myself = Instantiate(itemPrefab) as DummyRankingItem;
        myself.transform.parent = go_myself.transform;
        myself.transform.localPosition = new Vector3(5f, 0f, -1f);
        myself.transform.localScale = Vector3.one;
        myself.btn_view.gameObject.SetActive(false);
		
        // Rows start at the origin; setList places them because the header height can change.
        for (int i = 0; i < nMax; i++)
        {
            var e = Instantiate(itemPrefab) as DummyRankingItem;
            e.transform.parent = go_list.transform;
            e.transform.localScale = Vector3.one;
            e.transform.localPosition = Vector3.zero;
            itemList.Add(e);
        }


        // Subscribed once here, so every timer update repaints the countdown labels.
        go_timer.updateHandler += OnBeat;
    }

    void OnEnable()
    {
		// The screen mask shows while the dialog is active and is turned off again in OnDisable.
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
    }

    void OnDisable()
    {
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
    }

    /// <summary>
    /// The localized keys are built from itemId. Height is max(150, header bounds + 50): bounds of
    /// 80 give 150, and bounds of 140 give 190. The return value of height + 5 is where the first
    /// row starts.
    /// </summary>
    public float SetHeader(int itemId)
    {
        Utils.SetLabel(lb_title, DataStr.getString("dummyitem.ladder." + itemId));
        Utils.SetLabel(lb_desc, DataStr.getString("dummyitem.desc." + itemId));
        
        var vec = NGUIMath.CalculateRelativeWidgetBounds(go_header.transform);

        float size = vec.size.y + 50f;
        float height = Mathf.Max(150f, size);

        var scale = sp_bg.transform.localScale;
        sp_bg.transform.localScale = new Vector3(scale.x, height, 1f);

        return height + 5f;
    }

    public void SetDowncount(int downCount)
    {
        // Integer division gives whole days, and the remainder is today's seconds. For example,
        // 100000 seconds gives 1 day and 13600 seconds.
        string day = (downCount / (3600 * 24)) + DataStr.getString("arena.listitem.downcount.day");

        int todayleft = downCount % (3600 * 24);

        Utils.SetLabel(lb_downcount, Utils.ts2HMS(todayleft));
        Utils.SetLabel(lb_day, day);
    }

		public void setList (ArenaRankingListVO avo)
		{

		data = avo;
		gameObject.SetActive (true);

        float hgt = SetHeader(avo.specialItemId);
		var count = avo.result.Count;
		
		int max = Mathf.Min(count, nMax);
		
		for (int i = 0; i < nMax; i++) {
			if (i < max) {
				itemList [i].SetContent (avo.result [i]);
                itemList[i].SetIcon(avo.specialItemId);
                // Rows are 63 units apart below the header. With hgt 155, row 2 sits at y = -155 -
                // 126 = -281.
                itemList[i].transform.localPosition = new Vector3(0f, -hgt - i * 63, -1f);
            }
            // Unused rows are hidden so entries from an earlier, longer list do not stay visible.
            itemList [i].gameObject.SetActive(i < max);
	
		}
		
		myself.SetContent (avo.self);

        myself.SetIcon(avo.specialItemId);
		
		go_timer.timeSecs = avo.specialItemCountdown;

        // Called directly so the labels show the new countdown at once, not on the next timer
        // tick.
        OnBeat(null, null);
		
		dragPanel.ResetPosition ();
		}

	public void onCloseClick ()
	{
		gameObject.SetActive (false);
	}

    public void OnRewardsClick()
    {
        // If no BigArenaView is found among the parents, the dialog stays open and nothing
        // happens.
        var root = NGUITools.FindInParents<BigArenaView>(gameObject);
        if (root != null)
        {
            gameObject.SetActive(false);
            root.ShowDummyReards(data);
        }
    }

    public void OnBeat(object sender, SimpleEventArgs args)
    {
        // Whole days come from integer division: 200000 seconds gives 2.
        string day = (go_timer.timeSecs / 3600 / 24) + DataStr.getString("arena.listitem.downcount.day");
        Utils.SetLabel(lb_downcount, go_timer.GetFormatTimer());
        Utils.SetLabel(lb_day, day);
    }
}
