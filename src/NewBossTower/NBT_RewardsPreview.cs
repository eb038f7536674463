/*
 * Stores the rewards and shows itself on SetContent; the exit handler hides it before raising
 * OnExitClickEvent, so subscribers see it closed.
 */
using UnityEngine;

namespace NewBossTower
{
	// 宝箱战斗结束后显示获得的奖励, 按离开时放弃迷宫
	public class NBT_RewardsPreview : MonoBehaviour
	{
		public event System.Action OnExitClickEvent;

		private QuestRewardNewVO[] rewards;

		public void SetContent(QuestRewardNewVO[] rewards)
		{
			this.rewards = rewards;
			gameObject.SetActive(true);
		}

		// 离开按钮 (NGUI 按钮以 SendMessage 呼叫)
		private void OnExitClick()
		{
			gameObject.SetActive(false);
			if (OnExitClickEvent != null)
			{
				OnExitClickEvent();
			}
		}
	}
}
