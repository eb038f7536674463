/*
 * Lazy singleton that builds Resources paths for cards, items, backgrounds and UI art. Most
 * methods load a Texture2D with Resources.Load, which yields null when nothing exists at the path;
 * others return only the path string. The static CaptureCamera coroutine renders a camera to a
 * screen-sized texture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TextureManager {
	private static TextureManager instance;
	/// <summary>
	/// The instance is created on first access.
	/// </summary>
	public static TextureManager Instance
	{
		get
		{
			if (instance == null)
				instance = new TextureManager();
			return instance;
		}
	}

	public Texture2D GetCard(string cardId)
	{
		// Each card size has its own folder under Cards. For example, id "123" gives
		// "Cards/195_293/123".
		string path =  "Cards/195_293/" + cardId;
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}

	public Texture2D GetBigCard(string cardId)
	{
		string path = "Cards/640_960/" + cardId ;
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;	
	}

	public Texture2D GetMiddleCard(string cardId)
	{
		string path = "Cards/360_540/" + cardId;
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}

	public Texture2D GetSmallCard(string cardId)
	{
		string path = "Cards/126_126/" + cardId;
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}
	
	public Texture2D GetTexture(string path)
	{
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}
	
	public Texture2D GetTextureCurrLanguage(string path)
	{
		// Tries the path with the stored app language as a suffix first, then falls back to the
		// "_en" variant. The result is null if neither exists.
		Texture2D tex = Resources.Load(path + "_" + PlayerPrefsProxy.GetAppLanguage(), typeof(Texture2D)) as Texture2D;
		if (null == tex)
		{
			tex = Resources.Load(path + "_en", typeof(Texture2D)) as Texture2D;
		}
		return tex;
	}

	public Texture2D GetAvatar(string cardId)
	{
		string path = "Cards/480_600/0";
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;	
	}
	
	public Texture2D GetCombo(string comboId)
	{
		string path = "Skill/55_55/" + comboId ;
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;	
	}
	
	public string GetComboPath(string comboId)
	{
		return "Skill/55_55/" + comboId ;
	}

	public Texture2D GetItem(string itemID)
	{
		string atlasPath = string.Empty;
		string spriteName = string.Empty;
		string path = string.Empty;
		// Only the path output is used. int.Parse throws a FormatException when itemID is not
		// numeric.
		ResourcePathConfig.ItemPathConfig(1, int.Parse(itemID), ref atlasPath, ref spriteName, ref path);
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}
	
	public string GetItemPath(string itemID)
	{
		string atlasPath = string.Empty;
		string spriteName = string.Empty;
		string path = string.Empty;
		ResourcePathConfig.ItemPathConfig(1, int.Parse(itemID), ref atlasPath, ref spriteName, ref path);
		return path;
	}
	
	public Texture2D GetBG(string name)
	{
		string path = "Bg/" + name;
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}

	public Texture2D GetCardBorder_195(int clan, bool golden=false, bool foil=false)
	{
		char[] clanSuffix = { 'c', 'c', 'd', 'b'};
		// The clan is clamped to 0..3 before indexing, so -1 uses index 0 and 7 uses index 3.
		// Golden appends "g" and foil appends "f", in that order.
		int _clan = Mathf.Min(3, Mathf.Max(0, clan));
		
		string path = "UI/card_border_195_293_" + clanSuffix[_clan];

		if(golden)
			path += "g";
		
		if(foil)
			path += "f";
		
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}
	
	public Texture2D GetCardListBg(bool bGacha = false)
	{
		string path = "UI/bg_cardpicker_default";
		if (bGacha)
		{
			path = "UI/bg_cardpicker_gacha";
		}
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;		
	}
	
	public Texture2D GetUpgradeAd(string name = "enhance")
	{
		string path = "UI/upgrade_ad_enhance";
        return Resources.Load(path, typeof(Texture2D)) as Texture2D;				
	}

	public string GetSecretaryPath()
	{
		// The clan is used here without clamping.
		int clan = PlayerInfoProxy.GetPlayerInfo().clan;
		return "UI/secretary_" + clan;
	}


	public string GetCampPathByID(string id)
	{
		return "UI/camp_" + id;
	}
		
	public Texture2D GetCampTextureByID(string id)
	{
		string path = "UI/camp_" + id;
        return Resources.Load(path, typeof(Texture2D)) as Texture2D;				
	}
	
	public string GetCityBgPath()
	{
		int clan = PlayerInfoProxy.GetPlayerInfo().clan;
		// Clans outside 1..2 fall back to 1. For example, 0 gives "Bg/bg_home_1".
		clan = clan < 1 || clan > 2 ? 1 : clan;
		return "Bg/bg_home_" + clan;
	}

	public Texture2D GetCityBgTexture()
	{
		return GetTexture(GetCityBgPath());
	}

	public string GetGachaAdsPath(string gachaID)
	{
		return "Gacha/" + gachaID;
	}
		
	public Texture2D GetLevelUpWing()
	{
		string path = "UI/wing";
		
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;				
	}
	
	public Texture2D GetLevelUpHeadTitle()
	{
		string path = "Localization/levelup";
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;	
	}

    public Texture2D GetStageComplete()
    {
        string path = "Localization/stagecompleted";        
        return Resources.Load(path, typeof(Texture2D)) as Texture2D;
    }
	
	
	/// <summary>
	/// Must run through StartCoroutine. It waits 0.5 s and then the end of the frame before
	/// rendering the camera into a screen-sized RenderTexture. ReadPixels copies from the active
	/// RenderTexture, so RenderTexture.active is set first and both overrides are cleared
	/// afterwards. The RGB24 result is stored in MainContainer.screenCapture before the callback
	/// runs.
	/// </summary>
	public static IEnumerator CaptureCamera (Camera camera, Action finishCallback)
	{
		RenderTexture rt = null;
		Texture2D screenShot = null;
		
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForEndOfFrame();
		
		Rect rect = new Rect(0,0,(float)UIRoot.screenWidth,(float)UIRoot.screenHeight);
		rt = new RenderTexture((int)(rect.width), (int)(rect.height), 0);
		camera.targetTexture = rt;
		camera.Render ();
		RenderTexture.active = rt;
		screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		screenShot.ReadPixels(rect, 0, 0);
		screenShot.Apply();
		camera.targetTexture = null;
		RenderTexture.active = null;
		GameObject.Destroy(rt);	// "obsolete" warning free
		
		MainContainer.screenCapture = screenShot;
		
		if (null != finishCallback)
		{
			finishCallback();
		}
		
		yield return null;
	}

}
