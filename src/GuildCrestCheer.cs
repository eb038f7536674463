/*
 * Plays a crest celebration while enabled. Enabling pauses background music, plays a sound effect,
 * gives the backdrop and ray fresh materials, and starts every child TweenScale. Disabling resets
 * those tweens and resumes the music.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class GuildCrestCheer : MonoBehaviour
{


    public UITexture bg;
    public EXT_UITexture m1ray;
    public OTA_Crest mCrest;
	// Use this for initialization
	void Start () 
    {
	}


	
	// Update is called once per frame
    void Update()
    {

	}

    public void OnDisable()
    {
        // Passing true includes inactive children, the same set that OnEnable starts, so each
        // tween begins from its reset state the next time the object is enabled.
        TweenScale[] ts = this.GetComponentsInChildren<TweenScale>(true);
        foreach (var t in ts)
        {
            if (t != null)
                t.Reset();
        }

        SoundHelper.ContineBG();
    }


    public void OnEnable()
    {
        SoundHelper.PauseBG();
        SoundHelper.PlaySFX("SFX/Summon/ChestOpen", 1);


        Shader s = Shader.Find("Unlit/Transparent Colored");
        bg.material = new Material(s);
        bg.color = new Color(0, 0, 0, 1f);

        Shader ss = Shader.Find("Unlit/Transparent Colored");
        m1ray.material = new Material(ss);
        m1ray.setTexturePath("Effect/box_light_big", false);


        TweenScale[] ts = this.GetComponentsInChildren<TweenScale>(true);
        foreach (var t in ts)
        {
            if (t != null)
                t.Play(true);
        }
    }



   

    public void OnBGColliderClicked(GameObject go)
    { 
    
    }


  
}
