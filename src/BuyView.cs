using UnityEngine;
using System;

public class BuyView : MonoBehaviour {

	public event EventHandler<EventArgs> clickHandler;

    // Use this for initialization
	void Start () 
	{	
	}

	/// <summary>
	/// NGUI calls this on click; attach a clickHandler subscriber before the first click.
	/// </summary>
	void  OnClick()
    {
        clickHandler(this, new EventArgs());
    }

    // Update is called once per frame
    void Update () 
    {
	}
}
