/*
 * A reward icon that flies between two points. SetContent shows the icon of the first reward and
 * plays the scale-in tween. The caller drives Move with progress from 0 to 1, then calls
 * MoveFinished to hide the icon and clear Data.
 */
using UnityEngine;

namespace SnowballFight
{	
	public class RewardEffect : MonoBehaviour 
	{
		public OTA_UITexture ota_icon;
		public TweenScale tween_show;
		
		public FieldVO Data { get; private set;}
		
		private MoveAnimation moveAnimation;		
		
		private void Awake()
		{
			moveAnimation = new MoveAnimation(transform);
		}

		public void SetContent(FieldVO data, Vector2 oriPos, Vector2 desPos)
		{
			Data = data;
            gameObject.SetActive(true);
			// data.reward must hold at least one entry.
			QuestRewardsUtility.Instance.SetContent(ota_icon, data.reward[0]);
			moveAnimation.SetPos(oriPos, desPos);
			PlayShowInTween();
		}

		public void Move(float range)
		{
			moveAnimation.MoveDirection(range);
		}

		public void MoveFinished()
		{
			gameObject.SetActive(false);
			Data = null;
		}

		private void PlayShowInTween()
		{
			tween_show.ResetToBegin();
			tween_show.Play(true);
		}
	}
}
