/*
 * When bShowScreenMask is set, it ties the shared screen mask to this dialog's active state, and
 * it offers show and close hooks for subclasses.
 */
using UnityEngine;

///用于集中处理屏障和回退键
/// 为了避免drawcall过高，直接设置mask,关闭时还原，不应该嵌套出现.
public class CommonDialog : MonoBehaviour {

    public bool bShowScreenMask = true;

	       
    void OnEnable()
    {
        if (bShowScreenMask)
        {
            MainContainer.ShowScreenMask(true);
        }
    }


    void OnDisable()
    {
        if (bShowScreenMask)
        {
            MainContainer.ShowScreenMask(false);
        }
    }


    public void ShowDialog()
    {
        this.gameObject.SetActive(true);
        OnShowDialog();
    }

    /// <summary>
    /// The close hook runs while the object is still active, before OnDisable hides the mask.
    /// </summary>
    void OnCloseClick()
    {
        OnCloseDialog();
        this.gameObject.SetActive(false);
    }

    protected virtual void OnShowDialog()
    {
    }
    protected virtual void OnCloseDialog()
    {
    }

}
