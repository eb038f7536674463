/*
 * Keeps a navigation stack of UI module names and drives their visibility through show, hide and
 * return notifications. A parallel stack of booleans records, for each module, whether the modules
 * beneath it stay visible while it is on top. Both stacks are pushed and popped together, so each
 * position in one matches the same position in the other. Stack.ToArray lists items top first, so
 * index 0 is the current module in every index-based method. The last popped or peeked name is
 * kept for LastPopedModule.
 */
using System;
using System.Collections.Generic;

using PureMVC.Patterns;

public class ModuleStackProxy : Proxy {
    public new const string NAME = "ModuleStackProxy";

    public ModuleStackProxy()
        : base(ModuleStackProxy.NAME) {

    }

    public void PushModule(string module, bool needbottom = false) {
        // A module pushed with needbottom true leaves the current top, and the run of modules that
        // top keeps visible, on screen. Otherwise they are all hidden first.
        if (moduleStack_.Count > 0 && !needbottom) {
            this.SendNotification("moduleStackHide", moduleStack_.Peek());
            CloseBottomModules();
        }
        moduleStack_.Push(module);
        moduleStackBottomState_.Push(needbottom);
        this.SendNotification("moduleStackShow", module);
    }

    public string PopModule(bool bShowNext = true) {
        if (moduleStack_.Count == 0)
            return string.Empty;

        string module = moduleStack_.Pop();
        moduleStackBottomState_.Pop();
        if (module != null) {
            cachedPopModule = module;
            this.SendNotification("moduleStackHide", module);
        } 
        if (moduleStack_.Count > 0 && bShowNext) {
            this.SendNotification("moduleStackReturn", new string[]{module, moduleStack_.Peek()});
            this.SendNotification("moduleStackShow", moduleStack_.Peek());
            // If the newly exposed module keeps its bottom visible, the modules below it are
            // re-shown down to and including the first one whose flag is false. For example, with
            // B(true) over A(false), popping C shows B and then A.
            if (moduleStackBottomState_.Peek()) {
                var arr = moduleStack_.ToArray();
                var boolArr = moduleStackBottomState_.ToArray();
                for (int i = 1; i < arr.Length; i++) {
                        this.SendNotification("moduleStackShow", arr[i]);
                    if (!boolArr[i])
                        break;
                }
            }
        }
        return module;
    }

    /// <summary>
    /// Clears all modules.
    /// </summary>
    public void ClearModule(bool bForceClear = false) {
        while (moduleStack_.Count > 0) {
            cachedPopModule = moduleStack_.Pop();
            this.SendNotification("moduleStackWillPop", cachedPopModule);
            // A forced clear skips the flag stack and the break, so every module gets
            // moduleStackWillPop. Otherwise the loop stops after the first module whose flag is
            // false, and the clears below drop the rest without any notification.
            if (bForceClear)
                continue;
            bool bNeedBottom = moduleStackBottomState_.Pop(); 
            if (!bNeedBottom)
                break;
        }
        moduleStack_.Clear();
        moduleStackBottomState_.Clear();
    }

    /// <summary>
    /// Pops module. If top module is in ignores. Pop until find the nonignores one.
    /// </summary>
    public void PopModule(HashSet<string> ignores, bool bShowNext = true, bool bNotification = false) {
        if (moduleStack_.Count == 0)
            return;
        string module = moduleStack_.Peek();
        // Only the original top gets moduleStackHide. Ignored modules popped below it are removed
        // silently, and a null set pops just the one module.
        moduleStack_.Pop();
        moduleStackBottomState_.Pop();
        while (moduleStack_.Count > 0) {
            string tmp = moduleStack_.Peek();    
            if (ignores == null || !ignores.Contains(tmp))
                break;
            moduleStack_.Pop();
            moduleStackBottomState_.Pop();
        }
        this.SendNotification("moduleStackHide", module);
        if (moduleStack_.Count > 0 && bShowNext) {
            if (bNotification)
                this.SendNotification("moduleStackReturn", new string[]{module, moduleStack_.Peek()});
            this.SendNotification("moduleStackShow", moduleStack_.Peek());
        }
    }

    public string PeekModule() {
        // Peeking also overwrites the value LastPopedModule returns, leaving an empty string when
        // the stack is empty.
        cachedPopModule = string.Empty;
        if (moduleStack_.Count > 0)
            cachedPopModule = moduleStack_.Peek();
        return cachedPopModule;
    }

    public string PeekModule(int indexFromTop) {
        if (indexFromTop < 0 || indexFromTop >= moduleStack_.Count)
            return string.Empty;
        return moduleStack_.ToArray()[indexFromTop];
    }

    public string LastPopedModule() {
        return cachedPopModule;
    }

    /// <summary>
    /// Shows / hide the module.
    /// </summary>
    public void ShowModule(bool show, int indexFromTop = 0) {
        if (indexFromTop < 0 || indexFromTop >= moduleStack_.Count)
            return;
        if (show) {
            this.SendNotification("moduleStackShow", moduleStack_.ToArray()[indexFromTop]);
        } else {
            this.SendNotification("moduleStackHide", moduleStack_.ToArray()[indexFromTop]);
        }
    }

    public void DelModule(int indexFromTop = 0) {
        if(indexFromTop < 0 || indexFromTop >= moduleStack_.Count)
            return;
        Stack<string> tmp = new Stack<string>();
        Stack<bool> tmpState = new Stack<bool>();
        // The top indexFromTop+1 entries move to temporary stacks, the target is dropped, and the
        // rest are pushed back in their original order. For C,B,A from the top with index 1, the
        // result is C,A. No notifications are sent.
        for (int i = 0; i <= indexFromTop; ++i) {
            tmp.Push(moduleStack_.Pop());
            tmpState.Push(moduleStackBottomState_.Pop());
        }
        if (tmp.Count > 0)
            tmp.Pop();
        if (tmpState.Count > 0)
            tmpState.Pop();
        while(tmp.Count > 0) {
            moduleStack_.Push(tmp.Pop());
        }
        while(tmpState.Count > 0) {
            moduleStackBottomState_.Push(tmpState.Pop());
        }
    }

    public void UpdateBottomModuleState(string modulename, bool needbottom) {
        // Stack.Peek throws on an empty stack, so this needs at least one module. A name other
        // than the top's is ignored.
        if (modulename == moduleStack_.Peek()) {
            moduleStackBottomState_.Pop();
            moduleStackBottomState_.Push(needbottom);
            // Turning the flag off hides the modules below the top, starting at index 1 so the top
            // itself stays shown.
            if (!needbottom)
                CloseBottomModules(1);
        }
    }

    public void CloseBottomModules(int index = 0) {
        if (moduleStack_.Count == 0)
            return;
        cachedPopModule = moduleStack_.Peek();
        var arr = moduleStack_.ToArray();
        var boolArr = moduleStackBottomState_.ToArray();
        // Hides modules from index downward and stops after the first module whose flag is false,
        // because that module hid everything under it when it was pushed. With C(true), B(true),
        // A(false) from the top, index 0 hides C, B and A.
        for (int i = index; i < arr.Length; i++) {
            this.SendNotification("moduleStackHide", arr[i]);
            if (!boolArr[i])
                break;
        }
    }

    public int StackModuleCount {
        get { return moduleStack_.Count; }
    }

    #region members
    private string cachedPopModule;
    private Stack<string> moduleStack_ = new Stack<string>();
    private Stack<bool> moduleStackBottomState_ = new Stack<bool>();
    #endregion
}
