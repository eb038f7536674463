/*
 * One card on the guessing board, where a null reward means face-down. Clicking a face-down card
 * asks the proxy to claim its Index. Showing or hiding a reward plays the flip tween forward,
 * swaps the content when it finishes, then plays it back.
 */
using UnityEngine;

namespace GuessCards
{
	public class GuessCardsItem : MonoBehaviour
	{
		[SerializeField]OTA_UITexture ota_icon;
		[SerializeField]TweenRotation tween_flip;
		[SerializeField]UILabel lab_count;

		public int Index{ set;get;}
		private	bool fliped = false;
		private QuestRewardNewVO data;
		public void SetContent(QuestRewardNewVO data)
		{
			this.data = data;
			if(data == null)
			{
				fliped = false;
				ota_icon.SetLocalTexture(OTA_UITexture.default_card_s1,false);
				lab_count.text = null;
				return;
			}
			QuestRewardsUtility.Instance.SetContent(ota_icon,data);
			lab_count.text = data.count.ToString();
		}
		
		public void GuessCard(QuestRewardNewVO data)
		{
			this.data = data;
			FlipCard();
		}
		
		public void HideCard()
		{
			data = null;
			FlipCard();
		}

		/// <summary>
		/// Only face-down cards send a claim; the revealed reward comes back through GuessCard.
		/// </summary>
		private void OnClick()
		{
			if(data == null)
			{
				GuessCardsProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GuessCardsMediator.NAME) as GuessCardsProxy;
				proxy.Claim(Index);
			}
		}
		
		private void FlipCard()
		{
			tween_flip.onFinished = FlipFinished;
			tween_flip.ResetToBegin();
			tween_flip.Play(true);
		}
		
		private void FlipFinished(UITweener tweener)
		{
			SetContent(data);
			tween_flip.onFinished = FlipFinished;
			tween_flip.Play(false);
		}
	}

}
