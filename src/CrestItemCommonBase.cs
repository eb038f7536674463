using UnityEngine;

/**
 * What the guild crest pieces share: where the OTA bundles of crest styles and emblems are,
 * their versions, the tint of a crest color id; and, for the crest editor's list items,
 * the focus mark and the small image.
 */
public class CrestItemCommonBase : MonoBehaviour
{
	/** shown while the item is the chosen one */
	public GameObject focusMark;
	/** the item's small crest image */
	public UITexture image;

	/** resource kinds for GetResURL / GetImageVersionByID */
	private const int RES_STYLE = 1;
	private const int RES_EMBLEM = 2;

	/** crest tints by CrestColorID (1-based; ids past the end wrap around) */
	private static readonly Color[] CrestColors = new Color[]
	{
		new Color(0.85f, 0.15f, 0.15f),	// red
		new Color(0.95f, 0.55f, 0.10f),	// orange
		new Color(0.95f, 0.85f, 0.20f),	// yellow
		new Color(0.30f, 0.70f, 0.20f),	// green
		new Color(0.10f, 0.60f, 0.60f),	// teal
		new Color(0.20f, 0.40f, 0.85f),	// blue
		new Color(0.45f, 0.25f, 0.75f),	// purple
		new Color(0.85f, 0.35f, 0.65f),	// pink
		new Color(0.55f, 0.35f, 0.20f),	// brown
		new Color(0.95f, 0.95f, 0.95f),	// white
		new Color(0.50f, 0.50f, 0.50f),	// grey
		new Color(0.12f, 0.12f, 0.12f),	// black
	};

	public static string GetCrestResURL(string imageName)
	{
		return OTA_UITexture.OTA_AssetBundle_Root + "crest/" + imageName + ".unity3d";
	}

	public static string GetSmallCrestResURL(string imageName)
	{
		return OTA_UITexture.OTA_AssetBundle_Root + "crest/small/" + imageName + ".unity3d";
	}

	/**
	 * The bundle url of a crest style (type 1) or emblem (type 2) by its id; null if there is no such one.
	 */
	public static string GetResURL(int id, int type)
	{
		string imageName = null;
		if (type == RES_STYLE)
		{
			GDS_CrestStyle style = FindStyle(id);
			if (style != null)
				imageName = style.CrestStyleImageName;
		}
		else if (type == RES_EMBLEM)
		{
			GDS_CrestEmblem emblem = FindEmblem(id);
			if (emblem != null)
				imageName = emblem.CrestImageName;
		}
		return imageName == null ? null : GetCrestResURL(imageName);
	}

	/**
	 * The bundle version of a crest style (type 1) or emblem (type 2) by its id; 0 if there is no such one.
	 */
	public static int GetImageVersionByID(int id, int type)
	{
		if (type == RES_STYLE)
		{
			GDS_CrestStyle style = FindStyle(id);
			return style == null ? 0 : style.Version;
		}
		if (type == RES_EMBLEM)
		{
			GDS_CrestEmblem emblem = FindEmblem(id);
			return emblem == null ? 0 : emblem.Version;
		}
		return 0;
	}

	public static Color GetColorByID(int id)
	{
		if (id <= 0)
			return Color.white;
		return CrestColors[(id - 1) % CrestColors.Length];
	}

	public void SetFocused(bool focused)
	{
		if (focusMark != null)
			focusMark.SetActive(focused);
	}

	/** Shows the small image of a crest style or emblem (its OTA bundle). */
	protected void LoadSmallImage(string imageName, int version)
	{
		if (image == null || string.IsNullOrEmpty(imageName))
			return;
		AssetPool.Instance.GetAsset(GetSmallCrestResURL(imageName), version, OnSmallImageLoaded, AssetPoolId.SMALL_CREST);
	}

	private void OnSmallImageLoaded(Texture texture)
	{
		if (texture != null && image != null)
			image.mainTexture = texture;
	}

	protected static GDS_CrestStyle FindStyle(int id)
	{
		if (GuildProxy.CrestStyle != null)
		{
			foreach (GDS_CrestStyle style in GuildProxy.CrestStyle)
			{
				if (style.CrestStyleID == id)
					return style;
			}
		}
		return null;
	}

	protected static GDS_CrestEmblem FindEmblem(int id)
	{
		if (GuildProxy.CrestEmblem != null)
		{
			foreach (GDS_CrestEmblem emblem in GuildProxy.CrestEmblem)
			{
				if (emblem.CrestEmblemID == id)
					return emblem;
			}
		}
		return null;
	}
}
