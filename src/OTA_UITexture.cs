using System;
using UnityEngine;

/// <summary>
/// Shows over-the-air art (cards, bosses, quest maps, misc pictures...) on the UITexture of its GameObject:
/// works out the art's url and version, fetches the texture through AssetPool into the given pool,
/// puts it on the widget and calls back with it. Only the latest request is shown.
/// </summary>
public class OTA_UITexture : MonoBehaviour
{
	/** GDSProxy.GetOTAResVersion kinds */
	const string OTA_TYPE_CARD = "0";
	const string OTA_TYPE_BOSS = "1";
	const string OTA_TYPE_MISC = "4";

	const string BUNDLE_EXT = ".unity3d";

	/** misc art this texture shows by itself (SetSelf), set in the scene */
	public string ota_misc_name;

	private UITexture mTexture;
	private int mRequest;
	private bool mLoaded;
	private bool mGray;
	private Texture mOwnTexture;

	private string mUrl;
	private int mVersion;
	private AssetPoolId mPoolId;
	private Action<Texture> mCallback;

	#region urls
	/// <summary>
	/// Where the OTA bundles live: the CDN's "ota/" folder.
	/// </summary>
	public static string OTA_AssetBundle_Root
	{
		get
		{
			string cdn = ApplicationVO.cdnUrl ?? string.Empty;
			if (cdn.Length > 0 && !cdn.EndsWith("/"))
			{
				cdn += "/";
			}
			return cdn + "ota/";
		}
	}

	public static string GetCardResURL(string id, Card.CardSizeT size)
	{
		return OTA_AssetBundle_Root + "card/" + size.ToString().Replace("SIZE_", string.Empty) + "/" + id + BUNDLE_EXT;
	}

	public static string GetBossResURL(string id)
	{
		return OTA_AssetBundle_Root + "boss/" + id + BUNDLE_EXT;
	}

	public static string GetQuestResURL(string id)
	{
		return OTA_AssetBundle_Root + "quest/" + id + BUNDLE_EXT;
	}

	public static string GetMiscResURL(string name)
	{
		return OTA_AssetBundle_Root + "misc/" + name + BUNDLE_EXT;
	}

	public static string GetSceneResURL(string name)
	{
		return OTA_AssetBundle_Root + "scene/" + name + BUNDLE_EXT;
	}

	static string GetAdsResURL(string name)
	{
		return OTA_AssetBundle_Root + "ads/" + name + BUNDLE_EXT;
	}
	#endregion

	#region default card pictures
	static Texture sDefaultCardS1;
	static Texture sDefaultCardS2;

	/** the blank card shown while a small (126) card is unknown */
	public static Texture default_card_s1
	{
		get
		{
			if (sDefaultCardS1 == null)
			{
				sDefaultCardS1 = Resources.Load("UI/default_card_s1", typeof(Texture)) as Texture;
			}
			return sDefaultCardS1;
		}
	}

	/** the blank card shown while a middle (195) card is unknown */
	public static Texture default_card_s2
	{
		get
		{
			if (sDefaultCardS2 == null)
			{
				sDefaultCardS2 = Resources.Load("UI/default_card_s2", typeof(Texture)) as Texture;
			}
			return sDefaultCardS2;
		}
	}

	public static void ReleaseDefaultRes()
	{
		if (sDefaultCardS1 != null)
		{
			Resources.UnloadAsset(sDefaultCardS1);
			sDefaultCardS1 = null;
		}
		if (sDefaultCardS2 != null)
		{
			Resources.UnloadAsset(sDefaultCardS2);
			sDefaultCardS2 = null;
		}
	}
	#endregion

	public static void SetItemOTATexture(string name, ref OTA_UITexture tex)
	{
		if (tex != null)
		{
			tex.SetMiscRes(name);
		}
	}

	/// <summary>
	/// The widget the art is shown on (added when the GameObject has none).
	/// </summary>
	public UITexture texture
	{
		get
		{
			if (mTexture == null)
			{
				mTexture = GetComponent<UITexture>();
				if (mTexture == null)
				{
					mTexture = gameObject.AddComponent<UITexture>();
				}
			}
			return mTexture;
		}
	}

	#region cards
	/// <summary>
	/// A card picture. foil and foilDepth are for the foil cover, which the card itself puts on (FoilCoverEffect).
	/// </summary>
	public void SetCardRes(string id, Card.CardSizeT size, int version, AssetPoolId poolId = AssetPoolId.DEFAULT,
		bool gray = false, Action<Texture> callback = null, bool foil = false, int foilDepth = 0)
	{
		SetGray(gray);
		Load(GetCardResURL(id, size), version, poolId, callback);
	}

	/// <summary>
	/// A card at its latest OTA version.
	/// </summary>
	public void SetLatestCardRes(string id, Card.CardSizeT size, AssetPoolId poolId, bool gray = false,
		Action<Texture> callback = null, bool foil = false)
	{
		SetCardRes(id, size, GDSProxy.Instance.GetOTAResVersion(id, OTA_TYPE_CARD), poolId, gray, callback, foil);
	}

	/// <summary>
	/// The wide (784x164) advertising picture of a card.
	/// </summary>
	public void SetAdCardRes(string id, int version, AssetPoolId poolId, bool gray, Action<Texture> callback)
	{
		SetCardRes(id, Card.CardSizeT.SIZE_784_164, version, poolId, gray, callback);
	}
	#endregion

	#region bosses, quests
	public void SetBossRes(string id, int version, AssetPoolId poolId)
	{
		Load(GetBossResURL(id), version, poolId, null);
	}

	public void SetBossRes(string id, AssetPoolId poolId)
	{
		SetBossRes(id, GDSProxy.Instance.GetOTAResVersion(id, OTA_TYPE_BOSS), poolId);
	}

	public void SetQuestRes(string id, int version)
	{
		Load(GetQuestResURL(id), version, AssetPoolId.DEFAULT, null);
	}
	#endregion

	#region misc
	/// <summary>
	/// A misc picture by name. useMask (alpha-mask shader) and doCompression only matter to real art.
	/// </summary>
	public void SetMiscRes(string name, bool useMask = false, AssetPoolId poolId = AssetPoolId.DEFAULT,
		bool doCompression = false, Action<Texture> callback = null)
	{
		Load(GetMiscResURL(name), GDSProxy.Instance.GetOTAResVersion(name, OTA_TYPE_MISC), poolId, callback);
	}

	public void SetMiscResWithCallback(string name, Action<Texture> callback)
	{
		SetMiscRes(name, false, AssetPoolId.DEFAULT, true, callback);
	}

	/// <summary>
	/// A misc picture the widget keeps until Release / UnloadAsset (its EXT_UITexture does not release it on its own).
	/// </summary>
	public void SetManualReleaseMiscRes(string name, bool useMask)
	{
		EXT_UITexture ext = GetComponent<EXT_UITexture>();
		if (ext != null)
		{
			ext.autoRelease = false;
		}
		SetMiscRes(name, useMask, AssetPoolId.DEFAULT, true, null);
	}

	/// <summary>
	/// The misc picture set on this texture in the scene (ota_misc_name).
	/// </summary>
	public void SetSelf()
	{
		if (!string.IsNullOrEmpty(ota_misc_name))
		{
			SetMiscRes(ota_misc_name);
		}
	}

	public void SetMiniGameRes(string name)
	{
		SetMiscRes(name, false, AssetPoolId.DEFAULT, true, null);
	}

	public void SetEventCenterIcon(string name)
	{
		SetMiscRes(name, false, AssetPoolId.EVENT_CENTER, true, null);
	}

	public void SetInterstitialAdsRes(string name, Action<Texture> callback)
	{
		Load(GetAdsResURL(name), GDSProxy.Instance.GetOTAResVersion(name, OTA_TYPE_MISC), AssetPoolId.DEFAULT, callback);
	}

	/// <summary>
	/// An item's icon: OTA art for OTA items, else the local picture.
	/// </summary>
	public void SetItemRes(int itemId)
	{
		string icon = ResourcePathConfig.GetItemIcon(itemId);
		if (ResourcePathConfig.IsOTAItem(itemId))
		{
			SetMiscRes(icon, false, AssetPoolId.DEFAULT, true, null);
		}
		else
		{
			SetLocalTexture(Resources.Load(icon, typeof(Texture)) as Texture, true);
		}
	}

	public void SetComboIcon(string skillId)
	{
		SetMiscRes("combo_" + skillId, false, AssetPoolId.DEFAULT, true, null);
	}

	/// <summary>
	/// Shows the combo's icon when skillId names a known skill; false otherwise.
	/// </summary>
	public bool TrySetComboIcon(string skillId)
	{
		if (string.IsNullOrEmpty(skillId) || DataStr.getString("skill.name." + skillId).StartsWith("@_"))
		{
			return false;
		}
		SetComboIcon(skillId);
		return true;
	}
	#endregion

	#region local textures, state
	/// <summary>
	/// Shows a texture the game already has; with unloadWhenReleased the widget unloads it once it is replaced or released.
	/// </summary>
	public void SetLocalTexture(Texture tex, bool unloadWhenReleased)
	{
		Forget();
		ShowTexture(tex);
		if (unloadWhenReleased)
		{
			mOwnTexture = tex;
		}
		mLoaded = tex != null;
	}

	/// <summary>
	/// Greys the picture out (a grey tint), or takes the grey off.
	/// </summary>
	public void SetGray(bool gray)
	{
		if (mGray == gray)
		{
			return;
		}
		mGray = gray;
		Color c = gray ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
		c.a = texture.color.a;
		texture.color = c;
	}

	public bool IsLoaded()
	{
		return mLoaded;
	}

	/// <summary>
	/// Fetches the last requested art again (e.g. when the game comes back to the foreground).
	/// </summary>
	public void Reload()
	{
		if (!string.IsNullOrEmpty(mUrl))
		{
			Load(mUrl, mVersion, mPoolId, mCallback);
		}
	}

	/// <summary>
	/// Forgets the current art (a load still on its way is dropped); clearTexture also takes it off the widget.
	/// </summary>
	public void Release(bool clearTexture)
	{
		Forget();
		mLoaded = false;
		if (clearTexture)
		{
			ShowTexture(null);
		}
	}

	public void UnloadAsset()
	{
		Release(true);
	}
	#endregion

	/** drops the current request: a load still on its way will not be shown */
	private void Forget()
	{
		mRequest++;
		mUrl = null;
		mCallback = null;
	}

	/** puts a texture on the widget, unloading the local texture it replaces if that one is ours */
	private void ShowTexture(Texture tex)
	{
		texture.mainTexture = tex;
		if (mOwnTexture != null && mOwnTexture != tex)
		{
			Resources.UnloadAsset(mOwnTexture);
			mOwnTexture = null;
		}
	}

	private void Load(string url, int version, AssetPoolId poolId, Action<Texture> callback)
	{
		Forget();
		mLoaded = false;
		mUrl = url;
		mVersion = version;
		mPoolId = poolId;
		mCallback = callback;

		int request = mRequest;
		AssetPool.Instance.GetAsset(url, version, delegate(Texture tex)
		{
			OnLoaded(request, tex);
		}, poolId);
	}

	private void OnLoaded(int request, Texture tex)
	{
		if (request != mRequest || this == null)
		{
			return;
		}

		if (tex != null)
		{
			ShowTexture(tex);
			mLoaded = true;
		}

		if (mCallback != null)
		{
			mCallback(tex);
		}
	}
}
