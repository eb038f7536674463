/*
 * Draws a crest by feeding a material that takes three textures and two colors. The base texture
 * comes from Resources, while the style mask and the emblem are fetched asynchronously from
 * AssetPool. The material's _Alpha stays at 0 until two texture callbacks have succeeded, so a
 * half-loaded crest stays hidden. SetContent starts everything, and the ID setters change single
 * parts on the same setting object, which the caller keeps sharing.
 */
using UnityEngine;

public class OTA_Crest : MonoBehaviour
{
	public float baseTexWidth;
	public float baseTexHeight;
	public float emblemTexWidth;
	public float emblemTexHeight;
	
	private Color BaseColor;
	private Color PrimaryColor;
	
	/// <summary>
	/// Counts successful texture callbacks of either kind; reaching two makes the crest visible,
	/// and disabling resets the count to zero.
	/// </summary>
	private int downLoadCount = 0;
	/// <summary>
	/// Replaced by reference in SetContent, so writes made through the setters show up in the
	/// caller's CrestSetting.
	/// </summary>
	private CrestSetting setting = new CrestSetting();
	private Texture _baseTex = null;
	public EXT_UITexture Fg;

	// Use this for initialization
	void Start () {
		Shader s = Shader.Find ("Custom/Unlit_Crest3Tex3Color");
		if (s == null) {
			Debug.LogError("shader is null!");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Unloads the base texture and hides the crest; the next load cycle must again reach two
	/// callbacks before the crest shows.
	/// </summary>
	void OnDisable()
	{
		if (_baseTex != null)
		{
			Resources.UnloadAsset(_baseTex);
		}
		downLoadCount = 0;
		renderer.material.SetFloat("_Alpha", 0);
	}

	public void Release()
	{
		if (_baseTex != null)
		{
			Resources.UnloadAsset(_baseTex);
		}
	}

	public void SetContent(CrestSetting _setting)
	{
		if (_setting == null)
			return;
		
		setting = _setting;
		
		// The base texture is loaded synchronously on every call, and its size is recorded in
		// baseTexWidth and baseTexHeight.
		_baseTex = Resources.Load(@"Texture/Guild/CrestBase", typeof(Texture)) as Texture;

		if (_baseTex != null)
		{
			baseTexWidth = (float) _baseTex.width;
			baseTexHeight = (float) _baseTex.height;
			renderer.material.SetTexture("_BaseTex", _baseTex);
		}
		else
		{
			Debug.LogError("base texutre is null!");
		}
		// The second argument to GetResURL and GetImageVersionByID is 1 for the style and 2 for
		// the emblem; each load reports to its own callback.
		AssetPool.Instance.GetAsset(CrestItemCommonBase.GetResURL(setting.crestStyleId, 1), 
		                            CrestItemCommonBase.GetImageVersionByID(setting.crestStyleId, 1),
		                            OnLoadStyleTexComplete, AssetPoolId.CREST_STYLE);
		
		AssetPool.Instance.GetAsset(CrestItemCommonBase.GetResURL(setting.crestEmblem, 2), 
		                            CrestItemCommonBase.GetImageVersionByID(setting.crestEmblem, 2),
		                            OnLoadMainTexComplete, AssetPoolId.CREST_EMBLEM);
		
		BaseColorID = _setting.crestBaseColor;
		PrimaryColorID = _setting.crestPrimaryColor;
	}
	
	/// <summary>
	/// The crest counts as premium if any one of its four parts is premium.
	/// </summary>
	public bool IsPremium()
	{
		return CrestStyleItem.IsPremium(setting.crestStyleId) || CrestColorTintItem.IsPremium(setting.crestBaseColor) || CrestColorTintItem.IsPremium(setting.crestPrimaryColor) || CrestEmblemItem.IsPremium(setting.crestEmblem);
	}
	
	/// <summary>
	/// Setting the id converts it to a color and pushes it to _BaseColor at once; no load is
	/// involved.
	/// </summary>
	public int BaseColorID
	{
		get
		{
			return setting.crestBaseColor;	
		}
		set
		{
			setting.crestBaseColor = value;
			BaseColor = CrestItemCommonBase.GetColorByID(value);
			renderer.material.SetColor("_BaseColor", BaseColor);
		}
	}
	
	/// <summary>
	/// Changing the style starts a new asynchronous mask load; the count keeps rising, so a visible
	/// crest stays visible while the load runs.
	/// </summary>
	public int StyleID
	{
		get
		{
			return setting.crestStyleId;
		}
		set
		{
			setting.crestStyleId = value;
			
			AssetPool.Instance.GetAsset(CrestItemCommonBase.GetResURL(value, 1), 
			                            CrestItemCommonBase.GetImageVersionByID(value, 1),
			                            OnLoadStyleTexComplete, AssetPoolId.CREST_STYLE);
			
		}
	}
	
	public int EmblemID
	{
		get
		{
			return setting.crestEmblem;
		}
		set
		{
			setting.crestEmblem = value;
			AssetPool.Instance.GetAsset(CrestItemCommonBase.GetResURL(value, 2), 
			                            CrestItemCommonBase.GetImageVersionByID(value, 2),
			                            OnLoadMainTexComplete, AssetPoolId.CREST_EMBLEM);					
		}
	}
	
	public int PrimaryColorID
	{
		get
		{
			return setting.crestPrimaryColor;
		}
		set
		{
			setting.crestPrimaryColor = value;
			PrimaryColor = CrestItemCommonBase.GetColorByID(value);
			renderer.material.SetColor("_MaskColor", PrimaryColor);
		}
	}
	
	public void OnLoadStyleTexComplete(Texture texture)
	{
		if (texture != null)
		{
			renderer.material.SetTexture("_MaskTex", texture);
			downLoadCount++;
			// Example: after enable, the style arrives first (count 1), then the emblem (count 2),
			// and _Alpha becomes 1; the arrival order does not matter.
			if(downLoadCount >= 2)
			{
				renderer.material.SetFloat("_Alpha", 1);
			}			
		}
		else
		{
			Debug.LogError("OnLoadStyleTexComplete texture is null!");
		}
	}

	public void OnLoadMainTexComplete(Texture texture)
	{
		if (texture != null)
		{
			renderer.material.SetTexture("_MainTex", texture);
			emblemTexWidth = (float) texture.width;
			emblemTexHeight = (float) texture.height;
			downLoadCount++;
			if(downLoadCount >= 2)
			{
				renderer.material.SetFloat("_Alpha", 1);
			}
		}	
		else
		{
			Debug.LogError("OnLoadMainTexComplete texture is null!");
		}
	}

	
	public CrestSetting Setting
	{
		get
		{
			return setting;
		}
	}
	
	/// <summary>
	/// True once two texture callbacks have succeeded since the last disable.
	/// </summary>
	public bool LoadingCompleted 
	{
		get
		{
			return this.downLoadCount >= 2;
		}
	}
}
