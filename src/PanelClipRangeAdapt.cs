using UnityEngine;

public class PanelClipRangeAdapt : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        // Example: screen height 1280 and panel y -200 give a clip height of 1080. Computed once
        // in Start, so later screen changes are not followed.
        float height = UIRoot.screenHeight - Mathf.Abs(transform.localPosition.y);      //剪裁高度 = 屏幕高度 - panel的y坐标

        UIPanel panel = this.GetComponent<UIPanel>();
        if (null != panel)
        {
            var cliprange = panel.clipRange;
            cliprange.w = height;
            // The clip rect is centered, so moving its center down by half the height makes it run
            // from the panel origin downward.
            cliprange.y = -height/2;                                                     // !!! 中心点在中心 !!!   !!!关键
            panel.clipRange = cliprange;
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
