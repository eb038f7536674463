/*
 * Connects the secret area map screen to SecretAreaProxy. The constructor makes this mediator the
 * action handler of the view, the map builder and the popup, so UI actions from all three arrive
 * in handleAction. handleAction moves the player, fills the popup or calls the proxy.
 * Notifications bring new map data, let the player move again after other screens, and ask the
 * proxy to move the player to another module. mInnerData keeps the last map so switching back in
 * can redraw the info bar without a new request.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using PrivetorLab.Core;

public class SecretAreaMapMediator : GameModuleMediator
{
    public const string NAME = "SecretAreaMapMediator";

    /// <summary>
    /// Set from outside. When it is true, the next switch-in requests a fresh map, and the flag is
    /// cleared afterwards either way.
    /// </summary>
    public bool refreshMap = false;

    private SecretAreaMapView mInnerView;
    private SecretAreaMapVO mInnerData;

    public SecretAreaMapMediator(SecretAreaMapView view) : base(NAME, view)
    {
        mInnerView = view;
        mInnerView.actionHandler = this;
        mInnerView.mapBuilder.actionHandler = this;
        mInnerView.popupView.actionHandler = this;
    }

    private SecretAreaProxy proxy
    {
        get { return Facade.RetrieveProxy("SecretAreaProxy") as SecretAreaProxy; }
    }

    public override string GetModuleName()
    {
        return "module_secret_area_map";
    }

    public override void OnModuleSwitchedIn()
    {
        SoundHelper.PlayBG("MUS/BossTower/Main");
        MainContainer.SetBackground();

        // Redraws only the info bar from cached data; the map itself is rebuilt only when new map
        // data arrives.
        if (mInnerData != null)
        {
            mInnerView.SetMapInfo(mInnerData);
        }
        if (refreshMap)
        {
            handleAction("ac_map_refresh", null, this);
        }
        refreshMap = false;

        // This atlas texture swap is undone in OnModuleSwitchedOut.
        mInnerView.mapAtlas.SetOTATexture("OTABossTower_1", "4", AssetPoolId.DEFAULT);
    }

    public override void OnModuleSwitchedOut()
    {
        mInnerView.mapAtlas.RevertOTATexture();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notificationInterests = base.ListNotificationInterests();
        notificationInterests.Add("module_secret_area_map");
        notificationInterests.Add("module_buy_gems");
        notificationInterests.Add("module_secret_area_help");
        notificationInterests.Add("module_secret_area_deck_manager");
        notificationInterests.Add("module_secret_area_settlement");
        notificationInterests.Add("module_secret_area_back");

        return notificationInterests;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        bool setPanelsInteractable = false;
        bool stopPlayerMove = false;
        string moveTarget = string.Empty;
        switch (notification.Name)
        {
            case "module_secret_area_map":
                mInnerData = notification.Body as SecretAreaMapVO;
                // Snaps the player to cur_pos only when the module is not active yet; while the
                // screen is showing, only the queued path is cleared.
                mInnerView.SetContent(mInnerData, !isActive);
                if (!isActive)
                {
                    Push(false);
                }

                // Shows the kick-out popup once losses reach the allowance, for example 3 losses
                // with can_lose 3. Otherwise the prompt action just hides the popup.
                string popup = mInnerData.lose_times >= mInnerData.can_lose
                    ? "ac_map_kick_out"
                    : "ac_map_prompt_pop";
                handleAction(popup, null, this);
                break;
            case "module_secret_area_deck_manager":
                // For the deck manager and back notifications, the queued path is cleared and the
                // proxy is asked to move the player from its current cell to the named module.
                setPanelsInteractable = true;
                stopPlayerMove = true;
                moveTarget = "module_deck_manager";
                break;
            case "module_secret_area_settlement":
                setPanelsInteractable = true;
                handleAction("ac_map_settlement", null, this);
                break;
            case "module_secret_area_back":
                setPanelsInteractable = true;
                stopPlayerMove = true;
                moveTarget = "module_pop_stack";
                break;
            case "module_buy_gems":
            case "module_secret_area_help":
                setPanelsInteractable = true;
                break;
            default:
                break;
        }

        // StopPlayerMove(false) clears any queued path without snapping the player; it runs only
        // while the module is active.
        if (setPanelsInteractable && isActive)
        {
            mInnerView.StopPlayerMove(false);
        }
        if (stopPlayerMove)
        {
            // Uses the player's mapIndex as it stands now, which may be mid-walk if a tween is
            // still running.
            proxy.MoveTo(mInnerView.player.mapIndex, moveTarget);
        }
    }

    //IActionHandler
    public override void handleAction(string action, System.Object data, System.Object sender)
    {
        switch (action)
        {
            case "ac_map_click_cell":
                // data must be a boxed int cell index here.
                mInnerView.MovePlayerTo((int)data);
                break;
            case "ac_map_prompt_pop":
                mInnerView.popupView.gameObject.SetActive(false);
                break;
            case "ac_map_preview_treasure":
                mInnerView.popupView.SetTreasurePreviewContent((data as SecretAreaMapObjectVO).drop);
                mInnerView.popupView.gameObject.SetActive(true);
                break;
            case "ac_map_claim_treasure":
                // Looks at the cell one index past the player, where a forward walk stops when the
                // next cell holds an object. Nothing happens unless that object is a treasure with
                // data.
                SecretAreaMapObject playerOnTop = mInnerView.mapBuilder.GetObject(mInnerView.player.mapIndex + 1);
                if (playerOnTop != null && playerOnTop.type == SecretAreaMapObjectType.Treasure && playerOnTop.data != null)
                {
                    mInnerView.popupView.SetTreasureClaimContent(playerOnTop.data.drop);
                    mInnerView.popupView.gameObject.SetActive(true);
                    SoundHelper.PlaySFX("SFX/BossTower/Treasure");
                }
                break;
            case "ac_map_kick_out":
            {
                // Each drop is halved and rounded up: 5 becomes 3, 4 becomes 2, and 1 stays 1.
                Dictionary<string, int> halfedDrops = new Dictionary<string, int>();
                foreach (KeyValuePair<string, int> drop in mInnerData.drops)
                {
                    halfedDrops.Add(drop.Key, Mathf.CeilToInt(drop.Value * 0.5f));
                }
                mInnerView.popupView.SetKickOutContent(halfedDrops);
                mInnerView.popupView.gameObject.SetActive(true);
                break;
            }
            case "ac_map_settlement":
                // Settlement shows the full drops, unlike the halved kick-out list.
                mInnerView.popupView.SetSettlementContent(mInnerData.drops);
                mInnerView.popupView.gameObject.SetActive(true);
                break;
            case "ac_map_refresh":
                proxy.RequestMap();
                break;
            case "ac_map_move_event":
                // data must be a SecretAreaMapObjectVO. Types 1 and 2 ask the proxy for rival
                // info, type 3 opens the treasure, and any other type does nothing.
                SecretAreaMapObjectVO toMove = (data as SecretAreaMapObjectVO);
                if (toMove.type == 1 || toMove.type == 2)
                {
                    proxy.GetVSInfo(toMove.rivalUid, toMove.rivalArena);
                }
                else if (toMove.type == 3)
                {
                    proxy.OpenTreasure();
                }
                break;
            case "ac_map_refresh_req":
                // Both the kick-out and the settlement popups confirm with this action.
                proxy.Settlement();
                break;
        }
    }
}
