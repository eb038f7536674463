/*
 * One scratch-card grid cell. SetItemSize scales the texture and fits the collider to it.
 * SetContent shows the cell only for status 0 and picks a texture by Index parity. Clicks are
 * re-raised through OnClickEvent with the cell as argument.
 */
using System;
using UnityEngine;

public class ScratchCardCell : MonoBehaviour
{
	[SerializeField]
	private OTA_UITexture ota_cell;

	private BoxCollider boxCollider;

	private UISprite spr_cell;

	public event Action<ScratchCardCell> OnClickEvent;

	public int Index { get; set; }

	public void SetItemSize(Vector2 itemsize)
	{
		if (!boxCollider)
		{
			boxCollider = GetComponent<BoxCollider>();
		}
		ota_cell.transform.localScale = new Vector3(itemsize.x, itemsize.y, 1f);
		boxCollider.size = itemsize;
		// The centre sits half a width right and half a height down: a 100x60 size gives (50,
		// -30), so the collider covers a rectangle hanging from the cell's top-left corner.
		boxCollider.center = new Vector3(itemsize.x / 2f, (0f - itemsize.y) / 2f);
	}

	public void SetContent(int status)
	{
		bool flag = status == 0;
		base.gameObject.SetActive(flag);
		if (flag)
		{
			SetOtaTexture(Index);
		}
	}

	private void SetOtaTexture(int status)
	{
		// The cell's Index is passed in here, so parity alternates between "scratch_grid_0" and
		// "scratch_grid_1"; a negative odd index yields "-1".
		ota_cell.SetMiscRes("scratch_grid_" + status % 2, false, AssetPoolId.DEFAULT, true, null);
	}

	private void OnClick()
	{
		if (this.OnClickEvent != null)
		{
			this.OnClickEvent(this);
		}
	}
}
