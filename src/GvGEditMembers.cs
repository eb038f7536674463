using System.Collections.Generic;
using UnityEngine;

/**
 * Drop-down where the guild leader puts members on a guild base building's attack or defend slots:
 * one row per member (name and level), clicking a row puts that member on the slot.
 */
public class GvGEditMembers : DropDownItem
{
	public GameObject rowPrefab;
	public UIGrid grid;
	public UIImageButton btnClose;

	/** the last list shown (its buildStatus says which building slot is edited) */
	public GvGEditMembersVO members;

	List<GameObject> rows = new List<GameObject>();

	public override string GetName()
	{
		return NotificationNames.module_gvg_editmembers;
	}

	void Start()
	{
		UIEventListener.Get(btnClose.gameObject).onClick = go => onCloseClick();
	}

	public override void SetContent(object content)
	{
		GvGEditMembersVO vo = content as GvGEditMembersVO;
		if (vo == null)
			return;
		members = vo;
		foreach (GameObject row in rows)
			DestroyImmediate(row);
		rows.Clear();
		if (vo.members == null)
			return;
		foreach (GuildMemberVO member in vo.members)
		{
			GameObject row = Instantiate(rowPrefab) as GameObject;
			row.transform.parent = grid.transform;
			row.transform.localScale = Vector3.one;
			row.transform.localPosition = Vector3.zero;
			row.SetActive(true);
			UILabel label = row.GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = member.name + "  Lv." + member.level;
			UIEventListener listener = UIEventListener.Get(row);
			listener.parameter = member.uid;
			listener.onClick = OnClickMember;
			rows.Add(row);
		}
		grid.Reposition();
	}

	void OnClickMember(GameObject row)
	{
		if (members == null || members.buildStatus == null)
			return;
		int uid = (int)UIEventListener.Get(row).parameter;
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
		proxy.AdjustBuildingPlayers(members.buildStatus.index, uid, members.buildStatus.slotType == 0, true);
	}
}
