/*
 * Lays out three SquadInfo rows and fills them either from DeckProxy or from a 3v3 tournament
 * party. Each row's edit click is forwarded through editHandler with the row's index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SquadList : MonoBehaviour
{
	public SquadInfo template;
	public int space = 175;
	public event EventHandler<SimpleEventArgs> editHandler;
	private List<SquadInfo> mList = new List<SquadInfo>();

	void Awake()
	{
		for (int index = 0; index < 3; index++)
		{
			SquadInfo info = Instantiate(template) as SquadInfo;
			info.transform.parent = transform;
			info.transform.localScale = new Vector3(1, 1, 1);
			// Rows stack downward by space, so with 175 they sit at y 0, -175 and -350.
			info.transform.localPosition = new Vector3(0, -index * space, 0);
			info.SetIndex(index);
			info.clickHandler += OnEditClick;
			mList.Add(info);
		}
	}

	void OnEnable()
	{

	}

	void Start()
	{

	}

	public void SetConent()
	{		
		DeckProxy proxy = GetProxy();
		for (int index = 0; index < 3; index++)
		{
			int atk = proxy.CaculateSquadProperty(index, "ATK");
			int hp = proxy.CaculateSquadProperty(index, "HP");
			bool locked = proxy.IsSquadLocked(index);
			int unlockLevel = proxy.GetUnlockLevel(index);
			mList[index].SetInfo(atk, hp, locked, unlockLevel);
		}
	}

	public void SetContent(Tournament3v3PartyVO vo)
	{		
		for (int index = 0; index < mList.Count; index++)
		{
			int atk = CaculateSquadProperty(vo.party, index, "ATK");
			int hp = CaculateSquadProperty(vo.party, index, "HP");
			// Lock entries missing from vo.locked count as unlocked; an unlock level of -1 keeps
			// the lock tip hidden.
			bool locked = index < vo.locked.Length ? vo.locked[index] : false;
			mList[index].SetInfo(atk, hp, locked, -1);
		}
	}

    public void SetHighlight(int index)
    {
        for (int i = 0; i < mList.Count; i++)
        {
            mList[i].SetHighlight(i == index);
        }
    }
	int CaculateSquadProperty(DeckItemVO[] party, int index, string prop = "ATK")
	{
		// Each squad owns 4 consecutive party entries, so index 1 sums party[4..7], clipped to the
		// array length. With 6 entries it sums only party[4] and party[5]. Null entries are
		// skipped, and any prop other than "ATK" or "HP" yields 0.
		if (party == null || index < 0 || index >= 3)
			return 0;
		int total = 0;
		int start = 4 * index;
		for (int i = start, l = Mathf.Min(4 + start, party.Length); i < l; i++)
		{
			if (party[i] == null)
				continue;
			if (prop == "ATK") {
				total += (party [i].ATK);
			} else if (prop == "HP") {
				total += (party [i].HP);
			}
		}
		return total;
	}

	private void OnEditClick(object sender, SimpleEventArgs args)
	{
		if (editHandler != null)
			editHandler(this, args);
	} 

	private DeckProxy GetProxy()
	{
		return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
	}

}
