/*
 * Disables a button by turning off its collider and showing a mask; does nothing without a mask.
 */
using UnityEngine;


public class ButtonMask : MonoBehaviour {
    public GameObject go_mask;//遮罩
    public void EnableButton(bool bEnabled)
    {
        if (this.go_mask != null)
        {
            this.collider.enabled = bEnabled;
            this.go_mask.SetActive(!bEnabled);
        }
    }
}
