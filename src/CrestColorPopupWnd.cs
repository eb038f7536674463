using System.Collections.Generic;
using UnityEngine;

/**
 * The crest editor's popup list of base (type 0) or primary (type 1) colors; a chosen color is sent up to GuildEditCrestView.ColorChoosed.
 */
public class CrestColorPopupWnd : MonoBehaviour
{
	public CrestColorTintItem tintPrefab;
	public UIDraggablePanel dragPanel;
	public UIGrid grid;
	public List<CrestColorTintItem> colorList = new List<CrestColorTintItem>();

	public void ClearColorTints()
	{
		foreach (CrestColorTintItem item in colorList)
		{
			if (item != null)
			{
				DestroyImmediate(item.gameObject);
			}
		}
		colorList.Clear();
		if (dragPanel != null)
			dragPanel.ResetPosition();
		if (grid != null)
			grid.repositionNow = true;
	}

	/**
	 * Lists the colors of colorType (premium ones only when not basicOnly) and focuses colorId.
	 */
	public void SetContent(int colorType, int colorId, bool basicOnly)
	{
		ClearColorTints();
		if (GuildProxy.CrestColor == null || tintPrefab == null || grid == null)
			return;
		foreach (GDS_CrestColor color in GuildProxy.CrestColor)
		{
			if ((color.CrestColorType == 0) != (colorType == 0) || (basicOnly && color.IsPremium))
				continue;
			CrestColorTintItem item = NGUITools.AddChild(grid.gameObject, tintPrefab.gameObject).GetComponent<CrestColorTintItem>();
			item.SetContent(color, color.CrestColorID == colorId);
			colorList.Add(item);
		}
		grid.repositionNow = true;
	}

	public void SetEnableDraggableMove(bool enable)
	{
		if (dragPanel != null)
			dragPanel.enableDrag = enable;
	}

	/** A color was chosen (by a click on its tint or by the editor's random button). */
	public void ColorTintItemClick(GDS_CrestColor vo)
	{
		if (vo == null)
			return;
		foreach (CrestColorTintItem item in colorList)
		{
			if (item != null)
				item.SetFocused(item.vo != null && item.vo.CrestColorID == vo.CrestColorID);
		}
		SendMessageUpwards("ColorChoosed", vo, SendMessageOptions.DontRequireReceiver);
	}
}
