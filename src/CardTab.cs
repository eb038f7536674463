/*
 * Relays a tab click to tabClickHandler subscribers, passing itself as sender and null event
 * arguments.
 */
using System;
using UnityEngine;

public class CardTab : MonoBehaviour
{
    public UISprite sp_icon;

    public int mIndex;

    public event EventHandler<SimpleEventArgs> tabClickHandler;

    public void Awake()
    {
    }

    public void OnEnable()
    {
    }

    public void Start()
    {
    }

    public void OnTabClick()
    {
        HDebug.Log("Tab is clicked...\n");

        // The check skips raising the event when nobody has subscribed.
        if (this.tabClickHandler != null)
        {
            this.tabClickHandler(this, null);
        }
    }
}
