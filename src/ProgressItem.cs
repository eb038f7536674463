using UnityEngine;

/**
 * Refining bar of EquipmentUpgradeView: shows the material already put into the level (progress / require)
 * and lets the player drag sliProgress to choose how much of the owned material to add (ItemUsed).
 */
public class ProgressItem : MonoBehaviour
{
	public UISlider sliProgress;
	public UILabel lblProgress;
	public CommonReward itemIcon;

	/** called with ItemUsed when the player changes it */
	public System.Action<int> onUpdateHandler;

	public int ItemUsed { get; private set; }

	int progress;
	int require;
	int maxUse;

	public void SetItemIcon(int itemId)
	{
		if (itemIcon != null)
		{
			itemIcon.SetContentCustomly(ItemType.IT_ITEM, itemId, 0, false);
		}
	}

	/** materialType: 0 common, 1 rare; owned: the material the player has */
	public void InitContent(int progress, int require, int materialType, int owned)
	{
		this.progress = progress;
		this.require = require;
		maxUse = Mathf.Clamp(require - progress, 0, Mathf.Max(owned, 0));
		ItemUsed = 0;
		if (sliProgress != null)
		{
			sliProgress.onValueChange = OnSliderChange;
			sliProgress.sliderValue = 0f;
		}
		UpdateLabel();
	}

	void OnSliderChange(float val)
	{
		int used = Mathf.RoundToInt(val * maxUse);
		if (used == ItemUsed)
		{
			return;
		}
		ItemUsed = used;
		UpdateLabel();
		if (onUpdateHandler != null)
		{
			onUpdateHandler(ItemUsed);
		}
	}

	void UpdateLabel()
	{
		if (lblProgress != null)
		{
			lblProgress.text = (progress + ItemUsed) + "/" + require;
		}
	}
}
