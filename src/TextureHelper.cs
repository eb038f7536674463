/*
 * Static helpers for NGUI textures. They assign a Texture2D through a material, unload a texture's
 * asset, map card sizes to asset pools, fetch card textures asynchronously through AssetPool, and
 * fill an OTA texture from an item VO.
 */
using UnityEngine;

public class TextureHelper 
{
	/// <summary>
	/// Does nothing if either argument is null. A new material is created only when asked for or
	/// when none exists; otherwise the current material's mainTexture is swapped.
	/// </summary>
	public static void SetTexture(UITexture ut, Texture2D tex, bool bResetMaterial = false)
	{
		if (null == ut || null == tex)
		{
			return;
		}

        if (bResetMaterial || null == ut.material)
        {
			ut.material = null;
        	Shader shdr = Shader.Find("Unlit/Transparent Colored");
       		ut.material = new Material(shdr);
        }
		ut.material.mainTexture = tex;
	}

	public static void UnloadTexture(UITexture ut)
	{
		if (null == ut)
		{
			return;
		}

		if (null != ut.material && null != ut.material.mainTexture)
		{
			// The asset is unloaded through Resources and the reference cleared, so the material
			// no longer points at it.
			Resources.UnloadAsset(ut.material.mainTexture);
			ut.material.mainTexture = null;
		}
	}

	public static void UnloadAnimTexture(UIAnimTexture ut)
	{
		if (null == ut)
		{
			return;
		}
		
		if (null != ut.material && null != ut.material.mainTexture)
		{
			Resources.UnloadAsset(ut.material.mainTexture);
			ut.material.mainTexture = null;
		}
	}
	
	/// <summary>
	/// Sizes other than these two fall back to the DEFAULT pool.
	/// </summary>
	public static AssetPoolId GetCardAssetPoolId(Card.CardSizeT cardSize)
	{
		AssetPoolId resourcePoolId = AssetPoolId.DEFAULT;
		switch (cardSize)
		{
		case Card.CardSizeT.SIZE_126_126:
			resourcePoolId = AssetPoolId.CARD_126;
			break;
		case Card.CardSizeT.SIZE_195_293:
			resourcePoolId = AssetPoolId.CARD_195;
			break;
		}
		return resourcePoolId;
	}
	
	public static void GetCardTexture(int cardId, Card.CardSizeT cardSize = Card.CardSizeT.SIZE_126_126, System.Action<Texture> callback = null)
	{
		string strCardId = cardId.ToString();
		string url = OTA_UITexture.GetCardResURL(strCardId, cardSize);
		// The version defaults to "0" when looked up. The texture arrives later through the
		// callback.
		int version =  GDSProxy.Instance.GetOTAResVersion(strCardId, "0");
		AssetPool.Instance.GetAsset(url, version, callback, GetCardAssetPoolId(cardSize));
	}
	
	public static void SetTexture(OTA_UITexture _ui, CommonlyVO.BaseItemVO _itemVO)
	{
		if (_itemVO.IsItem)
		{
			_ui.SetItemRes(_itemVO.subtype);
		}
		else if (_itemVO.IsCard)
		{
			// The version is looked up by the deck item's imgID, while the resource is requested
			// by subtype. Player info and equipment leave the texture unchanged.
			int version = GDSProxy.Instance.GetOTAResVersion(_itemVO.GetCardDeckItemVO().imgID.ToString(), "0");
			_ui.SetCardRes(_itemVO.subtype.ToString(), Card.CardSizeT.SIZE_126_126, version, AssetPoolId.CARD_126);
		}
		else if (_itemVO.IsPlayerInfo)
		{

		}
		else if (_itemVO.IsEquipment)
		{
		}
    }
}
