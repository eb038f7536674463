/*
 * Shows one guild chest: an icon and a type label chosen by the chest level, and a vertical list
 * with one ChestGiftItem per gift entry. Each SetContent call destroys the old list and builds a
 * new one. The OK button is wired in Awake; pressing it runs the optional onOKClick callback and
 * then hides the view.
 */
using UnityEngine;

public class GuildChestGiftView : MonoBehaviour
{
	public ChestGiftItem chestGiftItemPrefab;
	public PrivetorLab.Core.IActionHandler actionHandler;
	public Transform scrollParent;

	public UILabel InfoLabel;
	public OTA_UITexture icon;

	public GameObject OKBtn;

	public OKClick onOKClick;

	void Awake ()
	{
		OnStart ();
	}

	void OnStart ()
	{
		UIEventListener.Get(OKBtn).onClick = new UIEventListener.VoidDelegate(OnOKClicked);
	}

	public void SetContent (GuildChestItemsVO vo)
	{
		icon.SetMiscRes (GuildGiftItem.GetGuildGiftIconNameByLevel (vo.level), false, AssetPoolId.DEFAULT, true, null);
		InfoLabel.text = GuildGiftItem.GetGuildGiftTypeNameByLevel (vo.level);
		SetScrollContents (vo.guildChest);
	}

	private void SetScrollContents (GiftBoxResultVO result)
	{
		GiftBoxItemVO[] vos = result.chest;

		int index = 0;

		//Destroy the old items
		while (index < scrollParent.childCount) {
			DestroyImmediate (scrollParent.GetChild (index).gameObject);
		}

		int count = 0;

		foreach (GiftBoxItemVO item in vos) {
			if (chestGiftItemPrefab != null) {
				ChestGiftItem spawned = Instantiate (chestGiftItemPrefab) as ChestGiftItem;
				spawned.transform.parent = scrollParent;
				// Items are stacked 80 units apart below the prefab's own position. For example,
				// the third spawned item (count 2) sits 160 units lower.
				spawned.transform.localPosition = (chestGiftItemPrefab.transform.localPosition + new Vector3 (0, -count * 80, 0));
				spawned.transform.localScale = new Vector3 (1, 1, 1);
				spawned.gameObject.SetActive (true);
				spawned.SetContent (item);
				count++;
			}
		}

		// The scroll parent is moved back to its origin so the new list starts at its top.
		scrollParent.localPosition = Vector3.zero;
	}

	public void OnOKClicked (GameObject go)
	{
		if (onOKClick != null) {
			onOKClick.Invoke ();
		}
		gameObject.SetActive (false);
	}

	public delegate void OKClick ();
}
