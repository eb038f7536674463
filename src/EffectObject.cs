/*
 * Effect holder. When played, it loads a named asset bundle from the streaming path, instantiates
 * it under itself and destroys that instance after tick.
 */
using UnityEngine;

public class EffectObject : MonoBehaviour {


    public string effectName;
    public int tick = 1500;

    public static EffectObject CreateEffectObj(string _effectName, GameObject _parent)
    {
        EffectObject effect = null;
        effect = NGUITools.AddChild(_parent).AddComponent<EffectObject>();
        effect.name = _effectName;
        effect.effectName = _effectName;
        return effect;
        
    }

    public void asynLoad()
    {
        // An empty effectName loads nothing. Otherwise each Play spawns another instance.
        if (!string.IsNullOrEmpty(effectName))
        {
            string url = MainContainer.BuildTargetPlatform.GetStreamingPath() + effectName + ".unity3d";
            AssetPool.Instance.GetAsset(url, 1124, OnLoadCallback, AssetObjectPoolId.DEFAULT);
        }
    }

    private void OnLoadCallback(GameObject t)
    {

        if (null == t)
        {
            return;
        }
        
        GameObject go = Instantiate(t) as GameObject;
        go.transform.parent = transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = new Vector3(0, 0, 0);

        // A zero or negative tick is replaced with 5000 before the destroy is scheduled.
        tick = tick > 0 ? tick : 5000;

        FPSDisplay.SetTimeout(tick, delegate()
        {
            // The check skips an instance that was already destroyed before the timer fires.
            if (null != go)
            {
                AssetPool.Instance.DestroyObjectAsset(go);
            }
        });

    }





    public void Play() {
        asynLoad();
    }

    public void Stop() {
    }

    private void Clear()
    {
    }
}
