/*
 * Base class for PureMVC mediators that take part in a module stack. Each subclass names its
 * module through GetModuleName. The mediator reacts only to stack notifications whose body names
 * that module, and for each one it runs its virtual hooks, shows or hides its Unity view, and
 * tells Lua. Push, Pop and ClearStack send the stack requests, and isPeek asks ModuleStackProxy
 * which module is on top. The static activeModuleName holds the module most recently shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;

public abstract class ModuleMediator : Mediator
{
	public const string MODULE_NAME = "";

    protected bool isActive;

    public abstract string GetModuleName();

    public ModuleMediator(string name, object view)
        : base(name, view)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    //--------------------------------------------------------------------//
    #region 模块管理系统
    //--------------------------------------------------------------------//
    public static string activeModuleName = "XXXXXXXXXXXXXX";
    private static Dictionary<string, int> arm;

    /// <summary>
    /// Adds the four stack notifications to the base list, so subclasses that override this must
    /// keep the base result to stay in the stack.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("moduleStackShow");
        list.Add("moduleStackReturn");
        list.Add("moduleStackHide");
        list.Add("moduleStackWillPop");

        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        string moduleName = string.Empty;

        switch (notification.Name)
        {
            case "moduleStackShow":
                moduleName = notification.Body as string;
                if (moduleName == GetModuleName())
                {
                    _showMySelf();
                }
                break;

            case "moduleStackHide":
                moduleName = notification.Body as string;
                if (moduleName == GetModuleName())
                {
                    HideModule();
                }
                break;

            case "moduleStackReturn":
                // The return body is a string array: index 1 is the module being returned to, and
                // index 0 is the module that was left, passed to ReturnFromModule.
                moduleName = (notification.Body as string[])[1];
                if (moduleName == GetModuleName())
                {
                    ReturnFromModule((notification.Body as string[])[0]);
                }
                break;

            case "moduleStackWillPop":
                moduleName = notification.Body as string;
                if (moduleName == GetModuleName())
                {
                    PopupModule();
                }
                break;

        }
    }

    #endregion

    #region 数据交互接口

    /// <summary>
    /// Runs the switched-out hook before hiding the view, so the hook can still work with a visible
    /// component. The module may later be returned to.
    /// </summary>
    public void HideModule()
    {
        OnModuleSwitchedOut();
        ShowComponent(false);
        SendMessageToLua("moduel_mediator_switched_out");
        isActive = false;
    }

    public void ReturnFromModule(string lastModule)
    {
        OnModuleReturned(lastModule);
        SendMessageToLua("moduel_mediator_returned");
    }

    /// <summary>
    /// Like HideModule, but also runs OnModulePopup, for a module that is leaving the stack.
    /// </summary>
    public void PopupModule()
    {
        OnModuleSwitchedOut();
        OnModulePopup();
        ShowComponent(false);
        SendMessageToLua("moduel_mediator_popup");
        isActive = false;
    }

    public void ClearStack(bool bForceClearAll = false)
    {
        SendNotification("clearModuleStack", bForceClearAll);
    }

    #endregion

    #region 模块内部接口
    /// <summary>
    /// Order: show the view, mark it active, announce the switch, run OnModuleSwitchedIn, tell Lua,
    /// and only then record it as the active module.
    /// </summary>
    private void _showMySelf()
    {
        ShowComponent(true);

        isActive = true;
        SendNotification("moduleSwitched", GetModuleName());
        OnModuleSwitchedIn();
        SendMessageToLua("module_mediator_switch_in");
        activeModuleName = GetModuleName();
    }

    public virtual void Push(bool needBottom = false)
    {
        // needBottom travels as text, "True" or "False", beside the module name.
        SendNotification("pushModuleStack", new string[] { GetModuleName(), needBottom.ToString() });
    }

    /// <summary>
    /// 跟新底层模块的等级状态
    /// </summary>
    /// <param name="needBottom"></param>
    public void UpdateBottomModuleState(bool needBottom) {
        SendNotification("notification_update_bottom_module_state", new string[] { GetModuleName(), needBottom.ToString() });
    }

    public void Pop(bool bShowNext = true)
    {
        SendNotification("popModuleStack", bShowNext);
    }

    public void Pop(HashSet<string> ignore, bool bShowNext = true, bool bNotification = false)
    {
        ModulePopVO vo = new ModulePopVO();
        vo.ignores = ignore;
        vo.showNext = bShowNext;
        vo.notification = bNotification;
        SendNotification("popModuleStackIgnore", vo);
    }

    protected void ShowComponent(bool flag)
    {
        // Does nothing when the view component is not a MonoBehaviour; otherwise it toggles its
        // GameObject.
        MonoBehaviour mb = ViewComponent as MonoBehaviour;

        if (mb == null) return;

        if (mb != null && mb.gameObject != null)
        {
            mb.gameObject.SetActive(flag);
        }
        else {
        }
    }

    /// <summary>
    /// 进入模块的时候调用
    /// </summary>
    public virtual void OnModuleSwitchedIn() { }
    /// <summary>
    /// 退出模块的时候调用 但是有可能被返回
    /// </summary>
    public virtual void OnModuleSwitchedOut() { }
    /// <summary>
    /// 模块被弹出时调用 会堆栈弹出
    /// </summary>
    public virtual void OnModulePopup() { }
    /// <summary>
    /// 模块会在返回的时候调用
    /// </summary>
    /// <param name="lastModule"></param>
    public virtual void OnModuleReturned(string lastModule) { }

    public bool isPeek(){
        ModuleStackProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
        string topPeek = proxy.PeekModule();

        if(topPeek == GetModuleName()) return true;

        return false;
    }
    /// <summary>
    /// Sends the message to lua.
    /// </summary>
    /// <param name="_msg">Lua消息</param>
    protected void SendMessageToLua(string _msg)
    {
        LuaSystem.LuaManager.Instance.CallLua(_msg, GetModuleName());
    }
    #endregion
}
