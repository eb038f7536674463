/*
 * Connects ClassView to the PureMVC facade: it registers as the view's action handler, asks
 * ClassesProxy for class data on "module_class_view", and passes the ClassInfo of
 * "command_class_ok" into the view, pushing the module first if it is not active. It also answers
 * the fte ping notifications with screen regions or button objects taken from the view. Static
 * helpers turn class ids 1 to 4 into index swaps, background colors, sprite names and localized
 * names and descriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PrivetorLab.Core;

public class ClassesMediator : GameModuleMediator
{
    public new const string NAME = "ClassesMediator";
    private static Dictionary<string, int> ama;

    public ClassesMediator(ClassView view)
        : base(ClassesMediator.NAME, view)
    {
        // The view reaches this mediator through IActionHandler.
        innerView.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return "module_class_view";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();

        MainContainer.SetBackground("Bg/bg_deck");
        innerView.Initialize();
    }

    //注册通知消息列表
    public override IList<string> ListNotificationInterests()
    {
        // Extends the base list, so notifications the base class handles still arrive.
        IList<string> list = base.ListNotificationInterests();
        list.Add("module_class_view");
        list.Add("command_class_ok");
        list.Add("fte_ping_hole_mask_object");
        list.Add("fte_ping_hint_object");
        return list;
    }

    /// <summary>
    /// Swaps ids 2 and 3 and returns any other value unchanged: 2 gives 3, 3 gives 2, 4 gives 4.
    /// </summary>
    public static int GetClassIndex(int gvgClass)
    {
        if (gvgClass == 2)
        {
            gvgClass = 3;
        }
        else if (gvgClass == 3)
        {
            gvgClass = 2;
        }
        return gvgClass;
    }

	//处理通知消息
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_class_view":
                {
                    ClassesProxy proxy = Facade.RetrieveProxy("ClassesProxy") as ClassesProxy;
                    // A null body requests -1; any other body must be a boxed int, or the cast
                    // throws.
                    if (notification.Body == null)
                    {
                        proxy.GetClassInfo(-1, false);
                    }
                    else
                    {
                        proxy.GetClassInfo((int)notification.Body, false);
                    }
                }
                break;
            case "command_class_ok":
                {
                    if (!isActive)
                    {
                        // The module is pushed before the view is filled.
                        Push(false);
                    }
                    ClassInfo info = notification.Body as ClassInfo;
                    innerView.SetContent(info);

                    // Once FTEProxy reports the CommandCenter stage complete, an fte_command_msg
                    // for the gvg class step is sent.
                    if (FTEProxy.IsStageComplete((int)Constants.FTEStageBonus.CommandCenter))
                    {
                        SendNotification("fte_command_msg", "fte_command_gvgClass");
                    }
                }
                break;
            case "fte_ping_hole_mask_object":
                {
                    string holename = notification.Body as string;
                    // Only the coin hole is answered, with the coin's screen rectangle; other
                    // names get no reply.
                    if (holename == "fte_hole_gvgClass_coin")
                    {
                        Vector4 v = innerView.FTECoinRegion();
                        SendNotification("fte_pong_hole_mask_object", v);
                    }
                    
                }
                break;

            case "fte_ping_hint_object":
                {
                    string hintname = notification.Body as string;
                    // The arrow hint gets whichever arrow getFteBtnObject picks; the select hint
                    // gets the select button.
                    if (hintname == "gvg_class_arrow")
                    {
                        SendNotification("fte_pong_hint_object", innerView.getFteBtnObject());
                    }
                    else if (hintname == "gvg_class_select")
                    {
                        SendNotification("fte_pong_hint_no_change_pos", innerView.selectBtn);
                    }
                    
                }
                break;
        }

    }

    

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {

        }
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        // Resetting id makes the next OnMoved rebuild the talent list.
        innerView.id = -1;
    }

    public ClassView innerView
    {
        get
        {
            return (this.ViewComponent as ClassView);
        }
    }

    public static Color GetClassBGColor(int gvgclass)
    {
        // -1 gives white, ids 1 to 4 each give a fixed color, and any other id falls back to the
        // color of id 1.
        if (gvgclass == -1)
            return Color.white;
        switch (gvgclass)
        {
            case 1:
                return new Color(0.5686275f, 0.06274510f, 0.0f);
            case 2:
                return new Color(0.007843138f, 0.34509805f, 0.48627451f);
            case 3:
                return new Color(0.007843138f, 0.34509805f, 0.0f);
            case 4:
                return new Color(0.54901963f, 0.39215687f, 0.0f);
            default:
                return new Color(0.5686275f, 0.06274510f, 0.0f);
        }
    }

    public static string GetSmallClassSpriteName(int gvgclass)
    {
        // -1 gives an empty name and unknown ids fall back to the class 1 sprite.
        if (gvgclass == -1)
            return string.Empty;
        switch (gvgclass)
        {
            case 1:
                return "class_01_warrior_small";
            case 2:
                return "class_02_mage_small";
            case 3:
                return "class_03_ranger_small";
            case 4:
                return "class_04_monk_small";
            default:
                return gvgclass==-1? string.Empty:"class_01_warrior_small";
        }
    }

    public static string GetBigClassSpriteName(int gvgclass)
    {
        // Ids 2 and 3 are crossed here as GetClassIndex swaps them, so id 2 gets the class_03
        // sprite; -1 gives an empty name, other unknown ids the class 1 sprite.
        switch (gvgclass)
        {
            case 1:
                return "class_01_warrior_big";
            case 3:
                return "class_02_mage_big";
            case 2:
                return "class_03_ranger_big";
            case 4:
                return "class_04_monk_big";
            default:
                return gvgclass==-1? string.Empty:"class_01_warrior_big";
        }
    }

    public static string GetClassName(int classesId)
    {
        string id = string.Empty;
        // Ids 1 to 4 each pick a localization key that DataStr resolves.
        switch (classesId)
        {
            case 1:
                id = "Class.name.warrior";
                break;
            case 2:
                id = "Class.name.mage";
                break;
            case 3:
                id = "Class.name.ranger";
                break;
            case 4:
                id = "Class.name.monk";
                break;
        }
        return DataStr.getString(id);
    }

    public static string GetClassDesc(int classesId)
    {
        string id = string.Empty;
        // Same id-to-key mapping as GetClassName, with description keys.
        switch (classesId)
        {
            case 1:
                id = "Class.desc.warrior";
                break;
            case 2:
                id = "Class.desc.mage";
                break;
            case 3:
                id = "Class.desc.ranger";
                break;
            case 4:
                id = "Class.desc.monk";
                break;
        }
        return DataStr.getString(id);
    }
}
