/*
 * Acts as the mediator for the zodiac screen: it keeps the list of zodiacs and the one selected,
 * and builds a side toolbar for switching between them. `mCurZodiac` points into `mInnerData.zod`,
 * so seal updates written to it change the stored data in place. The view is redrawn from it on
 * each switch-in or switch. Seal requests from nodes come in here, and the current zodiac's id is
 * added before they go to `ZodiacProxy`.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class ZodiacMediator : GameModuleMediator
{
    public new const string NAME = "ZodiacMediator";

    private ZodiacView mInnerView;
    private ZodiacsVO mInnerData;
    private ZodiacInfo mCurZodiac;

    public ZodiacMediator(ZodiacView view) : base(NAME, view)
    {
        this.mInnerView = view;
    }

    public override string GetModuleName()
    {
        return "module_zodiac";
    }

    /// <summary>
    /// The view and toolbar are rebuilt on every return, so seals marked done while away show up.
    /// </summary>
    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetOTABackground("zodiac_bg", true);
        this.mInnerView.SetContent(this.mCurZodiac);
        this.UpdateSideToolBar();
    }

    public override IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();

        list.Add("module_zodiac");
        list.Add("module_zodiac_switch");
        list.Add("module_zodiac_seal_done");
        list.Add("module_zodiac_seal_req");

        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_zodiac":
                {
                    this.mInnerData = notification.Body as ZodiacsVO;
                    // The first zodiac is always selected on load, so the list must hold at least
                    // one entry.
                    this.mCurZodiac = this.mInnerData.zod[0];
                    this.Push(false);
                }
                break;
            case "module_zodiac_switch":
                {
                    // The body is a zodiac index written by the toolbar items built below. Indexes
                    // at or past the end are ignored.
                    var index = int.Parse(notification.Body.ToString());
                    if (this.mInnerData.zod != null && index < this.mInnerData.zod.Length)
                    {
                        this.mCurZodiac = this.mInnerData.zod[index];
                        this.mInnerView.SetContent(this.mCurZodiac);
                        this.UpdateSideToolBar();
                    }
                }
                break;
            case "module_zodiac_seal_done":
                {
                    var vo = notification.Body as ZodiacSealVO;
                    // Only seals of the current zodiac are marked. Others are left unchanged until
                    // data is loaded again.
                    if (this.mCurZodiac.id != vo.id) break;

                    // Marks the first star whose id matches as done. The view is not redrawn here.
                    for (int i = 0; i < this.mCurZodiac.star.Length; ++i)
                    {
                        if (this.mCurZodiac.star[i].id == vo.star)
                        {
                            this.mCurZodiac.star[i].status = ZodiacSealStatus.Done;
                            break;
                        }
                    }
                }
                break;
            case "module_zodiac_seal_req":
                {
                    var proxy = ApplicationFacade.Instance.RetrieveProxy("ZodiacProxy") as ZodiacProxy;
                    // The body is the node id sent by `ZodiacNode.OnTrigger`. It is paired with
                    // the current zodiac's id.
                    proxy.RequestZodiacSeal(this.mCurZodiac.id.ToString(), notification.Body.ToString());
                }
                break;
        }
    }

    private void UpdateSideToolBar()
    {
        var items = new List<ToolBarItemVO>();

        // One button for each zodiac except the current one, up to the view's graph count. Each
        // button's parameter is the zodiac's list index, but its position counts only added
        // buttons. For example, with 4 zodiacs and the one at index 1 selected, indexes 0, 2 and 3
        // go to positions 0, 1 and 2.
        for (int i = 0; i < this.mInnerData.zod.Length && i < this.mInnerView.GraphCount; ++i)
        {
            if (this.mInnerData.zod[i] == this.mCurZodiac) continue;

            var item = new ToolBarItemVO();
            item.context = "constellation.name." + this.mInnerData.zod[i].id;
            item.iconSprite = "zodiac_menu_" + this.mInnerData.zod[i].id;
            item.iconPosition = "1,2,0";
            item.iconScale = "124,85,1";
            item.moduleName = "module_zodiac_switch";
            item.moduleParam = i.ToString();
            item.position = items.Count;
            item.tag = "zodiac_" + this.mInnerData.zod[i];
            items.Add(item);
        }

        var back = new ToolBarItemVO();
        back.context = "sidebar.common.back";
        back.iconSprite = "common_sprite_back";
        back.moduleName = "module_pop_stack";
        // The back button comes after the zodiac buttons, at position 3 or later. With 4 zodiacs
        // it lands at 3, and with 2 zodiacs it lands at 3 after a single button at 0.
        back.position = Mathf.Max(items.Count, 3);
        back.isEscapeResponse = true;
        items.Add(back);

        var proxy = this.Facade.RetrieveProxy("MenuProxy") as MenuProxy;
        // The menu array is written into the proxy's "zodiac" menu before the toolbar is asked to
        // show it.
        var toolbarItem = proxy.GetMenu("zodiac");
        toolbarItem.menu = items.ToArray();
        this.SendNotification("showSideToolBar", "zodiac");
    }
}
