/*
 * Keeps one animated background prefab under goAniRoot and builds the material for the background
 * renderer it contains. All static methods work through _instance, which Awake sets, so an
 * AniBackground must have woken before any of them is called. Setting a background loads the
 * prefab for a path or clan (the clan overload picks one of two paths), reuses it if it is already
 * loaded, and then looks up the tagged secretary and background objects and turns particles off on
 * low-memory devices. Showing creates a new material whose texture comes from aniBgVO or the city
 * default; hiding unloads that texture and clears the material.
 */
using UnityEngine;

public class AniBackground : MonoBehaviour {
	public Camera mCamera;
	public GameObject aniCamelotPrefab;
	public GameObject aniDruidPrefab;
	public GameObject goAniRoot;

	/// <summary>
	/// Last instance to run Awake; every static method dereferences it directly.
	/// </summary>
	protected static AniBackground _instance;

	private GameObject go_secrectary;
	/// <summary>
	/// Local position of the secretary, captured after each prefab load; its z is restored when the
	/// secretary leaves the top layer.
	/// </summary>
	private Vector3 pos_secretary;

	/// <summary>
	/// When null, GetBgTexture falls back to the city background texture.
	/// </summary>
	private AniBgVO aniBgVO;

	private Renderer bgRender;
	/// <summary>
	/// Path of the prefab now under goAniRoot, compared against new requests so the same prefab is
	/// not loaded twice.
	/// </summary>
	private string prefabName;


	#region private method

	void Awake()
	{
		_instance = this;


	}

	void OnDestory()
	{
		_instance = null;
	}

	#endregion

	#region public api

	public class AniBgVO
	{
        public string prefabPath;
		public string bgPath;
	}

	public static void SetBackground(int clan)
	{
		// Cleared first so that the clan background always uses the default city texture rather
		// than one left over from an earlier AniBgVO call.
		_instance.aniBgVO = null;
		_instance._SetBackground(clan);

		_instance._showBg(true);
	}

    public static void SetBackground( AniBgVO _aniBgVO )
    {
		_instance.aniBgVO = _aniBgVO;
        _instance._SetBackground( _aniBgVO.prefabPath );

        _instance._showBg( true );
    }

	public static void Show( bool bTrue )
	{
		_instance.gameObject.SetActive(bTrue);

		_instance._showBg(bTrue);
	}

	public static void ShowSecrectary( bool bTrue)
	{
		_instance._showSecrectary(bTrue);
	}

	public static void ChangeSecretaryLayer(bool bTop)
	{
		_instance._ChangeSecretaryLayer(bTop);
	}

	#endregion


	private void _ChangeSecretaryLayer(bool bTop)
	{
		Vector3 localPos = go_secrectary.transform.localPosition;
		// Keeps x and y; bTop pulls z to -1, otherwise it goes back to the z captured at load
		// time.
		go_secrectary.transform.localPosition = new Vector3(localPos.x, localPos.y, bTop ? -1 : pos_secretary.z);
	}

    private void _showSecrectary( bool bTrue )
    {
        go_secrectary.SetActive(bTrue);
    }

	private void _showBg(bool bTrue)
	{
		// Without a renderer tagged "city_bg_clan" in the scene, both showing and hiding do
		// nothing.
		if(bgRender == null)
		{
			return ;
		}

		if(bTrue)
		{
			// A new material is built on every show, with its texture resolved by GetBgTexture at
			// that moment.
			Shader shader = Shader.Find ("Unlit/Transparent Colored") as Shader;
			bgRender.sharedMaterial = new Material(shader);

   			bgRender.sharedMaterial.mainTexture = GetBgTexture();
		}

	    // Hiding unloads the texture through Resources.UnloadAsset, then clears both the texture
	    // slot and the material.
	    if( !bTrue && bgRender.sharedMaterial != null)
		{
	        if(bgRender.sharedMaterial.mainTexture != null)
	        {
	            Resources.UnloadAsset(bgRender.sharedMaterial.mainTexture);
	            bgRender.sharedMaterial.mainTexture = null;
	        }
	        
			bgRender.sharedMaterial = null;
		}
	}

	private Texture GetBgTexture()
	{
		if(aniBgVO != null)
		{
			return TextureManager.Instance.GetTexture(aniBgVO.bgPath);
		}
		else
		{
			return TextureManager.Instance.GetCityBgTexture();
		}
	}

	private void _SetBackground(int clan)
	{
		// Every clan value other than Druid maps to the Camelot prefab.
		string prefabPath = clan == (int)ClanType.ClanType_Druid ? "Prefabs/Druid": "Prefabs/Camelot";
		_SetBackground(prefabPath);
	}


    private void _SetBackground(string _prefabPath)
	{
		// The same path with children already present returns early, keeping the current prefab,
		// secretary and renderer; a different path destroys the old children first.
		if(goAniRoot.transform.childCount > 0)
		{
			if(!string.Equals(prefabName,_prefabPath))
			{
				ReleaseChile();
			}
			else
			{
				return ;
			}
		}

		prefabName = _prefabPath;

		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		GameObject trans = Instantiate(prefab) as GameObject;
        
		trans.transform.parent = goAniRoot.transform;
		trans.transform.localPosition = Vector3.zero;
		trans.transform.localScale = Vector3.one;
        
		// The tag lookups run after instantiation so they find the objects in the newly loaded
		// prefab.
		go_secrectary = GameObject.FindGameObjectWithTag("secrectary_clan");
		pos_secretary = go_secrectary.transform.localPosition;

		bgRender = GetBgRenderer();

        DisableParticles();
	}

	private Renderer GetBgRenderer()
	{
		GameObject go = GameObject.FindGameObjectWithTag("city_bg_clan");
		Renderer result = null;
		if(go!=null)
		{
			result = go.GetComponent<Renderer>();
		}

		return result;
	}

	void DisableParticles()
	{
		// SystemInfo.systemMemorySize is in megabytes, so devices reporting 400 MB or less hide
		// every particle object.
		bool isLowMemory = SystemInfo.systemMemorySize <= 400;

		// Passing true includes inactive particle systems, so a later load on a larger device can
		// turn them back on.
		ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);

		foreach(var particle in particles)
		{
			particle.gameObject.SetActive(!isLowMemory);
		}
	}

	void ReleaseChile()
	{
		goAniRoot.DestoryAllChild();
	}

	/// <summary>
	/// Support 特殊机型设置隐藏开关 
	/// </summary>
	/// <param name="hide">If set to <c>true</c> hide.</param>
	public static void Hidden(bool hide = true)
	{
		// Hiding moves the root to (1000, 1000, 1000) in local space rather than deactivating it;
		// passing false returns it to the origin.
		_instance.goAniRoot.transform.localPosition = hide ? Vector3.one * 1000 : Vector3.zero;
	}
}
