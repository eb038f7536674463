/*
 * Keeps the question and shows the window only while one is set; null hides it.
 */
using UnityEngine;

namespace NewBossTower
{
	// 迷宮中事件格觸發的問題窗
	public class NBT_QuestionView : MonoBehaviour
	{
		private NewBossTowerData.QuestionVO questionVO;

		public void SetContent(NewBossTowerData.QuestionVO questionVO)
		{
			this.questionVO = questionVO;
			gameObject.SetActive(questionVO != null);
		}
	}
}
