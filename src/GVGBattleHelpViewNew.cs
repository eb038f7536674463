/*
 * Creates a single help panel from a prefab under the main root panel on first use and hides it
 * when the background or the close button is clicked. The Instance getter builds and caches the
 * panel, and Show turns it back on. While the panel is enabled it is registered with
 * EscapeResponseManager under the string "Close", the name of the method that hides it.
 */
using UnityEngine;

public class GVGBattleHelpViewNew : MonoBehaviour {

    public GameObject mBgCollider;
    public GameObject mCloseBtn;

    private static GVGBattleHelpViewNew _instance = null;
    public static GVGBattleHelpViewNew Instance
    {
        get {
            // Only the first access loads the prefab and later calls return the cached component;
            // a destroyed panel compares equal to null under Unity's overloaded ==, so it would be
            // built again.
            if (_instance == null) {
                Object prefab = UnityEngine.Resources.Load("Prefabs/GVG/GVGBattleHelpViewNew");
                GameObject go = Instantiate(prefab) as GameObject;

                go.transform.parent = MainContainer._instance.RootPanel.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0.0f, 0.0f, -25.0f);
                _instance = go.GetComponent<GVGBattleHelpViewNew>();
            }

            return _instance;
        }
    }

    void Start() {
        UIEventListener.Get(mBgCollider).onClick = OnClickBg;
        UIEventListener.Get(mCloseBtn).onClick = OnClickCloseBtn;
    }


    public void Show() {
        _instance.gameObject.SetActive(true);
    }

    private void OnClickBg(GameObject sender) {
        Close();
    }

    private void OnClickCloseBtn(GameObject sender) {
        Close();
    }

    void OnEnable() {
        EscapeResponseManager.RegisterResponse(gameObject, "Close", 1);
    }

    void OnDisable() {
        EscapeResponseManager.UnRegisterResponse(gameObject);
    }

    void Close() {
        gameObject.SetActive(false);
    }
}
