/*
 * Shows one slot per reward and per return item, hiding the slots beyond each count. A click hides
 * the module and resets the auto-explore proxy's entrance data.
 */
using Fenverix.QuestAutoExplore;
using UnityEngine;

public class RewardsModule : MonoBehaviour
{
	[SerializeField]
	private CommonReward[] items;

	[SerializeField]
	private CommonReward[] returnItems;

	public void SetContent(RewardBaseVO[] rewards, RewardBaseVO[] returnItemsVO)
	{
		// A null array counts as zero and hides every slot of that kind; entries beyond the slot
		// count are not shown.
		int num = ((rewards != null) ? rewards.Length : 0);
		int num2 = ((returnItemsVO != null) ? returnItemsVO.Length : 0);
		for (int i = 0; i < items.Length; i++)
		{
			items[i].gameObject.SetActive(i < num);
			if (i < num)
			{
				items[i].SetItem(rewards[i]);
			}
		}
		for (int j = 0; j < returnItems.Length; j++)
		{
			returnItems[j].gameObject.SetActive(j < num2);
			if (j < num2)
			{
				returnItems[j].SetItem(returnItemsVO[j]);
			}
		}
	}

	private void OnClick()
	{
		base.gameObject.SetActive(false);
		(ApplicationFacade.Instance.RetrieveProxy("module_name_quest_auto_explore") as QuestAutoExploreProxy).ResetEntranceVo();
	}
}
