/*
 * Relays press, drag and scroll messages sent to this GameObject to subscribers through C# events,
 * passing each one on only while the component is enabled and its object is active.
 */
using UnityEngine;
using System;

public class DragControl : MonoBehaviour {
    public event Action<bool> PressEvent;
    public event Action<Vector2> DragEvent;
    public event Action<float> ScrollEvent;

    void OnPress(bool pressed){
        if (enabled && NGUITools.GetActive(gameObject) && PressEvent != null){
            PressEvent(pressed);
        }
    }

    void OnDrag(Vector2 delta){
        if (enabled && NGUITools.GetActive(gameObject) && DragEvent != null){
            DragEvent(delta);
        }
    }

    void OnScroll(float delta){
        if (enabled && NGUITools.GetActive(gameObject) && ScrollEvent != null){
            ScrollEvent(delta);
        }
    }
}
