/*
 * Fills the prompt from an ItemVO: the name and description from string keys, the have/need count,
 * and a purchase cost only when the item is usable and some are missing. A click on the use button
 * is forwarded to useItemHandler.
 */
using UnityEngine;

/** Asks before an item is used: the item, how many are had and needed, and (when some are missing) what buying them costs. */
public class UseItemPromptView : MonoBehaviour
{
	public EXT_UITexture icon;
	public OTA_UITexture otaIcon;
	public UILabel lab_name;
	public UILabel lab_content;
	public UILabel lab_have;
	public UILabel lab_button;
	public GameObject costRoot;
	public UILabel lab_cost;
	public GameObject useButton;
	public GameObject closeObj;

	public UIEventListener.VoidDelegate useItemHandler;

	void Start()
	{
		UIEventListener.Get(useButton).onClick = OnUseClick;
	}

	void OnUseClick(GameObject go)
	{
		if (useItemHandler != null)
		{
			useItemHandler(go);
		}
	}

	public void SetContent(ItemVO item, int costCount, bool bItemCanUse, UseItemConfirmationVO.UseItemType itemType, string buttonText, string contentText, bool ignoreHave)
	{
		lab_name.text = DataStr.getString("item.name." + item.itemId);
		if (!string.IsNullOrEmpty(contentText))
		{
			lab_content.text = contentText;
		}
		else
		{
			string desc = DataStr.getString("item.desc." + item.itemId);
			// Descriptions beginning with "@_" are replaced by the item's name.
			lab_content.text = desc.StartsWith("@_") ? lab_name.text : desc;
		}

		lab_have.gameObject.SetActive(!ignoreHave);
		// The count text is set even while its label is hidden; for example, 2 owned of 5 needed
		// reads "2/5".
		lab_have.text = item.itemCount + "/" + costCount;
		if (!string.IsNullOrEmpty(buttonText))
		{
			lab_button.text = buttonText;
		}

		// the missing ones are bought before use
		int missing = costCount - item.itemCount;
		// For example, needing 5 with 2 owned gives missing 3, so the cost is the sale price times
		// 3. Owning 5 or more makes missing 0 or less and hides the cost.
		bool buy = bItemCanUse && missing > 0;
		costRoot.SetActive(buy);
		if (buy)
		{
			lab_cost.text = (item.GetPriceSale() * missing).ToString();
		}

		// OTA items load their icon through otaIcon and others through the texture manager; only
		// one of the two icons is visible.
		bool ota = ResourcePathConfig.IsOTAItem(item.itemId);
		otaIcon.gameObject.SetActive(ota);
		icon.gameObject.SetActive(!ota);
		if (ota)
		{
			otaIcon.SetMiscRes(ResourcePathConfig.GetItemIcon(item.itemId));
		}
		else
		{
			icon.setTexturePath(TextureManager.Instance.GetItemPath(item.itemId.ToString()));
		}
	}
}
