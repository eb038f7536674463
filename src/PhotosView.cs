using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

/**
 * The avatar pictures screen (MainContainer.photosObj): one picture per avatar in a grid, the locked ones
 * grey; tapping an unlocked one chooses it.
 */
public class PhotosView : MonoBehaviour
{
	public const string AC_SELECT = "ac_photo_select";
	public const string AC_CLOSE = "ac_photos_close";

	public UIGrid grid;
	/** one avatar: its OTA_UITexture shows the card's picture */
	public GameObject itemPrefab;
	public GameObject closeButton;

	public IActionHandler actionHandler;

	private List<GameObject> items = new List<GameObject>();

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick = go => actionHandler.handleAction(AC_CLOSE, null, this);
	}

	public void SetContent(PhotoInfo[] photos)
	{
		foreach (GameObject item in items)
		{
			Destroy(item);
		}
		items.Clear();
		foreach (PhotoInfo photo in photos)
		{
			int id = photo.id;
			GameObject item = NGUITools.AddChild(grid.gameObject, itemPrefab);
			item.name = "photo" + id;
			item.GetComponent<OTA_UITexture>().SetLatestCardRes(id.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, !photo.status);
			if (photo.status)
			{
				UIEventListener.Get(item).onClick = go => actionHandler.handleAction(AC_SELECT, id, this);
			}
			items.Add(item);
		}
		grid.Reposition();
	}
}
