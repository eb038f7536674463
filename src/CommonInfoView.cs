using UnityEngine;

public class CommonInfoView : MonoBehaviour
{
    private CommonInfoTipVO data;

    public UILabel desc;

    private void Awake()
    {

    }

    private void OnEnable()
    {

    }

    // Update is called once per frame
    private void Update()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }


    /// <summary>
    /// Sets the content.
    /// </summary>
    /// <param name='data'>
    /// Data.
    /// </param>
    public void SetContent(CommonInfoTipVO data)
    {
        //set Z
        Vector3 pos = gameObject.transform.localPosition;
        // data must be non-null. Its z sets this tip's depth against other views.
        pos.z = data.z;
        gameObject.transform.localPosition = pos;
        //set text infomation
        desc.text = data.infoText;
        //set length to display
        if (data.showTime > 0)
        {
            // showTime only delays the fade-out; 0 or less keeps the tween's own delay. A
            // TweenAlpha component is required.
            gameObject.GetComponent<TweenAlpha>().delay = data.showTime;
        }
    }

    public void FadeOutFinished(){
        gameObject.SetActive(false);
        // Reset so the next showing starts the fade from the beginning.
        gameObject.GetComponent<TweenAlpha>().Reset();
    }
}
