/*
 * Shrinks particle effects on screens narrower than a 1136x640 design aspect. Awake records the
 * local scale of every ParticleSystem under this object, inactive ones included. Start scales each
 * one by current aspect over design aspect, or restores the recorded scale on wider screens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIParitcleScale : MonoBehaviour {

    List<ScaleData> scaleDatas;
	void Awake () {
        scaleDatas = new List<ScaleData>();
        ParticleSystem[] particlesToScale = transform.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem particle in particlesToScale)
        {
            scaleDatas.Add(new ScaleData() { transform = particle.transform, beginScale = particle.transform.localScale });
        }
    }

    void Start()
    {
        Resize();
    }

    void Resize()
    {
        float designScreenWidth = 1136;
        float designScreenHeight = 640;

        float designScreenRadio = designScreenWidth /designScreenHeight;
        float curScreenRadio = (float)Screen.width / Screen.height;

        foreach (ScaleData data in scaleDatas)
        {
            // Entries whose transform has been destroyed are skipped.
            if (data.transform != null)
            {
                // For example, 1024x768 gives 1.333 against 1.775, so each recorded scale is
                // multiplied by about 0.75.
                if (curScreenRadio < designScreenRadio)
                {
                    float offset = curScreenRadio / designScreenRadio;
                    data.transform.localScale = data.beginScale * offset;
                }
                else
                {
                    data.transform.localScale = data.beginScale;
                }
            }
        }
    }

    class ScaleData
    {
        public Transform transform;
        public Vector3 beginScale = Vector3.one;
    }
   
}
