/*
 * Shows a guild crest: an OTA_Crest drawn on a base texture, plus a polo sprite that can be
 * hidden. The last CrestSetting given to SetContent is kept, so that each enable, and Refresh
 * through it, reloads the base texture and reapplies that setting.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class GuildCrest : MonoBehaviour
{ 

    public EXT_UITiledSprite        crestPolo;


    public EXT_UITexture            crestBase ;
    public OTA_Crest                crest;
    /// <summary>
    /// Null until the first SetContent call; while it is null, OnEnable only loads the base
    /// texture.
    /// </summary>
    CrestSetting                    setting;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnEnable()
    {
        crestBase.setTexturePath("Texture/Guild/CrestBase", false);
        if (setting != null)
            crest.SetContent(setting);
    }

    void OnDisable()
    { 
    }

    public void Refresh()
    {
        OnEnable();
    }

    public void SetContent(int crestBaseColor,int crestPrimaryColor ,int crestEmblem ,int crestStyleId)
    {
        setting = new CrestSetting(crestBaseColor, crestPrimaryColor, crestEmblem, crestStyleId);
        crest.SetContent(setting);
    }


    public void SetContent(CrestSetting set)
    {
        setting = set;
        crest.SetContent(set);
    }

    public GameObject GetMeshGameObject()
    { 
        return crest.gameObject;
    }

    public void ShowPolo(bool bshow)
    {
        crestPolo.gameObject.SetActive(bshow);
    }

    /// <summary>
    /// These setters write straight to crest and leave setting unchanged, so a later OnEnable or
    /// Refresh reapplies the values from the last SetContent.
    /// </summary>
    public int BaseColorID
    {
        set{
           crest.BaseColorID = value;
        }
    }

    public int PrimaryColorID
    {
        set {
            crest.PrimaryColorID = value;
        }
    }

    public int StyleID
    {
         set{
              crest.StyleID = value;
        }
    }

    public int EmblemID
    {
        set{
            crest.EmblemID = value;
        }
    }


}
