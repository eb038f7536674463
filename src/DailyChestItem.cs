using UnityEngine;

/** One chest of the daily chest row: its gems (or item), and whether it is opened or today's. */
public class DailyChestItem : MonoBehaviour
{
	public UILabel gemsLabel;
	public GameObject openedMark;
	public GameObject todayMark;

	public void SetContent(DailyChest.DailyChestItemVO vo)
	{
		gemsLabel.text = vo.itemId > 0 ? DataStr.getString("item.name." + vo.itemId) : vo.gems.ToString();
		openedMark.SetActive(vo.AlreadyOpened());
		todayMark.SetActive(vo.status == DailyChest.DailyChestItemVO.CHEST_CAN_OPEN);
	}
}
