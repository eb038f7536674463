/*
 * Drives the screen shown while OTA bundles download. SetContent chooses a background, resets the
 * counters and starts OTAResourceManager's DownloadAndCache coroutine with a callback. Each
 * callback counts a finished bundle, updates the label and slider, and reports to actionHandler.
 * Once the count passes maxCount, JumpPage sends a close or complete action, depending on
 * downloadingMode. OnDisable releases the sprites, the shared atlas and the OTA scene.
 */
using System.Collections;
using System.Collections.Generic;

using PrivetorLab.Core;

using PrideRo;

using UnityEngine;

public class OTADownloadingView : MonoBehaviour
{
	public const string AC_LAUNCH_OTA_CLOSE = "close";
	public const string AC_INGAME_OTA_COMPLETE = "complete";

	public const string AC_FINISH_ONE_CARD = "finish_one_card";
	public IActionHandler actionHandler;


	private List<OTABundleVO> data_;

	private int maxCount = 0;
	private int finishCount = 0;

	public UILabel msgShow;

	public GameObject[] scenes;
	public GameObject comboSpriteObj;
	public GameObject evolveSpriteObj;
	public GameObject bossTowerSpriteObj;

	private UISprite comboSpriteBG;
	private UISprite evolveSpriteBG;
	private UISprite bossTowerSpriteBG;

	public UISlider progress;

	public int downloadingMode;

	private int sceneIndex = 0;    //0:combo, 1:evolve, 2:bosstower
	private float beginTime = 0.0f;

	public OTADownloadingScene OTAScene;

	private void OnEnable()
	{
		
	}




	private void OnDisable()
	{

		if (comboSpriteBG != null)
		{
			comboSpriteBG.spriteName = string.Empty;
			comboSpriteBG.atlas = null;
		}
		if(evolveSpriteBG != null)
		{
			evolveSpriteBG.spriteName = string.Empty;
			evolveSpriteBG.atlas = null;
		}
		if(bossTowerSpriteBG != null)
		{
			bossTowerSpriteBG.spriteName = string.Empty;
			bossTowerSpriteBG.atlas = null;
		}	

		AtlasHelper.ReleaseAtlas("UI/OTALoadingBG");

		OTAScene.Release();
		OTAScene.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each UISprite is fetched once, or added if missing, then pointed at the shared atlas. Scene
	/// values other than 0, 1 and 2 change nothing.
	/// </summary>
	private void SetDefaultSprite(int scene)
	{
		switch (scene)
		{
			case 0:	//combo
			{
				if(comboSpriteBG == null)
				{
					comboSpriteBG = comboSpriteObj.GetComponent<UISprite>();
					if(comboSpriteBG == null)
					{
						comboSpriteBG = comboSpriteObj.AddComponent<UISprite>();
					}
				}
				comboSpriteBG.enabled = true;
				comboSpriteBG.spriteName = "loading_ota_1";
				AtlasHelper.SetAtlas(ref comboSpriteBG, "UI/OTALoadingBG");
				comboSpriteBG.UpdateUVs(true);

				break;
			}
			case 1:	//evolve
			{
				if(evolveSpriteBG == null)
				{
					evolveSpriteBG = evolveSpriteObj.GetComponent<UISprite>();
					if(evolveSpriteBG == null)
					{
						evolveSpriteBG = evolveSpriteObj.AddComponent<UISprite>();
					}
				}
				evolveSpriteBG.enabled = true;
				evolveSpriteBG.spriteName = "loading_ota_1";
				AtlasHelper.SetAtlas(ref evolveSpriteBG, "UI/OTALoadingBG");
				evolveSpriteBG.UpdateUVs(true);
			
				break;
			}
			case 2:	//bosstower
			{
				if(bossTowerSpriteBG == null)
				{
					bossTowerSpriteBG = bossTowerSpriteObj.GetComponent<UISprite>();
					if(bossTowerSpriteBG == null)
					{
						bossTowerSpriteBG = bossTowerSpriteObj.AddComponent<UISprite>();
					}
				}
				bossTowerSpriteBG.enabled = true;
				bossTowerSpriteBG.spriteName = "loading_ota_3";
				AtlasHelper.SetAtlas(ref bossTowerSpriteBG, "UI/OTALoadingBG");
				bossTowerSpriteBG.UpdateUVs(true);
			
				break;
			}
		}
	}

	/// <summary>
	/// If Unity's cache is not ready, the default background is used.
	/// </summary>
	private void SetLoadingBG()
	{
		bool cache_ready = Caching.ready;

		if (cache_ready == false)
		{
			SetDefaultSpriteBG();
		}
		else
		{
			List<string> rand_list = new List<string>();
			int random_num_loading_bg = 0;
			LoadingBGConfig[] loading_BG_config_array = null;
			
			//get loading-bg-name-list
			if (GDSProxy.Instance.gdsVO.OTALoadingBGsConfig != null)
			{
				random_num_loading_bg = GDSProxy.Instance.gdsVO.OTALoadingBGsConfig.Length;
				loading_BG_config_array = GDSProxy.Instance.gdsVO.OTALoadingBGsConfig;
				
				//get rand_list content
				for (int i = 0; i < random_num_loading_bg; i++)
				{
					rand_list.Add(loading_BG_config_array[i].OTALoadingBGName);
				}
			}
			
			
			//check downloaded or not
			for (int i = 0; i < rand_list.Count; )
			{
				int version = GDSProxy.Instance.GetOTAResVersion(rand_list[i], "4");
				string url = OTA_UITexture.GetMiscResURL(rand_list[i]);
				
				if(!Caching.IsVersionCached(url, version))
				{
					rand_list.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			
			//refine
			int add_up_weight = 1;

			//decide ...
			int rand_count = rand_list.Count;
			if(rand_count == 0)
			{
				SetDefaultSpriteBG();
			}
			else
			{
				// Random.Range with int bounds excludes the maximum. The result is 0 to 9, and
				// only 0 is below add_up_weight 1, so about one time in ten the default background
				// is used even when cached candidates exist.
				int interval_rand = Random.Range(0, 10);	//NOTE: interval_rand << [0, 9]

				if(interval_rand < (0 + add_up_weight))
				{
					SetDefaultSpriteBG();
				}
				else
				{
					int rand = Random.Range(0, rand_count);	//NOTE: rand << [0, rand_count)
					int index = 0;
					string bg_name = rand_list[rand];
					
					// Finds the first config entry with the chosen name to supply its subtitle and
					// description keys.
					for (int i = 0; i < loading_BG_config_array.Length; i++)
					{
						if (loading_BG_config_array[i].OTALoadingBGName == bg_name)
						{
							index = i;
							break;
						}
					}
					
					OTAScene.SetContent(bg_name, loading_BG_config_array[index].OTALoadingSubtitleKey, loading_BG_config_array[index].OTALoadingDescKey);
					OTAScene.gameObject.SetActive(true);
				}
			}
			
			rand_list = null;
		}
	}

	private void SetDefaultSpriteBG()
	{
		// The scene is fixed at 0, so only scenes[0] is activated and every other non-null scene
		// is hidden.
		int scene = 0;
		
		//sprite Set
		SetDefaultSprite(scene);
		
		//scene set
		for (int i = 0; i < scenes.Length; i++)
		{
			if (scenes[i] != null)
			{
				scenes[i].SetActive(i == scene);
			}
		}
	}

	public void SetContent(List<OTABundleVO> otaList, int mode = 0)
	{
		data_ = otaList;
		
		SetLoadingBG();

        downloadingMode = mode;
		
		// maxCount is floored at 1, so the slider division never divides by zero. An empty list
		// shows "0 / 1".
		maxCount = data_.Count;
		if(maxCount < 1)
		{
			maxCount = 1;
		}

		finishCount = 0;
		UpdateMsg();

		beginTime = Time.realtimeSinceStartup;

		DownloadAndCache(false);
	}


	private void DownloadAndCache(bool bCache)
	{
		 // States 0, 1 and 2 each count one finished bundle. Any other state is not counted but is
		 // still reported. Every report carries the bundle count so far and the seconds elapsed
		 // since SetContent.
		 System.Action<int> cb = delegate(int state) 
		{
			switch (state) 
			{
			    case 0:
				{
					finishCount ++;
					UpdateMsg();
					break;
				}
				case 1:
				{
					finishCount ++;
					UpdateMsg();
					break;
				}
                case 2:
				{
					finishCount ++;
					UpdateMsg();
					break;
				}
            }

            if (actionHandler != null)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>();

                attributes["BGType"] = sceneIndex.ToString();
                attributes["index"] = finishCount.ToString();
                attributes["time"]  = (Time.realtimeSinceStartup - beginTime).ToString();


                actionHandler.handleAction(AC_FINISH_ONE_CARD, attributes, this);
            }

            return;
        };

		OTAResourceManager.Instance().StartCoroutine(OTAResourceManager.Instance().DownloadAndCache(data_, cb, bCache));
	}

	public void UpdateMsg()
	{
		bool hasDownloadFinish = false;
		// The finish branch needs finishCount to exceed maxCount, not just equal it. With maxCount
		// 3, the third callback shows "3 / 3" and the fourth starts JumpPage.
		if(finishCount > maxCount)
		{
			hasDownloadFinish = true;
		}
		else
		{
			msgShow.text = DataStr.getString("common.ota.downloading") + " " + finishCount.ToString() + " / " + maxCount.ToString();
			
			progress.sliderValue = (float)finishCount / (float)maxCount;
		}

		this.collider.enabled = false;
		if (hasDownloadFinish)
		{
			StartCoroutine(JumpPage(this.downloadingMode));
		}
	}

	/// <summary>
	/// Waits one frame, then mode 0 sends "close" and mode 1 sends "complete". Other modes send
	/// nothing.
	/// </summary>
	IEnumerator JumpPage(int downloadingMode)
	{
		yield return 0;

		switch (downloadingMode)
		{	
			case 0:	//launch
				{
					this.collider.enabled = false;
					if(actionHandler != null)
					{
						actionHandler.handleAction(OTADownloadingView.AC_LAUNCH_OTA_CLOSE, null, this);
					}
					break;
				}
			case 1:	//in game
				{
					this.collider.enabled = false;
					if(actionHandler != null)
					{
						actionHandler.handleAction(OTADownloadingView.AC_INGAME_OTA_COMPLETE, null, this);
					}
					break;
				}
			default: break;
		}
	}

	protected void OnClick()
	{
	}
}
