using UnityEngine;

/** One reward shown as its icon, name and count (type: ItemType, id: card or item id). */
public class CommonSimpleItem : MonoBehaviour
{
	public EXT_UITexture icon;
	public OTA_UITexture otaIcon;
	public UILabel lab_name;
	public UILabel lab_count;

	public void SetContent(int type, int id, int count)
	{
		gameObject.SetActive(true);
		string name = string.Empty;
		string desc = string.Empty;
		string iconPath = string.Empty;
		ResourcePathConfig.ItemPathConfig(type, id, ref name, ref desc, ref iconPath);
		if (type == (int)ItemType.IT_FELLOW)
		{
			name = DataStr.getString("card.name." + id);
		}
		lab_name.text = name;
		lab_count.text = "x" + count;

		bool ota = type != (int)ItemType.IT_FELLOW && ResourcePathConfig.IsOTAItem(id);
		otaIcon.gameObject.SetActive(ota);
		icon.gameObject.SetActive(!ota);
		if (ota)
		{
			otaIcon.SetMiscRes(iconPath);
		}
		else
		{
			icon.setTexturePath(iconPath);
		}
	}

	/** An empty slot. */
	public void NoContent()
	{
		gameObject.SetActive(false);
	}
}
