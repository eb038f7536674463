/*
 * Displays one squad row: its 1-based number, ATK and HP totals and lock state. A tap on the edit
 * button raises clickHandler carrying the squad index.
 */
using System;
using UnityEngine;

public class SquadInfo : MonoBehaviour
{
	public GameObject editBtn;
	public UISprite bg;
	public UISprite squadLock;
	public GameObject leaderBtn;
	public UILabel squadIndex;
	public UILabel totalATK;
	public UILabel totalHP;
	public GameObject topInfo;
	public GameObject leftInfo;
	public UILabel lockTip;
    public GameObject highlight;
	public int nIndex;
    public event EventHandler<SimpleEventArgs> clickHandler;

	void Start()
	{
		PrideRo.Utils.BindButtonClickEvent(editBtn, "OnEditClick", gameObject);
	}

	void OnEnable()
	{
		// The leader button starts hidden each time the row is enabled.
		leaderBtn.SetActive(false);
	}

	public void SetIndex(int n)
	{
		nIndex = n;
        squadIndex.text = (n + 1).ToString();
	} 
     // squadLock 为4– 1根据玩家 等级实时控制   

	public void SetInfo(int atk, int hp, bool locked, int unlockLevel)
	{
		totalATK.text = atk.ToString();
		totalHP.text = hp.ToString();		
		
		lockTip.text = DataStr.getString("deck.locktip", unlockLevel);
		
		squadLock.gameObject.SetActive(locked);
		// The lock tip appears only when the squad is locked and unlockLevel is positive, and the
		// top info appears otherwise. For example, locked at level 20 shows the lock and tip,
		// while locked at -1 shows the lock with top info. The index label hides whenever the
		// squad is locked.
		lockTip.gameObject.SetActive(locked && unlockLevel > 0);
		topInfo.gameObject.SetActive(!locked || unlockLevel <= 0);
        squadIndex.gameObject.SetActive(!locked);

        // Each refresh clears the highlight; SquadList.SetHighlight reapplies it.
        SetHighlight(false);
    } 

    public void SetHighlight(bool isHighlight)
    {
        highlight.SetActive(isHighlight);
    }

	private void OnEditClick()
	{
		if (clickHandler != null)
			clickHandler(this, new SimpleEventArgs(nIndex));
	} 

}
