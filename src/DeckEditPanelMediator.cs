/*
 * Connects a DeckEditPanelView to PureMVC notifications under the "module_deck_editor" module
 * name. A show request pushes the module, points the squad editor at the index in the notification
 * body and plays the entrance animation. Menu notifications for sort, back and switch are
 * forwarded to the view. Drag-hint pings are answered with the matching picker items. When the
 * view raises editEndHandler after closing, the mediator pops and sends "deckEdirOver".
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class DeckEditPanelMediator : ModuleMediator
{
    public const string NAME = "DeckEditPanelMediator";
    
    public DeckEditPanelMediator(DeckEditPanelView view)
        : base(NAME, view)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        innerView.editEndHandler += OnEditEnd;
    }

    public override string GetModuleName()
    {
        return "module_deck_editor";
    }

    public override void OnModuleSwitchedIn()
    {
        // The switch icon is grayed when maxSquadIndex is 0, and the CARD_640 assets are released
        // on every switch-in.
        SendNotification("set_side_bar_gray", new SideButtonGrayVO("switchIcon",DeckProxy.maxSquadIndex==0));
        AssetPool.Instance.Release(AssetPoolId.CARD_640);
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> result = base.ListNotificationInterests();

        result.Add("showDeckEditor");
        result.Add("fte_ping_drag_object");
        result.Add("menu_option_deck_editor_sort");
        result.Add("menu_option_deck_editor_back");
        result.Add("menu_option_deck_editor_switch");

        return result;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
        case "showDeckEditor":
            Push();

            // The body must be a boxed int or the cast throws.
            innerView.SetEditor((int)notification.Body);
            innerView.GetOut();
            SendNotification("fte_command_msg", "fte_command_deck_edit");
            break;
        case "fte_ping_drag_object":
            string pingStr = notification.Body as string;
            string prefix = "fte_hint_card_picker_";
            // The body is the prefix followed by comma-separated ids. For example,
            // "fte_hint_card_picker_3,7" pings ids 3 and 7 and sends one pong for each. A
            // non-numeric entry makes int.Parse throw.
            if(pingStr.IndexOf(prefix) == 0)
            {
                string numStr = pingStr.Substring(prefix.Length);
                string[] numStrArr = numStr.Split(',');
                foreach(string itemStr in numStrArr)
                {
                    int id = int.Parse(itemStr);
                    UnityEngine.GameObject item = innerView.picker.PingItem(id);
                    
                    SendNotification("fte_pong_hint_object_drag", item);
                }
            }
            break;
        case "menu_option_deck_editor_sort":
            innerView.picker.sortSelector.Toggle();
            break;
        case "menu_option_deck_editor_back":
            // The sidebar is lowered before the view clears the picker and plays its closing
            // animation.
            MainContainer.MoveDownSidebar();
            innerView.OnClickGoBack();
            break;
        case "menu_option_deck_editor_switch":
            innerView.SwitchSquad();
            break;
        }
    }

    public void OnEditEnd(object sender, SimpleEventArgs args)
    {
        Pop(true);
        SendNotification("deckEdirOver");
    }
    
    public DeckEditPanelView innerView
    {
        get
        {
            return ViewComponent as DeckEditPanelView;
        }
    }
}
