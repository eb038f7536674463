/*
 * Raises clickHandler, with itself as sender, when Unity delivers OnClick.
 */
using UnityEngine;
using System;

public class FTEClickHandler : MonoBehaviour
{
    public event EventHandler<EventArgs> clickHandler;

    public string data;

    private void OnClick()
    {
        clickHandler(this, new EventArgs());
    }
}
