using System;
using UnityEngine;

/**
 * One player slot (attacker or defender) of a guild base building in GvGBuildingInfo: the player's life,
 * a remove button for the managers, or an "add myself" button on an empty slot.
 */
public class GvGPlayerSlot : MonoBehaviour
{
	public UITexture texIcon;
	public UILabel lblLife;
	public GameObject btnRemove;
	public GameObject btnAdd;

	GvGPlayerInfoVO player;
	bool isAttack;
	bool canCopy;
	Action<int, bool> onRemove;
	Action<int, bool> onClickPlayer;
	Action onAdd;

	/** player null: an empty slot (with the add button when onAddMyself is given) */
	public void SetContent(GvGPlayerInfoVO slot, bool canManage, bool attack, bool copyable,
		Action<int, bool> onClickRemove, Action<int, bool> onClick, Action onAddMyself = null)
	{
		player = slot;
		isAttack = attack;
		canCopy = copyable;
		onRemove = onClickRemove;
		onClickPlayer = onClick;
		onAdd = onAddMyself;

		texIcon.gameObject.SetActive(player != null);
		if (lblLife != null)
			lblLife.text = player != null ? player.lifePoint.ToString() : string.Empty;
		if (btnRemove != null)
		{
			btnRemove.SetActive(player != null && canManage && onRemove != null);
			UIEventListener.Get(btnRemove).onClick = OnClickRemove;
		}
		if (btnAdd != null)
		{
			btnAdd.SetActive(player == null && onAdd != null);
			UIEventListener.Get(btnAdd).onClick = OnClickAdd;
		}
		UIEventListener.Get(texIcon.gameObject).onClick = OnClickIcon;
	}

	void OnClickRemove(GameObject go)
	{
		if (player != null && onRemove != null)
			onRemove(player.uid, isAttack);
	}

	void OnClickAdd(GameObject go)
	{
		if (onAdd != null)
			onAdd();
	}

	void OnClickIcon(GameObject go)
	{
		if (player != null && canCopy && onClickPlayer != null)
			onClickPlayer(player.uid, isAttack);
	}
}
