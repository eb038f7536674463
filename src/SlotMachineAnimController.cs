/*
 * Switches the roll and box-light effect objects on or off, skipping any that is not set;
 * ResetAnimation turns both off.
 */
using UnityEngine;

/// <summary>
/// 老虎机的转动与中奖灯光效果
/// </summary>
public class SlotMachineAnimController : MonoBehaviour
{
	public GameObject rollEffect;
	public GameObject boxLightEffect;

	public void PlayAnim(bool rolling)
	{
		if (rollEffect != null)
		{
			rollEffect.SetActive(rolling);
		}
	}

	public void ShowBoxLightEffect(bool show)
	{
		if (boxLightEffect != null)
		{
			boxLightEffect.SetActive(show);
		}
	}

	public void ResetAnimation()
	{
		PlayAnim(false);
		ShowBoxLightEffect(false);
	}
}
