/*
 * Forwards drag moves and drag end from a UIClicker to the UIDraggablePages in its parents,
 * passing the clicker's mOffset each time, and reports single clicks through OnSingleClicked.
 * Start looks up the container when none is assigned.
 */
using UnityEngine;

public class UIDraggablePagesClicker : UIClicker
{
    public UIDraggablePages DraggablePagesContainer;
    

    void Start()
    {
        if (DraggablePagesContainer == null )
        {
            DraggablePagesContainer = NGUITools.FindInParents<UIDraggablePages>(gameObject);
       
        }
    }

    public override void OnDragging()
    {
        if (DraggablePagesContainer != null)
        {
            DraggablePagesContainer.OnDragging(mOffset);
        }
    }
    public override void OnDragOver()
    {
        if (DraggablePagesContainer != null )
        {
            DraggablePagesContainer.OnDraggOver(mOffset);
        }
    }

    public delegate void SingleClickDelegate();
    public SingleClickDelegate OnSingleClicked;
    public override void OnSingleClick()
    {
        if (OnSingleClicked != null)
        {
            OnSingleClicked();
        }
    }
}
