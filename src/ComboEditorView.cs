/*
 * Wraps a combo table and a reset button and turns their clicks into its own two events. Start
 * hooks the table's single-click and the "ImageButton" child's click, so neither event can fire
 * before Start runs. ComboClick carries the clicked item view's data rather than the view itself.
 * SetContent hands combo data straight to the table.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class ComboEditorView : BaseView
{
    [SerializeField]
    private ComboTableView m_cooboTable;

    public event EventHandler<SimpleEventArgs> ComboClick;//点击某个combo事件

    public event EventHandler<EventArgs> ResetClick;//reset事件

    #region override methods

    void Start()
    {
        m_cooboTable.singleClickHandler += RaiseComboClickEvent;
        UIEventListener.Get(transform.Find("ImageButton").gameObject).onClick = RaiseResetClick;
    }

    #endregion

    #region  public method

    public void SetContent(IList<ComboItemVO> combosData)
    {
        m_cooboTable.SetContent(combosData, true);       
    }
    #endregion
    public override void ActiveAnimation(bool _active = true)
    {
        // The argument is ignored, so every call scales the view from zero up to full size over
        // 0.3 seconds.
        Transform trsfm = transform;
        trsfm.transform.localScale = Vector3.zero;
        trsfm.DOScale(Vector3.one,0.3f);
    }
    #region private method

    void RaiseComboClickEvent(object sender, SimpleEventArgs eventArgs)
    {
        if (ComboClick != null)
        {
            // The table reports the item view, and subscribers get that view's data object
            // instead.
            ComboItemView view = (eventArgs.data as ComboItemView);
            ComboClick(this, new SimpleEventArgs(view.data));
        }

    }

    void RaiseResetClick(GameObject sender)
    {
        if (ResetClick != null)
            ResetClick(this, EventArgs.Empty);
    }
    #endregion
}
