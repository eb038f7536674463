/*
 * Runs the weekly leaderboard screen as a PureMVC mediator. A "module_general_leaderboard"
 * notification asks the leaderboard proxy for default data. The matching response builds the view
 * if needed, pushes this module onto the module stack when it is not already on top, and fills the
 * content. Sort results apply only while this module is on top. The view is built lazily from a
 * prefab under the main root panel. OnClose destroys the view and pops the module; a timed
 * callback later drops the cached references and unloads unused assets.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 周榜界面
/// </summary> 
public class GeneralLeaderboardMediator : GameModuleMediator
{
    /// <summary>
    /// `new` hides the base constant. The value is passed to the base constructor as this
    /// mediator's name.
    /// </summary>
    public new const string NAME = "GeneralLeaderboardMediator";

    /// <summary>
    /// Loaded on the first InitView and kept for later rebuilds. DestroyView's delayed callback
    /// sets it back to null so the asset can be unloaded.
    /// </summary>
    private UnityEngine.Object ViewPrefab;
    public Transform ViewParentNode;


    public GeneralLeaderboardMediator(GeneralLeaderboard view) : base(NAME, view) { }

    #region GameModuleMediator interface
    public override string GetModuleName()
    {
        return "module_general_leaderboard";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }


    public override IList<string> ListNotificationInterests()
    {
        // Appends to the base list rather than replacing it, so notifications the base class
        // handles still arrive.
        IList<string> list = base.ListNotificationInterests();
        list.Add("module_general_leaderboard");
        list.Add("module_general_leaderboard_response");
        list.Add("module_general_leaderboard_sort_response");
        list.Add("module_general_leaderboard_set_show_my_details_response");
        return list;
    }


    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.HideSideBar(true);
    }

    public override void OnModuleSwitchedOut()
    {
    }

    #endregion

    public override void HandleNotification(INotification notification)
    {
        // The base class gets every notification first. The cases below only add leaderboard
        // behaviour.
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_general_leaderboard":
                {
                    GeneralLeaderboardProxy p = ApplicationFacade.Instance.RetrieveProxy("GeneralLeaderboardProxy") as GeneralLeaderboardProxy;
                    // No view is built here. The screen appears only when the response case below
                    // receives a DefaultLeaderboardVO.
                    p.GetDefaultLeaderboard();
                }
                break;
            case "module_general_leaderboard_response":
                {
                    DefaultLeaderboardVO msg = notification.Body as DefaultLeaderboardVO;
                    if (msg != null)
                    {
                        // The view must exist before Push, so the pushed module has a view to
                        // show.
                        if (ViewComponent == null)
                        {
                            InitView();
                        }

                        ModuleStackProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                        string currentModuleName = proxy.PeekModule();

                        // Pushes only when another module is on top. A repeated response while the
                        // leaderboard is showing just refreshes the content and does not stack a
                        // second entry.
                        if (currentModuleName != GetModuleName())
                        {
                            Push(false);
                        }

                        GeneralLeaderboardView.SetDefaultContent(msg);
                    }
                }
                break;
            case "module_general_leaderboard_sort_response":
                {
                    ModuleStackProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                    string currentModuleName = proxy.PeekModule();

                    // Ignores sort results that arrive after the user has left the leaderboard,
                    // for example after OnClose has popped it.
                    if (currentModuleName != GetModuleName())
                    {
                        return;
                    }
                    LeaderboardUserVO msg = notification.Body as LeaderboardUserVO;
                    if (msg != null)
                    {
                        GeneralLeaderboardView.SetList(msg);
                    }
                }
                break;
            case "module_general_leaderboard_set_show_my_details_response":
                {
                    SetShowMyDetailsVO msg = notification.Body as SetShowMyDetailsVO;
                    if (msg != null)
                    {
                        // There is no module-stack check here. The getter creates the view if none
                        // exists.
                        GeneralLeaderboardView.SetShowMyDetails(msg.canShowNow);
                    }
                }
                break;
        }
    }



    /// <summary>
    /// Any read goes through InitView, so callers never see a null view while the prefab loads and
    /// carries a GeneralLeaderboard component.
    /// </summary>
    public GeneralLeaderboard GeneralLeaderboardView
    {
        get
        {
            if (ViewComponent == null)
            {
                this.InitView();
            }
            return ViewComponent as GeneralLeaderboard;
        }
    }


    private void InitView()
    {
        if (ViewComponent == null)
        {

            if (ViewPrefab == null)
            {
                ViewPrefab = Resources.Load("Prefabs/GeneralLeaderboard");
            }

            GameObject view = UnityEngine.Object.Instantiate(ViewPrefab) as GameObject;

            // Setting transform.parent keeps the world position, which changes local position and
            // scale. The code saves z, then resets x, y and scale after reparenting.
            float z = view.transform.localPosition.z;
            view.transform.parent = MainContainer._instance.RootPanel.gameObject.transform;
            view.transform.localPosition = new Vector3(0, 0, z);
            view.transform.localScale = new Vector3(1, 1, 1);

            GeneralLeaderboard view_ui = view.GetComponent<GeneralLeaderboard>();
            this.ViewComponent = view_ui;
        }
    }


    private void DestroyView()
    {
        if (GeneralLeaderboardView != null)
        {
            UnityEngine.Object.Destroy(GeneralLeaderboardView.gameObject);

            // Unity destroys objects at the end of the frame. The references are cleared
            // afterwards, so UnloadUnusedAssets finds nothing still holding the prefab.
            FPSDisplay.SetTimeout(100, () =>
            {
                ViewComponent = null;
                ViewPrefab = null;
                Resources.UnloadUnusedAssets();
            });
        }
    }

    public void OnClose()
    {
        // The view is destroyed before Pop removes this module from the stack.
        DestroyView();
        Pop();
    }
}
