/*
 * Popup view behind a black mask that spawns one RewardPreviewRateView per RewardRare entry in the
 * preview config. After a 50 delay it asks the table to reposition and the draggable panel to
 * reset its scroll position.
 */
using UnityEngine;

namespace Fenverix.RewardPreview
{
	public class RewardPreviewView : BaseView
	{
		public RewardPreviewRateView retePrefab;

		protected override bool showBlackMask
		{
			get
			{
				return true;
			}
		}

		public void SetContent(PreviewBaseVO _rewards)
		{
			GameObject root = base.transform.Find("RewardList").gameObject;
			// Each spawned row receives the RewardRare entry at its own index.
			RewardPreviewRateView[] array = InstantiateHelper.MulitInstantiate(root, retePrefab, _rewards.RewardRareConfig.RewardRare.Length, delegate(int _idx, RewardPreviewRateView _tmp)
			{
				_tmp.SetContent(_rewards.RewardRareConfig.RewardRare[_idx]);
			});
			FPSDisplay.SetTimeout(50, delegate
			{
				root.GetComponent<UITable>().repositionNow = true;
				root.GetComponent<UIDraggablePanel>().resetPosition = true;
			});
		}

		public void OnCloseClick()
		{
			CloseView();
		}
	}
}
