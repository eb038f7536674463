/*
 * Base for panels that slide in from above and back out with iTween: startDrop places the panel
 * and tweens it down, startPop tweens it up, and each tween's completion raises pushFinishHandler
 * or popFinishHandler. Subclasses supply SetContent, ClearContent and GetName, and ClearContent
 * runs when the pop finishes.
 */
using System;
using UnityEngine;


public abstract class DropDownItem : MonoBehaviour
{
    public event EventHandler pushFinishHandler;
    public event EventHandler popFinishHandler;

    protected bool isDropFinished = false;

    /// <summary>
    /// The building data of this item will be shared with other Mediators.
    /// For example, the upgrade UI and the "full screen" attack preview UI of a target building
    /// </summary>
    public GvGBuildingData SelectedBuildingData;
   

	// Use this for initialization
	void Start () {
	  
	}

    public virtual void SetContent(object content) { }

    public virtual void ClearContent() { }

    public void startDrop()
    {
        isDropFinished = false;

        // The resting spot depends on screen size, e.g. a width of 1136 gives x 109; the panel
        // then starts 640 higher and drops into place.
        this.transform.localPosition = new Vector3((UIRoot.screenWidth - 918f) * 0.5f, (UIRoot.screenHeight - 510f) * -0.5f, this.transform.localPosition.z);
        Vector3 finalPosition = this.transform.localPosition;
        Vector3 tempPosition = finalPosition;
        tempPosition.y += 640f;
        this.gameObject.transform.localPosition = tempPosition;

        // oncomplete names onDropFinished, so renaming that method stops the finish event; touch
        // is disabled for 1 while the tween runs.
        iTween.MoveTo(this.gameObject, iTween.Hash("name", "dropping", "islocal", true, "position", finalPosition, "time", 1f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "onDropFinished"));
        MainContainer.DisableTouchForAWhile(1);
    }

    public void startPop()
    {
        Vector3 tempPosition = this.gameObject.transform.localPosition;
        // Moves up by the same 640 it dropped, starting from wherever the panel is now.
        tempPosition.y += 640f;
       
        iTween.MoveTo(this.gameObject, iTween.Hash("name", "poping", "islocal", true, "position", tempPosition, "time", 1f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "onPopFinished"));
        MainContainer.DisableTouchForAWhile(1);
    }

    public virtual void onDropFinished()
    {
        isDropFinished = true;

        if (pushFinishHandler != null)
        {
            pushFinishHandler(this, EventArgs.Empty);
        }
    }

    

    public virtual void onPopFinished()
    {
        // Content is cleared before listeners hear of the pop.
        ClearContent();

        if (popFinishHandler != null)
        {
            popFinishHandler(this, EventArgs.Empty);
        }
    }

    public void onCloseClick()
    {
        startPop();
    }

    public abstract string GetName();
}
