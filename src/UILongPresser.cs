/*
 * Turns an NGUI press into repeated beats. Pressing fires a beat with count 0 and then
 * OnPressHandler. Holding fires a beat with a rising count every CheckDuration seconds from
 * Update, and releasing fires OnRelaseHandler.
 */
using UnityEngine;
using System;

public class UILongPresser : MonoBehaviour {

    public event EventHandler<SimpleEventArgs> updateHandler;
    public event EventHandler<EventArgs> OnRelaseHandler;
    public event EventHandler<EventArgs> OnPressHandler;

    public float  CheckDuration = 0.1f;
    float mDelta;
    int nCount = 0;

    bool isTouchOver = true;

    void Update()
    {
        if (isTouchOver)
        {
            return;
        }

        mDelta += Time.deltaTime;
        if (mDelta > CheckDuration)
        {
            // Subtracting keeps the leftover time, so beats stay on the CheckDuration grid; at
            // most one beat fires per frame.
            mDelta -= CheckDuration;
            ++ nCount;
            OnBeat();
        }
  
    }

    void OnPress(bool isPressed)
    {
        // The release event fires only after a tracked press.
        if (!isTouchOver && !isPressed && OnRelaseHandler != null)
        {
            OnRelaseHandler(this, new EventArgs());
        }

        isTouchOver = !isPressed;
        if (isPressed)
        {            
            mDelta = 0;
            nCount = 0;
            OnBeat(); 
            if (OnPressHandler != null)
            {
                OnPressHandler(this, new EventArgs());
            }
        }
    }

    public void OnBeat()
    {
        if (updateHandler != null)
        {
            updateHandler(this, new SimpleEventArgs(nCount));
        }
    }
}
