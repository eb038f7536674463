/*
 * Fills one rarity row of the reward preview. It splits the VO's cardId on commas and instantiates
 * one CommonReward per entry under "RewardList". It titles the row from a localized key built from
 * the rarity. After a 50 delay it stretches the background to the list's height.
 */
using System;
using UnityEngine;

namespace Fenverix.RewardPreview
{
	public class RewardPreviewRateView : MonoBehaviour
	{
		public CommonReward itemPrefab;

		public void SetContent(RareItemVO _rewardVo)
		{
			GameObject _root = base.transform.Find("RewardList").gameObject;
			string[] _rewards = _rewardVo.cardId.Split(',');
			CommonReward[] array = InstantiateHelper.MulitInstantiate(_root, itemPrefab, _rewards.Length, delegate(int _idx, CommonReward _tmp)
			{
				// A reward's name label is hidden when the prefab has one.
				if (_tmp.name != null)
				{
					_tmp.name.gameObject.SetActive(false);
				}
				_tmp.SetItem(Create(_rewards[_idx]));
			});
			_root.GetComponent<UITable>().repositionNow = true;
			SetRareText(_rewardVo.rare);
			// The resize is deferred, so the bounds are measured after the table has had a chance
			// to apply the reposition requested just above.
			FPSDisplay.SetTimeout(50, delegate
			{
				ResizeBG(_root.transform);
			});
		}

		private void SetRareText(int rare)
		{
			UILabel component = base.transform.Find("BG/Label").GetComponent<UILabel>();
			if (component != null)
			{
				component.text = DataStr.getString("RewardPreview.Title." + rare);
			}
		}

		/// <summary>
		/// Example: "3_1002" gives RewardBaseVO(3, 1002, 1); an unparsable part becomes 0, and a
		/// value with no '_' makes array[1] throw IndexOutOfRangeException.
		/// </summary>
		private RewardBaseVO Create(string _val)
		{
			string[] array = _val.Split('_');
			int result;
			int.TryParse(array[0], out result);
			int result2;
			int.TryParse(array[1], out result2);
			return new RewardBaseVO(result, result2, 1);
		}

		private void ResizeBG(Transform _target)
		{
			UISprite component = base.transform.Find("BG/BgSprite").GetComponent<UISprite>();
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_target);
			Vector3 localScale = component.transform.localScale;
			// Only the y scale changes, set to the content height plus 50 padding: bounds of 200
			// give a scale y of 250.
			localScale.y = bounds.size.y + 50f;
			component.transform.localScale = localScale;
		}
	}
}
