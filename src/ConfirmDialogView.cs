/*
 * Lays out the confirmation popup from a ConfirmationVO: its text, which buttons show, a small or
 * a large scrolling frame, an optional auto-answer timeout and an optional don't-show-again
 * toggle. Button clicks are bound on Awake and raised as okHandler and cancelHandler events for
 * the mediator. The frame switch shifts widgets and grows the clip area by the size difference
 * between the two backgrounds. The offsets from the last call are kept so the next call can undo
 * them first.
 */
using UnityEngine;
using System;

public class ConfirmDialogView : MonoBehaviour
{
    private ItemVO data;

    public UILabel desc;
    public UILabel bottomTips;
    public UIImageButton buttonOk;
    public UIImageButton buttonCancel;
    public UILabel okLabel;
    public UILabel cancelLabel;
    public UIDraggablePanel DraggablePanel;
    public BoxCollider DragCollider;

    public UISprite bg;
    public UISprite bigBG;

    public UIScrollBar scrollBar;
    private ToggleButton toggle_dontShowAgain;

    /// <summary>
    /// OK Handler
    /// </summary>
    public event EventHandler<EventArgs> okHandler;

    /// <summary>
    /// Cancel Handler
    /// </summary>
    public event EventHandler<EventArgs> cancelHandler;

    private float widthOffset;
    private float heightOffset;

	// Use this for initialization
    private void Awake()
    {

        PrideRo.Utils.BindButtonClickEvent(buttonOk.gameObject, "OnClickOK", this.gameObject);
        PrideRo.Utils.BindButtonClickEvent(buttonCancel.gameObject, "OnClickCancel", this.gameObject);

        Transform chk_dontshow = transform.Find("layer/ToggleButton_Circle");
        if (chk_dontshow != null)
            toggle_dontShowAgain = chk_dontshow.GetComponent<ToggleButton>();
    }

	
    /// <summary>
    /// Sets the content.
    /// </summary>
    /// <param name='data'>
    /// Data.
    /// </param>
    public void SetContent(ConfirmationVO data)
    {
        desc.text = data.description;
        bottomTips.text = data.bottomtips;

        // buttonFlag is a bit mask: 1 shows OK and 2 shows Cancel, so 3 shows both.
        bool isOk = (data.buttonFlag & 1) != 0;
        bool isCancel = (data.buttonFlag & 2) != 0;
        buttonOk.gameObject.SetActive(isOk);
        buttonCancel.gameObject.SetActive(isCancel);
        MainContainer.DisableTouch(false);

        okLabel.text = data.okKey;
        cancelLabel.text = data.cancelKey;

        desc.pivot = UIWidget.Pivot.Center;
        // Undoes the growth from the previous call, returning to the small layout before the new
        // frame type is applied.
        adjustFrame(-widthOffset, -heightOffset);

        if (data.frameType == 0)
        {
            bg.enabled = true;
            bigBG.enabled = false;
            widthOffset = 0;
            heightOffset = 0;
            scrollBar.gameObject.SetActive(false);
            desc.pivot = data.DescPivot;
        }
        else
        {
            bigBG.enabled = true;
            bg.enabled = false;
            // With a small scale x of 600 and a big one of 800, widthOffset is 200, which widens
            // the text and clip area by 200 and moves each button 100 outwards.
            widthOffset = bigBG.gameObject.transform.localScale.x - bg.gameObject.transform.localScale.x;;
            heightOffset = bigBG.gameObject.transform.localScale.y - bg.gameObject.transform.localScale.y;
            adjustFrame(widthOffset, heightOffset);
            desc.pivot = UIWidget.Pivot.Left;
            scrollBar.gameObject.SetActive(true);
        }

        DraggablePanel.ResetPosition();

        // For the small frame the text is placed at the clip area's vertical centre after the
        // panel reset.
        if (data.frameType == 0)
        {
            Vector3 pos = desc.gameObject.transform.localPosition;
            pos.y = DraggablePanel.panel.clipRange.y;
            desc.gameObject.transform.localPosition = pos;
        }


        // With no Cancel the OK button is centred; otherwise it moves left by 160 plus half the
        // width growth, giving -260 when widthOffset is 200.
        if (isCancel == false)
        {
            Vector3 pos = buttonOk.gameObject.transform.localPosition;
            pos.x = 0;
            buttonOk.gameObject.transform.localPosition = pos;
        }
        else
        {
            Vector3 pos = buttonOk.gameObject.transform.localPosition;
            pos.x = -1.60f * 100 - widthOffset / 2;
            buttonOk.gameObject.transform.localPosition = pos;
        }

        if (data.TimeOut > 0)
        {
            // When the timeout fires it acts as Cancel if that button is shown and as OK
            // otherwise.
            FPSDisplay.SetTimeout(data.TimeOut, () => { if (isCancel) { OnClickCancel(); } else { OnClickOK(); } });
        }


        if (toggle_dontShowAgain != null)
        {
            toggle_dontShowAgain.gameObject.SetActive(data.ShowToggle);
            // Unchecked on every show, so each prompt starts with the box cleared.
            toggle_dontShowAgain.isChecked = false;
        }
    }

    public void adjustFrame(float wOffset, float hOffset)
    {
        // The buttons move apart by half the width change and down by half the height change,
        // while the text moves up by the full height change.
        buttonOk.gameObject.transform.localPosition += new Vector3(-wOffset / 2, -hOffset / 2, 0);
        buttonCancel.gameObject.transform.localPosition += new Vector3(wOffset / 2, -hOffset / 2, 0);
        bottomTips.gameObject.transform.localPosition += new Vector3(0, -hOffset / 2, 0);
        desc.lineWidth += (int)wOffset;
        desc.gameObject.transform.localPosition += new Vector3(0, hOffset, 0);

        DraggablePanel.panel.clipRange += new Vector4(0, 0, wOffset, hOffset);
        DragCollider.size += new Vector3(wOffset, hOffset, 0);
    }

    #region handle input events
    /// <summary>
    /// Called when [click ok].
    /// </summary>
    public void OnClickOK()
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        okHandler(this, null);
    }

    /// <summary>
    /// Called when [click cancel].
    /// </summary>
    public void OnClickCancel()
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        cancelHandler(this, null);
    }

    public bool IsToggleChecked()
    {
        return toggle_dontShowAgain != null	&& toggle_dontShowAgain.isChecked;
    }
    #endregion
}
