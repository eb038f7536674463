/*
 * Reward popup. setContent rebuilds the grid with one CommonReward per entry, while show and
 * onCloseClick toggle the popup together with the screen mask.
 */
using UnityEngine;

public class CouponReward : MonoBehaviour {
    public  UIGrid grid;
    public  GameObject rewardPrefab;

    void Start () {
    }
	
	void Update () {
	}

    public void setContent(QuestRewardNewVO[] rs)
    {
        // Old items are removed before the null check, so null input leaves an empty grid.
        PrideRo.Utils.clearAllChild(this.grid.transform);
        if (null == rs)
        {
            return;
        }
        GameObject itemPre;
        CommonReward item;
        foreach (QuestRewardNewVO r in rs)
        {
            itemPre = Instantiate(this.rewardPrefab) as GameObject;
            item = itemPre.GetComponent<CommonReward>();
            item.gameObject.transform.parent = this.grid.transform;
            item.gameObject.transform.localScale = Vector3.one;
            item.gameObject.transform.localPosition = new Vector3(0, 0, -10);

            item.SetContent(r);
        }
        // Items are added at the origin; the grid lays them out on its next reposition.
        this.grid.repositionNow = true;

    }

    public void show()
    {
        this.gameObject.SetActive(true);
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6F);
    }

    public void onCloseClick()
    {
        this.gameObject.SetActive(false);
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6F);
    }
}
