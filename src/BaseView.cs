/*
 * Defines the base for panel views, which talk to a mediator over two channels: Sender for
 * name/body messages and ViewEvent for EventArgs objects. Init runs once per instance: it starts
 * an optional IViewInitCoroutine coroutine, then runs InitView, then raises ViewFinieshdEvent.
 * Showing or closing a view toggles the shared screen mask when a subclass turns showBlackMask on.
 * BaseViewEvent holds event name constants.
 */
using System;
using UnityEngine;
using Fenverix.Interface;

/**
 * 视图基类
 */

public abstract class BaseView : MonoBehaviour, IMediatorSender
{
#pragma warning disable 67
    public event Action<string, object> Sender;
#pragma warning restore 67

    public EventHandler<EventArgs> ViewEvent;
    public event EventHandler<EventArgs> ViewFinieshdEvent;

    public bool IsInited { get; private set; }

    protected virtual bool showBlackMask { get; private set; }

    protected void SendMsg(string _msgName, object _msgBody = null)
    {
        // Throws when no mediator has subscribed, so the view must be hooked up before sending, as
        // BaseMediator.InitView does before calling Init.
        if (Sender == null)
        {
            throw new System.NullReferenceException();
        }
        Sender(_msgName, _msgBody);
    }

    public virtual void ShowView()
    {
        ShowBlackMask();
    }

    public virtual void CloseView()
    {
        ShowBlackMask(false);
        // Hides the mask first, then asks the mediator to close the module through the
        // constants_close message.
        SendMsg("constants_close", null);
    }

    private void ShowBlackMask(bool _show = true)
    {
        if (showBlackMask)
        {
            MainContainer.ShowScreeMaskWhitCounter(this, _show, false, 0f, 0.7f, null);
        }
    }

    protected void RaiseViewEvent(EventArgs _args = null)
    {
        // ViewEvent is a plain public delegate field rather than an event, so null means no
        // listener and the raise is skipped.
        if (ViewEvent != null) ViewEvent(this, _args);
    }

    protected void RaiseViewEvent(string eventArgs, object eventBoby = null)
    {
        this.RaiseViewEvent(new NotificationArgs(eventArgs, eventBoby));
    }

    /// <summary>
    /// 初始化视图
    /// </summary>
    protected virtual void InitView()
    {
    }

    public virtual void ActiveAnimation(bool _active = true) { }
    /// <summary>
    /// 初始化视图
    /// </summary>
    public void Init()
    {
        if (!IsInited)
        {
            var initCoroutine = this as IViewInitCoroutine;
            if (initCoroutine != null)
            {
                // The coroutine is only started here; InitView and ViewFinieshdEvent run straight
                // after without waiting for it to finish.
                StartCoroutine(initCoroutine.ViewInit());
            }
            InitView();
            if (ViewFinieshdEvent != null)
            {
                ViewFinieshdEvent(this, null);
            }
            // Set last, so any later Init call does nothing.
            IsInited = true;
        }
    }
}

public class BaseViewEvent
{
    public const string INIT_FINISHED = "init_finished";
    public const string OPEN = "base_view_event_open";
    public const string CLOSE = "base_view_event_close";
    public const string PAUSE = "base_view_event_pause";
    public const string RESUME = "base_view_event_resume";
    public const string DESTROY = "base_view_event_destroy";
    public const string HANGON = "base_view_event_hangon";
}
