/*
 * Carries named notifications from views to mediators and ties one BaseView prefab to the module
 * stack. The constructor reads the BaseView component from the given GameObject and names the
 * mediator after its lowercased runtime type. InitView creates the view under the root panel only
 * when none exists, hooks both view channels (Sender and ViewEvent) to overridable handlers, and
 * registers the panel with MainContainer on the first creation only. SafePush and SafePop guard
 * the inherited push and pop with isActive, and OnModulePopup destroys the view's GameObject.
 */
using System;
using System.Collections.Specialized;

/**
 * MonoBehaviour 视图的 Mediator 基类
 */

public class NotificationArgs : EventArgs
{
    public NotificationArgs(string _name = null, object _body = null)
    {
        EventName = _name;
        EventBody = _body;
    }

    public string EventName { get; set; }

    public object EventBody { get; set; }
}

public class NotificationStructArgs<T> : EventArgs where T : struct
{
    /// <summary>
    /// The Optional and DefaultParameterValue attributes let callers omit both arguments; an
    /// omitted _body arrives as default(T).
    /// </summary>
    public NotificationStructArgs([System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(null)]string _name, [System.Runtime.InteropServices.Optional]T _body)
    {
        EventName = _name;
        EventBody = _body;
    }

    public string EventName { get; set; }

    public T EventBody { get; set; }
}

public abstract class BaseMediator : ModuleMediator
{
    /// <summary>
    /// Maps a notification name to its handler; ListDictionary.Add throws ArgumentException when
    /// the same name is added twice.
    /// </summary>
    private ListDictionary m_notificationHandler = new ListDictionary();

    /// <summary>
    /// Stays true until the first view is created, so MainContainer.initPanel runs once per
    /// mediator even if InitView later creates another view.
    /// </summary>
    private bool m_firstInit = true;

    public BaseMediator(object view) : base(null, view)
    {
        // view must be a GameObject carrying a BaseView; any other object makes the as-cast null
        // and this line throws.
        ViewPrefab = (view as UnityEngine.GameObject).GetComponent<BaseView>();
        // Example: a subclass named ShopMediator gets the name "shopmediator".
        m_mediatorName = this.GetType().Name.ToLower();
    }


    protected BaseView ViewPrefab { get; private set; }

    protected BaseView View { get; set; }

    public override string GetModuleName()
    {
        return MediatorName;
    }

    protected PureMVC.Patterns.Facade Facade { get { return base.Facade as PureMVC.Patterns.Facade; } }

    protected void AddNotificationHandler(string _name, Action<PureMVC.Interfaces.INotification> _commonHandler, Action<PureMVC.Interfaces.INotification> _serverResonseHandler)
    {
        m_notificationHandler.Add(_name, _commonHandler);
    }

    protected virtual void InitView(Action<BaseView> _initFinished = null)
    {
        // Creates and wires a view only when none exists, so repeated calls neither instantiate
        // again nor subscribe handlers twice; the callback and InitFinished still run on every
        // call.
        if (View == null)
        {
            View = InstantiateHelper.Instantiate<BaseView>(MainContainerUtils.GetRootPanel(), ViewPrefab, false);
            // Sender is hooked before Init because a view's InitView may call SendMsg, which
            // throws when Sender has no subscriber.
            View.Sender += ViewEventHandler;
            View.Init();
            ViewComponent = View;
            View.ViewEvent += ViewEventWrapper;

            if (m_firstInit)
            {
                MainContainer._instance.initPanel(View, GetModuleName(), true);
                m_firstInit = false;
            }
        }

        if (_initFinished != null)
        {
            _initFinished(View);
        }

        InitFinished();
    }

    protected virtual void ReleaseView()
    {
        UnityEngine.Object.Destroy(View.gameObject);
    }

    protected void SafePush(bool _needShowBottom = false)
    {
        // Skips when already active, so a second push neither stacks the module again nor
        // reinitialises the view.
        if (!isActive)
        {
            InitView(null);
            base.Push(_needShowBottom);
        }
    }

    protected void SafePop(bool showNext = true, bool needRelease = true)
    {
        if (isActive)
        {
            Pop(showNext);
        }
    }

    protected virtual void ViewEventHandler(string _msgName, object _msgBody) { }

    /// <summary>
    /// Passes on only NotificationArgs; other EventArgs, including the null sent by a bare
    /// RaiseViewEvent(), are dropped.
    /// </summary>
    protected virtual void ViewEventWrapper(object _sender, EventArgs _args)
    {
        NotificationArgs _msgArgs = _args as NotificationArgs;
        if (_msgArgs != null)
        {
            ViewEventHandler(_sender, _msgArgs);
        }
    }

    protected virtual void ViewEventHandler(object _sender, NotificationArgs _args)
    {

    }

    public override void OnModulePopup()
    {
        ReleaseView();
    }

    [Obsolete("This is Obsolete,use SafePush() please !")]
    protected new void Push(bool needBottom = false)
    {
        SafePush(needBottom);
    }

    protected virtual void InitFinished() { }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        // View must already exist here; switching in before InitView has created it throws.
        View.ActiveAnimation();
    }
}
