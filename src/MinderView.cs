/*
 * Plays a scale tween on enable, then replays a child position tween from its finish callback
 * until a click or ten passes, then reverses the scale.
 */
using UnityEngine;

public class MinderView : MonoBehaviour
{
    private TweenScale aniScale;
    private TweenPosition aniPosition;

    private int nCount;
    private bool bStop;

    private void Awake()
    {
        aniScale = GetComponent<TweenScale>();

        aniPosition = GetComponentInChildren<TweenPosition>();
        aniPosition.eventReceiver = gameObject;
        // The tween calls this method by name on this object, so renaming OnPingpongOver stops the
        // loop.
        aniPosition.callWhenFinished = "OnPingpongOver";
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClick()
    {
        bStop = true;
    }

    private void OnEnable()
    {
        bStop = false;

        nCount = 0;

        aniScale.Play(true);
        aniPosition.Toggle();
    }

    private void OnDisable()
    {
    }

    public void OnPingpongOver()
    {
        // The pre-increment counts this pass, so the tenth finish stops it: nCount 9 becomes 10.
        if (bStop || ++nCount == 10)
        {
            aniScale.Play(false);
            return;
        }

        aniPosition.Toggle();
    }

    public void ShowTip()
    {

        gameObject.SetActive(true);
    }
}
