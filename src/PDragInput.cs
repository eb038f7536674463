/*
 * Turns presses on a UIInput area into drags once the pointer has moved far enough. It passes
 * presses upward as K_OnPress and, once dragging, drags as K_OnDrag, with the input disabled
 * during the drag.
 */
using UnityEngine;
using PrivetorLab.Core;

public class PDragInput : MonoBehaviour {

    public UIInput input;

    public bool isDraging = false;
    public Vector2 offsetV2;

    public float dragDis=30f;

    void OnPress(bool isDown)
    {
        SendMessageUpwards("K_OnPress", isDown);
        if(isDown)
        {
            offsetV2=Vector2.zero;
            this.isDraging = false;

        }
        else
        {
            Coroutines.NextFrame(()=>{

              SetInputEnable(true);

            });
        }
    }

    void OnDrag(Vector2 v2)
    {
        // The offset is a vector sum since the press. Moves of (10,0), (15,0) and (10,0) reach 35
        // and pass the default 30 on the third, while (20,0) then (-20,0) cancel to zero.
        offsetV2 += v2;

        if(offsetV2.magnitude >= dragDis)
        {
            isDraging = true;
            SetInputEnable(false);
        }

        if(isDraging)
        {
            // The drag that crosses the threshold is itself forwarded, along with all later ones
            // until the next press.
            SendMessageUpwards("K_OnDrag", v2);
        }
    }

    protected void SetInputEnable(bool enable)
    {
        if (input != null)
        {
            this.input.enabled = enable;
        }
    }

}
