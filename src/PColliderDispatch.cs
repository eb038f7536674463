/*
 * Passes press and drag input up the hierarchy as K_OnPress and K_OnDrag. When enabled, it can
 * instead let a UIDragPanelContents on this object handle steep drags. The first drag of each
 * press fixes the choice until the next press or release.
 */
using UnityEngine;

public class PColliderDispatch : MonoBehaviour {

    public bool useDragPCVector = false;

    public float vectorAngle = 60;

    UIDragPanelContents dragPC;

    void Start()
    {
    }

    void OnEnable()
    {
        dragPC = GetComponent<UIDragPanelContents>();
        if(dragPC==null)
        {
            // Without a drag panel component, steep-drag handing off is turned off.
            useDragPCVector = false;
        }
    }

    public bool checkStarted = false;

    public bool toDragPC = false;

    void OnPress(bool isDown)
    {
        SendMessageUpwards("K_OnPress", isDown);
        // Each press or release resets the choice and re-enables the drag panel.
        checkStarted = false;
        SetDragPCEnable(true);
        Debug.Log("PConlliderDispatch OnPress:" + isDown);
    }

    void OnDrag(Vector2 v2)
    {
        float oA = 0;

        if(v2.magnitude != 0)
        {
            // Angle from the horizontal in degrees: for example (1, 1) gives 45 and (0, 5) gives
            // 90. A zero vector stays 0.
            oA = Mathf.Abs(v2.y / v2.magnitude);

            oA = Mathf.Asin(oA) * 180.0f / 3.141592653f;
        }

        if(!checkStarted)
        {
            checkStarted = true;

            // Only a first drag at or above vectorAngle goes to the drag panel; with the default
            // of 60, a 45-degree drag is passed upward instead.
            if (useDragPCVector && oA >= vectorAngle && dragPC != null)
            {
                toDragPC = true;
            }
            else
            {
                toDragPC = false;
            }

            Debug.Log("PConlliderDispatch OnDrag  start:" + v2 + "   toDragPC:" + toDragPC + " Angle:" + oA);

        }

        if(!toDragPC)
        {
            // The drag panel is disabled while drags are passed upward, so it does not scroll at
            // the same time.
            SetDragPCEnable(false);

            SendMessageUpwards("K_OnDrag", v2);
        }
    }


    void SetDragPCEnable(bool enable)
    {
        if(dragPC!=null)
        {
            dragPC.enabled = enable;
        }
    }

}
