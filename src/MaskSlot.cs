/*
 * Base slot with a clickable mask. Start binds the mask's click to OnMaskClick, which calls the
 * overridable SetActive(true) and then raises maskClickHandler if anything is subscribed.
 * Subclasses such as FollowerSlot decide what SetActive shows.
 */
using UnityEngine;
using PrideRo;

public class MaskSlot : MonoBehaviour
{

    public GameObject mask;
    public GameObject shine;

    public event System.EventHandler<System.EventArgs> maskClickHandler;

    void Awake()
    {

    }
    public virtual void Start()
    {
        // The handler is passed by name as a string, which matches OnMaskClick below.
        PrideRo.Utils.BindButtonClickEvent(mask, "OnMaskClick", this.gameObject);
    }

    void Update()
    {

    }

    void OnMaskClick()
    {
        SetActive(true);
        if (maskClickHandler != null)
        {
            maskClickHandler(this, new System.EventArgs());
        }
    }

    public virtual void SetActive(bool flag)
    {
    }
}
