using System;
using UnityEngine;

public class CloseView : MonoBehaviour
{
    public event EventHandler<EventArgs> clickHandler;

    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// NGUI calls this on click; attach a clickHandler subscriber before the first click.
    /// </summary>
    private void OnClick()
    {
        clickHandler(this, new EventArgs());
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
