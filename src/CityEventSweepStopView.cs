using System;
using UnityEngine;

/// <summary>
/// Asks whether to stop the running city event sweep: okHandler stops it, the cancel button closes the dialog.
/// </summary>
public class CityEventSweepStopView : MonoBehaviour
{
    public GameObject okButton;
    public GameObject cancelButton;

    public event EventHandler<SimpleEventArgs> okHandler;

    void Awake()
    {
        UIEventListener.Get(okButton).onClick = delegate { okHandler(this, new SimpleEventArgs()); };
        UIEventListener.Get(cancelButton).onClick = delegate { Show(false); };
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
        MainContainer.ShowScreenMask(show, false, false);
    }
}
