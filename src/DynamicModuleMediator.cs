/*
 * Loads a module's view from Resources by path when first needed, instead of receiving the view at
 * construction. The View getter and Push both create the instance under ViewParent and subscribe
 * HanlderViewEvent when the view is an IMediatorSender. ReleaseView unsubscribes, destroys and
 * clears the view, so the next access loads a fresh copy. Switching in applies the remembered
 * sidebar state.
 */
using System;
using UnityEngine;

public abstract class DynamicModuleMediator<T> : ModuleMediator where T : MonoBehaviour
{
    protected bool hideSideBar = false;

    public DynamicModuleMediator() : base(null, null)
    {
        // GetModuleName runs here before any subclass constructor body, so overrides must not rely
        // on state set there.
        m_mediatorName = GetModuleName();
    }

    protected virtual string ModuleMenu { get; private set; }

    protected abstract string ViewPrefabPath { get; }

    protected T View
    {
        get
        {
            // Reading View creates the instance when it is missing, so even a read can load the
            // prefab.
            if (this.ViewComponent == null)
            {
                InitPrefab();
            }
            return this.ViewComponent as T;
        }
    }

    protected virtual GameObject ViewParent
    {
        get
        {
            return MainContainer._instance.RootPanel.gameObject;
        }
    }

    protected void InitPrefab()
    {
        this.ViewComponent = InitPrefab(ViewPrefabPath);
        this.RegisterViewEvent();
    }

    private T InitPrefab(string path)
    {
        // An empty path gives no view; a path that does not load a GameObject makes prefab null,
        // and the next line throws.
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        T viewComponent = null;
        var prefab = Resources.Load(path) as GameObject;
        var originPos = prefab.transform.localPosition;
        viewComponent = NGUITools.AddChild(this.ViewParent, prefab).GetComponent<T>();
        // Keeps only the prefab's z and resets x and y; e.g. a prefab at (50, 20, -5) is placed at
        // (0, 0, -5).
        viewComponent.transform.localPosition = new Vector3(0, 0, originPos.z);

        return viewComponent;
    }

    protected abstract void HanlderViewEvent(string msgName, object args);

    private void RegisterViewEvent(bool register = true)
    {
        // Only views that implement IMediatorSender get their messages routed to HanlderViewEvent.
        if (ViewComponent is IMediatorSender)
        {
            var sender = this.ViewComponent as IMediatorSender;
            if (register)
            {
                sender.Sender += this.HanlderViewEvent;
            }
            else
            {
                sender.Sender -= this.HanlderViewEvent;
            }
        }
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        HideSidebar(hideSideBar);
    }

    protected void HideSidebar(bool hide = true, HideSideBarParam hideParam = null)
    {
        if (!string.IsNullOrEmpty(ModuleMenu))
        {
            if (hide)
            {
                this.SendNotification("hideSideToolBar", hideParam);
            }
            else
            {
                this.SendNotification("showSideToolBar", ModuleMenu);
            }
        }
        // Records the request even when ModuleMenu is empty and nothing is sent, so
        // OnModuleSwitchedIn applies it again later.
        hideSideBar = hide;
    }

    public new void Push(bool needBottom = false, bool force = false)
    {
        // Loads the view before pushing; force pushes even when the module is already active.
        if (ViewComponent == null)
        {
            InitPrefab();
        }
        if (force || !isActive)
        {
            base.Push(needBottom);
        }
    }

    protected virtual void ReleaseView()
    {
        RegisterViewEvent(false);
        UnityEngine.Object.Destroy(View.gameObject);
        // Clearing ViewComponent makes the next View or Push access load a new instance.
        ViewComponent = null;
    }

    protected void SafePop(bool bShowNext = true)
    {
        if (isActive) Pop(bShowNext);
    }
}
